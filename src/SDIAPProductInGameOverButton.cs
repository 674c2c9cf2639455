/*
 * Game-over offer button whose content is rebuilt each time itemId is assigned. The icon comes
 * from the item details. Real-money items show the store's localized price and title, falling back
 * to a localized title when the store info is not actual. Coin items show their coin price and a
 * localized title. Only one of the two price labels is active at a time.
 */
using Soomla;
using UnityEngine;

public class SDIAPProductInGameOverButton : MonoBehaviour
{
    private const string LOCALIZATION_KEY_TITLE = "STORE_{0}";
    
    
	[SerializeField] private UIMultiLabel descrMultilabel;
	[SerializeField] private UIMultiLabel realPriceLabel;
	[SerializeField] private UIMultiLabel coinPriceLabel;
    [SerializeField] private UISprite iconSprite;
	
	private StoreAssets.EAllItemIds m_itemId;
	
	public StoreAssets.EAllItemIds itemId 
	{
		get 
		{
			return m_itemId;
		}
		set
		{
			m_itemId = value;
			OnItemIdChanged();
		}
	}

	private void OnItemIdChanged()
	{
	    StoreAssets.ItemDetails itemDetails = StoreAssets.GetItemDetails(m_itemId);
        iconSprite.spriteName = itemDetails.spriteId;
	    
        if (itemDetails.isRealMoneyPurchase)
	    {
            NGUITools.SetActive( coinPriceLabel.gameObject, false );
            NGUITools.SetActive( realPriceLabel.gameObject, true );

		    SProductInfo productInfo = SProductInfo.GetProductInfo(m_itemId.ToString());
			
		    string title = productInfo.localizedTitle;
		    if(!productInfo.isActual)
		    {
			    // Formatting the enum inserts its name into the key.
			    string titleKey = string.Format(LOCALIZATION_KEY_TITLE, m_itemId);
			    title = Language.Get(titleKey);
		    }
            
		    descrMultilabel.SetText(title);
		    realPriceLabel.SetText(productInfo.localizedPrice);
        }
        else 
        {
            NGUITools.SetActive( coinPriceLabel.gameObject, true );
            NGUITools.SetActive( realPriceLabel.gameObject, false );

		    int priceCoins = itemDetails.priceInCoins;
		    // The "G" format prints a plain integer with no group separators, so 1500 becomes
		    // "1500".
		    coinPriceLabel.SetText(priceCoins.ToString("G"));
			
		    string titleKey = string.Format(LOCALIZATION_KEY_TITLE, m_itemId);
		    string title = Language.Get(titleKey);
            
		    descrMultilabel.SetText(title);
	    }
	}
}
