using Soomla;

/// <summary>
/// The market's localized title, description and price for a product id (the EAllItemIds name).
/// Until the market has answered, isActual is false and the values are placeholders; the price
/// is never blank.
/// </summary>
public class SProductInfo
{
	private const string PLACEHOLDER_PRICE = "...";

	public string localizedTitle { get; private set; }
	public string localizedDescription { get; private set; }
	public string localizedPrice { get; private set; }
	public bool isActual { get; private set; }

	public static SProductInfo GetProductInfo(string productId)
	{
		SProductInfo info = new SProductInfo();
		info.localizedTitle = productId;
		info.localizedDescription = string.Empty;
		info.localizedPrice = PLACEHOLDER_PRICE;

		PurchasableVirtualItem item = StoreInfo.GetPurchasableItemWithProductId(productId);
		PurchaseWithMarket purchase = item == null ? null : item.PurchaseType as PurchaseWithMarket;
		if (purchase != null && !string.IsNullOrEmpty(purchase.MarketItem.MarketPrice))
		{
			info.localizedTitle = purchase.MarketItem.MarketTitle;
			info.localizedDescription = purchase.MarketItem.MarketDescription;
			info.localizedPrice = purchase.MarketItem.MarketPrice;
			info.isActual = true;
		}
		return info;
	}
}
