/*
 * Keeps one scene-persistent facade over the Soomla store. Awake initializes the store with
 * StoreAssets, subscribes to its events and fills local caches: coins, hats, coin doubler, skin,
 * equipped clothing, coin prices and upgrade levels. Getters read those caches. Give, consume and
 * equip methods update the cache at once, while purchase results reach it through the store event
 * handlers, which also relay changes through the class's own events. Purchases of equippable and
 * lifetime goods are reported to CloudSync, and analytics are skipped while a transaction restore
 * runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Soomla;

public class StoreInterface : MonoBehaviour
{
	#region Singleton
		
	private static StoreInterface _instance;
		
    public static StoreInterface instance
    {
		get
		{
			return _instance;
		}
		private set
		{
			_instance = value;
		}
    }
		
    void Awake()
    {
		// A second copy removes its own GameObject and returns before subscribing to anything. Its
		// OnDestroy then removes handlers it never added, which C# event removal ignores.
		if(instance != null)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
	
		// Kept across scene loads so the subscriptions and caches last for the whole session.
		DontDestroyOnLoad(this.gameObject);

        // Listen to market events
        Soomla.Events.OnMarketItemsRefreshed += OnProductInfoRecievedHandler;
        Soomla.Events.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
        Soomla.Events.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

        // Soomla initialization
		StoreAssets storeAssets = new StoreAssets();
        // The same StoreAssets instance also feeds ListCloudSyncItems below, so both see the same
        // goods.
        StoreController.Initialize(storeAssets);
        Soomla.Events.OnMarketPurchase += OnMarketPurchase;
		Soomla.Events.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
		Soomla.Events.OnGoodBalanceChanged += OnGoodBalanceChanged;
		Soomla.Events.OnItemPurchased += OnItemPurchased;

        // Comes after Initialize, which receives the assets whose ids every cache query uses.
        UpdateCache();

        // IsCloudSyncItem depends on this set, which stays null until this line runs.
        m_cloudSyncItems = ListCloudSyncItems(storeAssets);
	}
	
	#endregion
	
	void OnEnable()
	{
	}

    void OnDestroy()
	{
        // Unregister from market events
        Soomla.Events.OnMarketItemsRefreshed -= OnProductInfoRecievedHandler;

        // Soomla removing subscription
        Soomla.Events.OnMarketPurchase -= OnMarketPurchase;
		Soomla.Events.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
		Soomla.Events.OnGoodBalanceChanged -= OnGoodBalanceChanged;
		Soomla.Events.OnItemPurchased -= OnItemPurchased;
        Soomla.Events.OnRestoreTransactionsStarted -= OnRestoreTransactionsStarted;
        Soomla.Events.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
    }

    /// <summary>
    /// Rebuilds every cache from the store's persisted state. Each collection is cleared first so a
    /// repeated run starts empty and Add never meets an earlier key.
    /// </summary>
    private void UpdateCache()
    {
        m_nonConsumableItems.Clear();
        foreach (NonConsumableItem item in StoreInfo.GetNonConsumableItems())
        {
            // Dictionary.Add throws on a repeated ItemId, so ids must be unique among
            // non-consumables.
            m_nonConsumableItems.Add(item.ItemId, item);
        }

		m_coinsBalance = StoreInventory.GetItemBalance(StoreAssets.COIN_CURRENCY_ITEM_ID);
        m_hatsCount = StoreInventory.GetItemBalance(StoreAssets.HAT_ID);
        m_hasCoinDoubler = StoreInventory.NonConsumableItemExists(StoreAssets.COIN_MULTIPLIER_NONCONS_PRODUCT_ID);

        // Grants and equips the green skin when none is owned, so a fresh inventory starts with it
        // worn.
        if (StoreInventory.GetItemBalance(StoreAssets.SKINS_GREEN_ID) < 1)
        {
            StoreInventory.GiveItem(StoreAssets.SKINS_GREEN_ID, 1);
            StoreInventory.EquipVirtualGood(StoreAssets.SKINS_GREEN_ID);
        }

        var skinId = StoreAssets.SKINS_GREEN_ID;
        // Takes the first equipped skin in category order, and the green default stays if none is
        // equipped. For example, ids [green, red] with only red equipped give red.
        foreach (var id in StoreAssets.SKINS_CATEGORY.GoodItemIds)
        {
            if (StoreInventory.IsVirtualGoodEquipped(id))
            {
                skinId = id;
                break;
            }
        }
        // SkinIdToEnum throws if the id matches no Frog.ESkin name.
        m_skin = SkinIdToEnum(skinId);

        m_currentlyEquippedItems.Clear();
        foreach (VirtualCategory category in StoreAssets.GetClothingCategoties())
        {
            // Each category starts from the NONE id string, which StringIdToEnum parses back to
            // EAllItemIds.NONE. Every category from GetClothingCategoties therefore gets an entry,
            // even with nothing worn.
            var itemId = StoreAssets.EAllItemIds.NONE.ToString();
            foreach (var id in category.GoodItemIds)
            {
                if (StoreInventory.IsVirtualGoodEquipped(id))
                {
                    itemId = id;
                    break;
                }
            }
            StoreAssets.EAllItemIds itemAsEnum = StringIdToEnum(itemId);
            m_currentlyEquippedItems.Add(category, itemAsEnum);
        }
        
        m_prices.Clear();
        foreach (var item in StoreInfo.GetVirtualGoods())
        {
            // Keeps only goods paid with a virtual item, and of those only the coin-priced ones. A
            // good costing 150 coins is stored as its id mapped to 150; goods paid any other way
            // get no entry, and GetPrice throws for them.
            if (item != null && item.PurchaseType is PurchaseWithVirtualItem)
            {
                PurchaseWithVirtualItem purchaseWithVirtualItem = item.PurchaseType as PurchaseWithVirtualItem;
                if (purchaseWithVirtualItem.ItemId == StoreAssets.COIN_CURRENCY_ITEM_ID) // trick to get only all coins cost
                {
                    m_prices.Add(item.ItemId, purchaseWithVirtualItem.Amount);
                }
            }
        }

        m_currentUpgradeLevel.Clear();
        // Levels exist only for the keys of ALL_UPGRADES.
        foreach (var keyValue in StoreAssets.ALL_UPGRADES)
        {
            UpdateUpgradeLevel(keyValue.Key);
        }
    }

    #region Coins

    public int GetCoinsCount()
    {
        return m_coinsBalance;
    }

    /// <summary>
    /// Raises OnBeforeMarketPurchase unconditionally, unlike BuyItem, which raises it only for
    /// real-money items.
    /// </summary>
    public void BuyCoinPack(string id)
    {
        if (OnBeforeMarketPurchase != null)
        {
            OnBeforeMarketPurchase();
        }
        StoreInventory.BuyItem(id);
    }

    public bool HasCoinDoubler()
    {
        return m_hasCoinDoubler;
    }

    public void BuyCoinDoubler()
    {
        if (OnBeforeMarketPurchase != null)
        {
            OnBeforeMarketPurchase();
        }
        StoreInventory.BuyItem(StoreAssets.COIN_MULTIPLIER_NONCONS_PRODUCT_ID);
    }

    /// <summary>
    /// Non-positive amounts are ignored. The cache is raised before GiveItem, and whenever
    /// OnCurrencyBalanceChanged runs it replaces the cache with the reported balance instead of
    /// adding to it.
    /// </summary>
    public void AddCoinsFromIngame(int coins)
    {
        if(coins > 0)
        {
            m_coinsBalance += coins;
            StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, coins);
        }
    }

    public void GiveFreeCoins(int coins)
    {
        if (coins > 0)
        {
            m_coinsBalance += coins;
            StoreInventory.GiveItem(StoreAssets.COIN_CURRENCY_ITEM_ID, coins);
        }
    }

    #endregion

    #region Skins

    /// <summary>
    /// Skin item ids are the enum names, so ToString gives the store id here and in the other skin
    /// methods.
    /// </summary>
    public bool HasSkin(Frog.ESkin skin)
    {
        return StoreInventory.GetItemBalance(skin.ToString()) > 0;
    }

    public void BuySkin(Frog.ESkin skin)
    {
        StoreInventory.BuyItem(skin.ToString());
    }

    /// <summary>
    /// Equips by enum name and updates the cached skin; ownership is not checked here.
    /// </summary>
    public void SetSkin(Frog.ESkin skin)
    {
        m_skin = skin;
        StoreInventory.EquipVirtualGood(skin.ToString());
    }

    public Frog.ESkin GetCurrentSkin()
    {
        return m_skin;
    }

    /// <summary>
    /// Throws through GetPrice when the skin has no coin price.
    /// </summary>
    public int GetSkinPrice(Frog.ESkin skin)
    {
        return GetPrice(skin.ToString());
    }

    private Frog.ESkin SkinIdToEnum(string skinId)
    {
        foreach (Frog.ESkin skin in Enum.GetValues(typeof(Frog.ESkin)))
        {
            if (skin.ToString().Equals(skinId))
            {
                return skin;
            }
        }
        throw new ApplicationException("Unexpected skin id '" + skinId + "'");
    }

    #endregion

    #region Hats

    /// <summary>
    /// Listeners get the new total and the amount added. For example, 3 hats plus the default 1
    /// reports (4, 1).
    /// </summary>
    public void GiveFreeHats(int amount=1)
    {       
        StoreInventory.GiveItem(StoreAssets.HAT_ID, amount);
        m_hatsCount += amount;
        if (OnHatCountChanged != null)
        {
            OnHatCountChanged(m_hatsCount, amount);
        }
    }

    public void BuyHat()
    {
        StoreInventory.BuyItem(StoreAssets.HAT_ID);
    }

    public void BuyHatX5()
    {
        StoreInventory.BuyItem(StoreAssets.HAT_X5_ID);
    }

    public int GetHatCount()
    {
        return m_hatsCount;
    }

    /// <summary>
    /// Throws before changing anything when count exceeds the cached total. Listeners get a
    /// negative added value: 5 hats, consume 2, reports (3, -2).
    /// </summary>
    public void ConsumeHats(int count)
    {
        if (m_hatsCount < count)
        {
            throw new System.ApplicationException("Not enought hats");
        }
        m_hatsCount -= count;
        StoreInventory.TakeItem(StoreAssets.HAT_ID, count);
        if (OnHatCountChanged != null)
        {
            OnHatCountChanged(m_hatsCount, -count);
        }
    }

    #endregion

    #region Upgrades

    /// <summary>
    /// Counts owned upgrades from the start of the list and stops at the first missing one. Owned
    /// flags [yes, yes, no, yes] give level 2, and the later owned step is ignored.
    /// </summary>
    private void UpdateUpgradeLevel(StoreAssets.EVirtualUpgradableItems item)
    {
        int level = 0;
        foreach (LifetimeVG upgrade in StoreAssets.ALL_UPGRADES[item])
        {
            if (StoreInventory.GetItemBalance(upgrade.ItemId) > 0)
            {
                level++;
            }
            else
            {
                break;
            }
        }
        m_currentUpgradeLevel[item] = level;
    }

	public int GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems item)
	{
		// The indexer throws KeyNotFoundException for an item that UpdateCache gave no entry.
		return m_currentUpgradeLevel[item];
	}
    
    public StoreAssets.EAllItemIds GetNextUpgrade(StoreAssets.EVirtualUpgradableItems item)
    {
        List<LifetimeVG> upgrades = StoreAssets.ALL_UPGRADES[item];
        int level = GetCurrentUpgradeLevel(item);
        // The level doubles as the index of the next upgrade. With 3 upgrades at level 3, every
        // step is owned, so NONE is returned instead of indexing past the end.
        if (level == upgrades.Count)
        {
            return StoreAssets.EAllItemIds.NONE;
        }
        return StringIdToEnum(upgrades[level].ItemId);
    }

    public void PurchaseNextUpgrade(StoreAssets.EVirtualUpgradableItems item)
    {
        StoreAssets.EAllItemIds nextUpgrade = GetNextUpgrade(item);
        // NONE means fully upgraded, so the purchase is refused with an exception.
        if (nextUpgrade == StoreAssets.EAllItemIds.NONE)
        {
			throw new ApplicationException(String.Format(
				"Tried to upgrade '{0}', but there is no more upgrades available", item.ToString()));
        }
        StoreInventory.BuyItem(nextUpgrade.ToString());
    }

    #endregion

    #region Clothes

    public void BuyClothingItem(StoreAssets.EAllItemIds item)
    {
        BuyItem(item);
    }

    public bool HasClothingItem(StoreAssets.EAllItemIds item)
    {
        return HasItem(item);
    }

    public bool IsClothingItemEquipped(VirtualCategory category, StoreAssets.EAllItemIds item)
    {
        // Throws KeyNotFoundException for a category that UpdateCache did not fill.
        return m_currentlyEquippedItems[category] == item;
    }

	public void EquipClothingItem(VirtualCategory category, StoreAssets.EAllItemIds item)
	{
        // Only this category's slot changes; other categories keep their entries.
        m_currentlyEquippedItems[category] = item;
        StoreInventory.EquipVirtualGood(item.ToString());
    }

	public void UnequipClothingItem(VirtualCategory category)
	{
        // Reads the current id before overwriting it with NONE, which is why the store call comes
        // first.
        StoreInventory.UnEquipVirtualGood(m_currentlyEquippedItems[category].ToString());
        m_currentlyEquippedItems[category] = StoreAssets.EAllItemIds.NONE;	
    }

    public StoreAssets.EAllItemIds GetCurrentlyEquippedItem(VirtualCategory category)
    {
        return m_currentlyEquippedItems[category];
    }
	#endregion

	#region common
	
	public void BuyItem(StoreAssets.EAllItemIds id)
	{
		// Only real-money items raise OnBeforeMarketPurchase; other items go straight to the
		// store.
		if(StoreAssets.GetItemDetails(id).isRealMoneyPurchase && OnBeforeMarketPurchase != null)
		{
            OnBeforeMarketPurchase();
		}
		StoreInventory.BuyItem(id.ToString());
	}
	
    public int GetPrice(string itemId)
    {
        if (!m_prices.ContainsKey(itemId))
        {
            throw new System.ApplicationException("No price for virtual item id '" + itemId + "' found!");
        }
        return m_prices[itemId];
    }

    public bool HasItem(StoreAssets.EAllItemIds itemId)
    {
        return StoreInventory.GetItemBalance(itemId.ToString()) >= 1;
    }

    public static StoreAssets.EAllItemIds StringIdToEnum(string id)
    {
        // Null maps to NONE. Any other string must exactly match an EAllItemIds name, or
        // Enum.Parse throws ArgumentException.
        if (id == null)
        {
            return StoreAssets.EAllItemIds.NONE;
        }
        return (StoreAssets.EAllItemIds)Enum.Parse(typeof(StoreAssets.EAllItemIds), id);
	}
	#endregion
	
	#region Store UI events

	public void OnStoreUIShown()
	{
		StoreController.StartIabServiceInBg();
	}
	
	public void OnStoreUIHidden()
	{
		StoreController.StopIabServiceInBg();
	}
	
	#endregion

    private void OnItemPurchased(PurchasableVirtualItem pvi)
    {
        // Analytics record only live purchases. Items replayed during a restore are skipped via
        // the flag set by the restore handlers.
        if (!m_isRestoringTransactions)
        {
            AnalyticsInterface.Instance.OnItemPurchase(pvi);
        }

        // Hat counts grow here on purchase rather than in BuyHat: one for a single hat, or the
        // pack's GoodAmount for the pack. For example, 2 hats plus a pack with GoodAmount 5
        // reports (7, 5).
        if (pvi.ItemId == StoreAssets.HAT_ID)
        {
            m_hatsCount += 1;
            if (OnHatCountChanged != null)
            {
                OnHatCountChanged(m_hatsCount, 1);
            }
        }
        else if (pvi.ItemId == StoreAssets.HAT_X5_ID)
        {
            SingleUsePackVG item = pvi as SingleUsePackVG;
            m_hatsCount += item.GoodAmount;
            if (OnHatCountChanged != null)
            {
                OnHatCountChanged(m_hatsCount, item.GoodAmount);
            }
        }

        // StringIdToEnum throws for purchased ids that are not EAllItemIds names.
        StoreAssets.EAllItemIds itemEnum = StringIdToEnum(pvi.ItemId);
        if (IsCloudSyncItem(itemEnum))
        {
            CloudSync.Instance.SetItemPurchased(itemEnum);
        }
    }

    private void OnMarketPurchase(Soomla.PurchasableVirtualItem pvi)
	{      
        // Only the coin doubler is acted on; other market purchases are ignored by this handler.
        if (pvi.ItemId == StoreAssets.COIN_MULTIPLIER_NONCONS_PRODUCT_ID)
        {
            m_hasCoinDoubler = true;
			if(OnCoinDoublerPurchase != null)
			{
				OnCoinDoublerPurchase();
			}
        }
    }

    public delegate void CoinDoublerPurchasedDelegate();
	public event CoinDoublerPurchasedDelegate OnCoinDoublerPurchase;
    
	public delegate void CoinBalanceChangedDelegate(int balance, int added);
	public event CoinBalanceChangedDelegate OnCoinBalanceChanged;

	public delegate void HatCountChangedDelegate(int count, int added);
	public event HatCountChangedDelegate OnHatCountChanged;

    private void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
    {
        // Takes the reported balance as is. The currency argument is not checked, so any currency
        // change sets the coin cache.
        m_coinsBalance = balance;
        if (OnCoinBalanceChanged != null)
        {
            OnCoinBalanceChanged(balance, amountAdded);
        }
    }

    public delegate void OnproductInfoRecievedDelegate();
    public event OnproductInfoRecievedDelegate OnProductInfoRecieved;

    public delegate void OnProductUpgradePurchasedDelegate();
    public event OnProductUpgradePurchasedDelegate OnProductUpgradePurchased;

    public delegate void OnBeforeMarketPurchaseDelegate();
    public event OnBeforeMarketPurchaseDelegate OnBeforeMarketPurchase;

    private void OnGoodBalanceChanged(VirtualGood virtualGood, int balance, int amountAdded)
    {
        // Only lifetime goods are treated as upgrades. The level is recomputed from the whole
        // list, and OnProductUpgradePurchased fires for any balance change of such a good.
        if (virtualGood is LifetimeVG)
        {
            LifetimeVG upgrade = (LifetimeVG)virtualGood;
            StoreAssets.EAllItemIds itemId = StringIdToEnum(upgrade.ItemId);
            StoreAssets.EVirtualUpgradableItems baseItem = StoreAssets.GetUpgradeBaseItem(itemId);
            UpdateUpgradeLevel(baseItem);

            if (OnProductUpgradePurchased != null)
            {
                OnProductUpgradePurchased();
            }
        }
    }

    private void OnProductInfoRecievedHandler()
    {
        if (OnProductInfoRecieved != null)
        {
            OnProductInfoRecieved();
        }
    }

    private void OnRestoreTransactionsStarted()
    {
        // The flag spans from restore start to finish regardless of success, and only
        // OnItemPurchased reads it.
        m_isRestoringTransactions = true;
    }

    private void OnRestoreTransactionsFinished(bool success)
    {
        m_isRestoringTransactions = false;
    }

    public bool IsNonConsumable(string itemId)
    {
        // Reads the snapshot taken in UpdateCache, whereas HasNonConsumableItem asks the store
        // each time.
        return m_nonConsumableItems.ContainsKey(itemId);
    }

    public bool HasNonConsumableItem(string itemId)
    {
        return StoreInventory.NonConsumableItemExists(itemId);
    }

    private HashSet<StoreAssets.EAllItemIds> ListCloudSyncItems(StoreAssets storeAssets)
    {
        var ret = new HashSet<StoreAssets.EAllItemIds>();
        foreach (var itemo in storeAssets.GetGoods())
        {
            // The as-cast yields null for entries that are not VirtualGood, and null fails both is
            // tests, so those entries are skipped.
            var item = itemo as VirtualGood;
            if (item is EquippableVG || item is LifetimeVG)
            {
                ret.Add(StringIdToEnum(item.ItemId));
            }
        }
        return ret;
    }

    public bool IsCloudSyncItem(StoreAssets.EAllItemIds id)
    {
        return m_cloudSyncItems.Contains(id);
    }

    public void OnStoreItemExistsInCloud(StoreAssets.EAllItemIds id)
    {
        // Grants one unit of a cloud-recorded item locally, without a purchase.
        StoreInventory.GiveItem(id.ToString(), 1);
    }

    private int m_coinsBalance;
    private bool m_hasCoinDoubler;
    private int m_hatsCount;
    private Dictionary<VirtualCategory, StoreAssets.EAllItemIds> m_currentlyEquippedItems = new Dictionary<VirtualCategory, StoreAssets.EAllItemIds>();
    private Dictionary<StoreAssets.EVirtualUpgradableItems, int> m_currentUpgradeLevel = new Dictionary<StoreAssets.EVirtualUpgradableItems, int>();
    private Dictionary<string, int> m_prices = new Dictionary<string, int>();
	private Frog.ESkin m_skin;
    private bool m_isRestoringTransactions;
    private Dictionary<string, NonConsumableItem> m_nonConsumableItems = new Dictionary<string, NonConsumableItem>();
    private HashSet<StoreAssets.EAllItemIds> m_cloudSyncItems;	
}
