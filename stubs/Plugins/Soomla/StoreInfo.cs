// Stands in for the Soomla store's catalogue (StoreInfo), filled from the game's IStoreAssets by StoreController.Initialize.
using System.Collections.Generic;

namespace Soomla
{
	public static class StoreInfo
	{
		private static readonly Dictionary<string, VirtualItem> s_itemsById = new Dictionary<string, VirtualItem>();

		private static readonly Dictionary<string, PurchasableVirtualItem> s_itemsByProductId = new Dictionary<string, PurchasableVirtualItem>();

		private static readonly List<VirtualGood> s_goods = new List<VirtualGood>();

		private static readonly List<NonConsumableItem> s_nonConsumables = new List<NonConsumableItem>();

		private static readonly List<VirtualCategory> s_categories = new List<VirtualCategory>();

		public static List<VirtualGood> GetVirtualGoods()
		{
			return new List<VirtualGood>(s_goods);
		}

		public static List<NonConsumableItem> GetNonConsumableItems()
		{
			return new List<NonConsumableItem>(s_nonConsumables);
		}

		/// <summary>
		/// The currency, pack, good or non-consumable with this item id; null if the store has none.
		/// </summary>
		public static VirtualItem GetItemByItemId(string itemId)
		{
			VirtualItem item;
			if (itemId != null && s_itemsById.TryGetValue(itemId, out item))
			{
				return item;
			}
			return null;
		}

		/// <summary>
		/// The item sold on the market under this product id (its MarketItem holds the market's
		/// localized title, description and price); null if none.
		/// </summary>
		public static PurchasableVirtualItem GetPurchasableItemWithProductId(string productId)
		{
			PurchasableVirtualItem item;
			if (productId != null && s_itemsByProductId.TryGetValue(productId, out item))
			{
				return item;
			}
			return null;
		}

		internal static IEnumerable<PurchasableVirtualItem> MarketItems
		{
			get
			{
				return s_itemsByProductId.Values;
			}
		}

		/// <summary>
		/// The first category that lists the good, or null.
		/// </summary>
		internal static VirtualCategory GetCategoryForGood(string goodItemId)
		{
			foreach (VirtualCategory category in s_categories)
			{
				if (category.GoodItemIds.Contains(goodItemId))
				{
					return category;
				}
			}
			return null;
		}

		internal static void Load(IStoreAssets assets)
		{
			s_itemsById.Clear();
			s_itemsByProductId.Clear();
			s_goods.Clear();
			s_nonConsumables.Clear();
			s_categories.Clear();

			foreach (VirtualCurrency currency in assets.GetCurrencies())
			{
				Add(currency);
			}
			foreach (VirtualGood good in assets.GetGoods())
			{
				s_goods.Add(good);
				Add(good);
			}
			foreach (VirtualCurrencyPack pack in assets.GetCurrencyPacks())
			{
				Add(pack);
			}
			foreach (NonConsumableItem item in assets.GetNonConsumableItems())
			{
				s_nonConsumables.Add(item);
				Add(item);
			}
			s_categories.AddRange(assets.GetCategories());
		}

		private static void Add(VirtualItem item)
		{
			if (item == null)
			{
				return;
			}
			s_itemsById[item.ItemId] = item;

			PurchasableVirtualItem purchasable = item as PurchasableVirtualItem;
			if (purchasable != null)
			{
				PurchaseWithMarket market = purchasable.PurchaseType as PurchaseWithMarket;
				if (market != null && market.MarketItem != null)
				{
					s_itemsByProductId[market.MarketItem.ProductId] = purchasable;
				}
			}
		}
	}
}
