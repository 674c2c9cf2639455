// Stands in for the Soomla store's inventory calls: balances, giving, taking, buying and equipping.
using System;

namespace Soomla
{
	/// <summary>
	/// Unknown item ids read as balance 0 and are ignored by give, take and (un)equip; BuyItem throws
	/// for them.
	/// </summary>
	public static class StoreInventory
	{
		public static int GetItemBalance(string itemId)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			return item == null ? 0 : item.GetBalance();
		}

		public static void GiveItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			if (item != null && amount > 0)
			{
				item.Give(amount);
			}
		}

		public static void TakeItem(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			if (item != null && amount > 0)
			{
				item.Take(amount);
			}
		}

		/// <summary>
		/// Paid with a virtual item: if the balance of that item covers the price, the price is taken,
		/// the item given, and OnCurrencyBalanceChanged, OnGoodBalanceChanged and OnItemPurchased are
		/// raised before this returns. If it does not, nothing happens and no event is raised (the game
		/// checks the coins before it buys). A lifetime good or non-consumable already owned is not
		/// bought again. Paid on the market: the request goes to billing, which answers on a later
		/// frame (StoreController).
		/// </summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item = StoreInfo.GetItemByItemId(itemId) as PurchasableVirtualItem;
			if (item == null)
			{
				throw new ArgumentException("The store has no purchasable item with id '" + itemId + "'");
			}
			if (!item.CanBuy())
			{
				return;
			}

			PurchaseWithVirtualItem withItem = item.PurchaseType as PurchaseWithVirtualItem;
			if (withItem != null)
			{
				VirtualItem payment = StoreInfo.GetItemByItemId(withItem.ItemId);
				if (payment == null || payment.GetBalance() < withItem.Amount)
				{
					return;
				}
				if (withItem.Amount > 0)
				{
					payment.Take(withItem.Amount);
				}
				item.Give(1);
				MarketAnswers.Schedule(1, () => Events.Raise(Events.OnItemPurchased, item));
				return;
			}

			if (item.PurchaseType is PurchaseWithMarket)
			{
				StoreController.RequestMarketPurchase(item);
			}
		}

		/// <summary>
		/// Equips an owned equippable good; with the CATEGORY model every other good of its category is
		/// unequipped. Goods not owned are left as they are.
		/// </summary>
		public static void EquipVirtualGood(string goodItemId)
		{
			EquippableVG good = StoreInfo.GetItemByItemId(goodItemId) as EquippableVG;
			if (good == null || good.GetBalance() < 1)
			{
				return;
			}
			if (good.Equipping == EquippableVG.EquippingModel.CATEGORY)
			{
				VirtualCategory category = StoreInfo.GetCategoryForGood(goodItemId);
				if (category != null)
				{
					foreach (string otherId in category.GoodItemIds)
					{
						if (otherId != goodItemId && StoreStorage.IsEquipped(otherId))
						{
							StoreStorage.SetEquipped(otherId, false);
						}
					}
				}
			}
			StoreStorage.SetEquipped(goodItemId, true);
		}

		public static void UnEquipVirtualGood(string goodItemId)
		{
			if (StoreInfo.GetItemByItemId(goodItemId) is EquippableVG && StoreStorage.IsEquipped(goodItemId))
			{
				StoreStorage.SetEquipped(goodItemId, false);
			}
		}

		public static bool IsVirtualGoodEquipped(string goodItemId)
		{
			return StoreInfo.GetItemByItemId(goodItemId) is EquippableVG && StoreStorage.IsEquipped(goodItemId);
		}

		public static bool NonConsumableItemExists(string nonConsItemId)
		{
			NonConsumableItem item = StoreInfo.GetItemByItemId(nonConsItemId) as NonConsumableItem;
			return item != null && item.GetBalance() > 0;
		}
	}
}
