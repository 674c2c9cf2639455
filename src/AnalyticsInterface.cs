/*
 * Sends game events to Flurry analytics through a singleton that is kept across scene loads. Init
 * creates the Flurry instance and logs the game start event. The other methods are called by game
 * code, and each logs one named event, passing any parameters as "key:value" strings.
 */
using UnityEngine;
using Soomla;

public class AnalyticsInterface : MonoSingleton<AnalyticsInterface>
{
    #region Init

    public override void Init()
    {
        base.Init();
        DontDestroyOnLoad(gameObject);
        // Initialize the Flurry analytics singleton
        FlurryAnalytics.Instance();
		OnGameStarted();
    }

    #endregion

    #region Methods

    public void OnGameStarted()
    {
        FlurryAnalytics.Instance().LogEvent("Game.Started");
    }

    public void OnLevelStarted()
    {
        FlurryAnalytics.Instance().LogEvent("Level.Started");
    }
		
	public void OnPaidSombreroUsed(GameOverEffect.EGameOverReasons reason, float distance)
	{
        // The float distance uses its default ToString, so a distance of 123.5 is sent as
        // "distance:123.5".
        FlurryAnalytics.Instance().LogEvent("Level.PaidSombreroUsed", new string[]{"reason:" + reason.ToString(), "distance:" + distance }, false);
	}
	
	public void OnFreeSombreroAwarded()
	{
        FlurryAnalytics.Instance().LogEvent("Sombreros.FreeSombreroAwarded");
	}

    public void OnLevelFinished(string reason, float distance, int coinsCollected, int paidSombrerosUsed)
	{
        FlurryAnalytics.Instance().LogEvent("Level.Finish", new string[] {"reason:" + reason, "distance:" + distance, "coins:" + coinsCollected,
                                                                          "paidSombrerosUsed:" + paidSombrerosUsed }, false);                                                                      
	}
	
	public void OnItemPurchase(PurchasableVirtualItem pvi)
	{
		PurchaseType pt = pvi.PurchaseType;
		// The purchase type is tested with as-casts. A purchase paid with a virtual item is logged
		// only when that item is the coin currency, so purchases paid with any other virtual item
		// log nothing.
		if (pt as PurchaseWithVirtualItem != null)
		{
			PurchaseWithVirtualItem pvivi = pt as PurchaseWithVirtualItem;
			if (pvivi.ItemId == StoreAssets.COIN_CURRENCY_ITEM_ID)
			{
                FlurryAnalytics.Instance().LogEvent("Coins.Spent", new string[] {"item:" + pvi.ItemId , "amount:" + pvivi.Amount}, false);
			}

		}
		else if (pt as PurchaseWithMarket != null)
		{	
			PurchaseWithMarket pvwm = pt as PurchaseWithMarket;
			// The localized price comes from the store product info, looked up by the market
			// product id.
			SProductInfo spi = SProductInfo.GetProductInfo(pvwm.MarketItem.ProductId);
			FlurryAnalytics.Instance().LogEvent("Item.Purchased", new string[] { "item:" + pvi.ItemId, "price:" + spi.localizedPrice }, false);
		}
	}

	public void OnSocialShare(string method)
	{
		FlurryAnalytics.Instance().LogEvent("Social.Share", new string[] {"method:" + method}, false);
	}
    #endregion

   

}
