/*
 * Fills a save-me dialog purchase button with the product's store price, its icon and, for
 * currency packs, the amount granted. Start shows whatever price the product info currently holds.
 * When that info is not yet actual, it subscribes to the store's info-received event, which reruns
 * the same price update. OnDestroy removes that subscription only if it was made.
 */
using UnityEngine;
using Soomla;

public class SDIAPProductInSaveMeDialogButton : MonoBehaviour
{
	public StoreAssets.EAllItemIds itemId;
	
	[SerializeField]
	private UILabel priceLabel;
	[SerializeField]
	private UILabel priceLabelShadow;
	[SerializeField]
	private UILabel descrLabel;
	[SerializeField]
	private UILabel descrLabelShadow;
	[SerializeField]
	private UISprite iconSprite;
	
	private bool m_subscribedToInfoUpdate;
	private string m_itemIdStr;
	
	// Use this for initialization
	void Start ()
	{
		m_itemIdStr = itemId.ToString();
		// The labels get the current price even when it is not actual; the false return only
		// decides whether to wait for a later update.
		if(!UpdateTextFromProductInfo())
		{
			StoreInterface.instance.OnProductInfoRecieved += OnProductsInfoRecieved;
			m_subscribedToInfoUpdate = true;
		}
		
		//fill out iconSprite
		StoreAssets.ItemDetails iDetails
			= StoreAssets.GetItemDetails(itemId);
		
		iconSprite.spriteName = iDetails.spriteId;
		
		//fill out amount label if available
		if (iDetails.pvi is VirtualCurrencyPack)
		{
			string amount
				= "+" + ((VirtualCurrencyPack)iDetails.pvi).CurrencyAmount.ToString("G");
			
			descrLabel.text = amount;
			descrLabelShadow.text = amount;
		}
		
	}
	
	private bool UpdateTextFromProductInfo()
	{
		SProductInfo p = SProductInfo.GetProductInfo(m_itemIdStr);
		string fakePlaceholder = p.localizedPrice;
		priceLabelShadow.text = fakePlaceholder;
		priceLabel.text = fakePlaceholder;
		return p.isActual;
	}
	
	private void OnProductsInfoRecieved()
	{
		UpdateTextFromProductInfo();
	}
	
	private void OnDestroy()
	{
		if(m_subscribedToInfoUpdate)
			StoreInterface.instance.OnProductInfoRecieved -= OnProductsInfoRecieved;
	}
}
