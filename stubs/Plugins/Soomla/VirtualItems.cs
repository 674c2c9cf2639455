// Stands in for the Soomla store's domain model: currencies, packs, goods, non-consumables and categories.
using System.Collections.Generic;

namespace Soomla
{
	/// <summary>
	/// Anything the store knows by an item id. Give and Take change its balance in the store's
	/// storage and raise the balance events; each kind of item decides what a balance means.
	/// </summary>
	public abstract class VirtualItem
	{
		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }

		public string ItemId { get; private set; }

		internal virtual int GetBalance()
		{
			return StoreStorage.GetBalance(ItemId);
		}

		internal abstract void Give(int amount);

		internal abstract void Take(int amount);

		/// <summary>
		/// A pack's contents: gives (or, negative, takes) amount of the item itemId.
		/// </summary>
		protected static void ChangeContents(string itemId, int amount)
		{
			VirtualItem item = StoreInfo.GetItemByItemId(itemId);
			if (item != null && amount >= 0)
			{
				item.Give(amount);
			}
			else if (item != null)
			{
				item.Take(-amount);
			}
		}
	}

	/// <summary>
	/// An item that can be bought, either with another item (coins) or on the market.
	/// </summary>
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
		}

		public PurchaseType PurchaseType { get; private set; }

		/// <summary>
		/// False when buying again would change nothing (a lifetime good or non-consumable already owned).
		/// </summary>
		internal virtual bool CanBuy()
		{
			return true;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId)
			: base(name, description, itemId)
		{
		}

		internal override void Give(int amount)
		{
			int balance = StoreStorage.GetBalance(ItemId) + amount;
			StoreStorage.SetBalance(ItemId, balance);
			Events.Raise(Events.OnCurrencyBalanceChanged, this, balance, amount);
		}

		internal override void Take(int amount)
		{
			int old = StoreStorage.GetBalance(ItemId);
			int balance = old - amount < 0 ? 0 : old - amount;
			StoreStorage.SetBalance(ItemId, balance);
			Events.Raise(Events.OnCurrencyBalanceChanged, this, balance, balance - old);
		}
	}

	/// <summary>
	/// A pack of currency: giving it gives CurrencyAmount of the currency; it has no balance of its own.
	/// </summary>
	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		private readonly string m_currencyItemId;

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
			m_currencyItemId = currencyItemId;
		}

		public int CurrencyAmount { get; private set; }

		internal override int GetBalance()
		{
			return 0;
		}

		internal override void Give(int amount)
		{
			ChangeContents(m_currencyItemId, CurrencyAmount * amount);
		}

		internal override void Take(int amount)
		{
			ChangeContents(m_currencyItemId, -CurrencyAmount * amount);
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		/// <summary>
		/// Adds delta to the balance, never going below 0 nor above max, and raises OnGoodBalanceChanged
		/// with the amount that really changed.
		/// </summary>
		protected void ChangeBalance(int delta, int max)
		{
			int old = StoreStorage.GetBalance(ItemId);
			int balance = old + delta;
			if (balance > max)
			{
				balance = max;
			}
			if (balance < 0)
			{
				balance = 0;
			}
			StoreStorage.SetBalance(ItemId, balance);
			if (balance == 0 && StoreStorage.IsEquipped(ItemId))
			{
				StoreStorage.SetEquipped(ItemId, false);
			}
			Events.Raise(Events.OnGoodBalanceChanged, this, balance, balance - old);
		}
	}

	/// <summary>
	/// A good bought once and kept: its balance is 0 or 1.
	/// </summary>
	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		internal override bool CanBuy()
		{
			return GetBalance() < 1;
		}

		internal override void Give(int amount)
		{
			ChangeBalance(amount, 1);
		}

		internal override void Take(int amount)
		{
			ChangeBalance(-amount, 1);
		}
	}

	/// <summary>
	/// A good bought once and kept (balance 0 or 1) that can be worn. Here it is not a LifetimeVG:
	/// the game treats every LifetimeVG as an upgrade tier (StoreInterface.OnGoodBalanceChanged).
	/// </summary>
	public class EquippableVG : VirtualGood
	{
		public enum EquippingModel
		{
			CATEGORY
		}

		public EquippableVG(EquippingModel equippingModel, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			Equipping = equippingModel;
		}

		internal EquippingModel Equipping { get; private set; }

		internal override bool CanBuy()
		{
			return GetBalance() < 1;
		}

		internal override void Give(int amount)
		{
			ChangeBalance(amount, 1);
		}

		internal override void Take(int amount)
		{
			ChangeBalance(-amount, 1);
		}
	}

	/// <summary>
	/// A good with a count that is used up (the sombrero hats).
	/// </summary>
	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		internal override void Give(int amount)
		{
			ChangeBalance(amount, int.MaxValue);
		}

		internal override void Take(int amount)
		{
			ChangeBalance(-amount, int.MaxValue);
		}
	}

	/// <summary>
	/// A pack of a single-use good: giving it gives GoodAmount of that good; it has no balance of its own.
	/// </summary>
	public class SingleUsePackVG : VirtualGood
	{
		private readonly string m_goodItemId;

		public SingleUsePackVG(string goodItemId, int amount, string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			m_goodItemId = goodItemId;
			GoodAmount = amount;
		}

		public int GoodAmount { get; private set; }

		internal override int GetBalance()
		{
			return 0;
		}

		internal override void Give(int amount)
		{
			ChangeContents(m_goodItemId, GoodAmount * amount);
		}

		internal override void Take(int amount)
		{
			ChangeContents(m_goodItemId, -GoodAmount * amount);
		}
	}

	/// <summary>
	/// A market item owned for ever once bought (the coin doubler): balance 0 or 1, no balance event.
	/// </summary>
	public class NonConsumableItem : PurchasableVirtualItem
	{
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}

		internal override bool CanBuy()
		{
			return GetBalance() < 1;
		}

		internal override void Give(int amount)
		{
			if (amount > 0)
			{
				StoreStorage.SetBalance(ItemId, 1);
			}
		}

		internal override void Take(int amount)
		{
			if (amount > 0)
			{
				StoreStorage.SetBalance(ItemId, 0);
			}
		}
	}

	/// <summary>
	/// A named group of good ids; equipping a CATEGORY-model good unequips the others of its category.
	/// </summary>
	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodItemIds)
		{
			Name = name;
			GoodItemIds = goodItemIds;
		}

		public string Name { get; private set; }

		public List<string> GoodItemIds { get; private set; }
	}
}
