// Stands in for the Soomla store's purchase types (paid with a virtual item, or on the market) and market items.
using System.Globalization;

namespace Soomla
{
	public abstract class PurchaseType
	{
	}

	/// <summary>
	/// Paid with Amount of the virtual item ItemId (here always the coins).
	/// </summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public PurchaseWithVirtualItem(string itemId, int amount)
		{
			ItemId = itemId;
			Amount = amount;
		}

		public string ItemId { get; private set; }

		public int Amount { get; private set; }
	}

	/// <summary>
	/// Paid with real money through the market's billing.
	/// </summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}

		public PurchaseWithMarket(string productId, double price)
			: this(new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price))
		{
		}

		public MarketItem MarketItem { get; private set; }
	}

	/// <summary>
	/// A product of the market: its id and listed USD price, plus the title, description and price
	/// the market reports in the player's locale. Those three are empty until the market answers
	/// (Events.OnMarketItemsRefreshed; see StoreController).
	/// </summary>
	public class MarketItem
	{
		public enum Consumable
		{
			NONCONSUMABLE,
			CONSUMABLE
		}

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			ConsumableType = consumable;
			Price = price;
			ClearMarketInfo();
		}

		public string ProductId { get; private set; }

		public Consumable ConsumableType { get; private set; }

		public double Price { get; private set; }

		public string MarketTitle { get; private set; }

		public string MarketDescription { get; private set; }

		public string MarketPrice { get; private set; }

		internal void ClearMarketInfo()
		{
			MarketTitle = string.Empty;
			MarketDescription = string.Empty;
			MarketPrice = string.Empty;
		}

		/// <summary>
		/// The market's answer: the item's own name and description, and the listed price in US dollars.
		/// </summary>
		internal void SetMarketInfo(string title, string description)
		{
			MarketTitle = title;
			MarketDescription = description;
			MarketPrice = "$" + Price.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
