/*
 * Builds the whole in-game store catalogue for the Soomla store: one coin currency, coin packs and
 * a coin multiplier bought with real money, and clothing, upgrades and sombrero hats bought with
 * coins. Static field initializers create the fixed items and the empty categories. The static
 * constructor then registers every other item through three helpers. Each helper adds its item to
 * the goods or pack collection, to a category and to a details table keyed by enum id. The
 * IStoreAssets methods expose these collections, and the static lookups let game code query items
 * by enum id.
 */
using System;
using System.Collections.Generic;
using Soomla;
using Object = UnityEngine.Object;
using System.Linq;

/// <summary>
/// All catalogue state is static and built once; instances only answer the IStoreAssets methods
/// from that shared state, apart from the per-instance non-consumable array.
/// </summary>
public class StoreAssets : IStoreAssets {

    /// <summary>
    /// Member names become store item ids through ToString, so renaming a member changes its item's
    /// id. Explicit values leave 26, 65, 76 and 79 unused. Members added before an explicit value
    /// take the next numbers in sequence. If that sequence reaches the explicit value, two members
    /// share a number and ToString of that number yields only one of the names.
    /// </summary>
    public enum EAllItemIds {
        NONE,
        currency_coins,
        coins1k,
        coins10ksd,
        coins30ksd,
        coins100ksd,
        coin_multiplier,
        //Equippable Goods
		AngelWings,	
    	DemonWings,
        SkinGreen,
    	SkinBlue,
        SkinOrange,
        SkinRed,
        SkinGold,
        Skin6,
        Skin7,
        Skin8,
        Skin9,
        Skin10,
        Skin11,
        Sunglasses,
		BowTie,
		Afro,
		Antennas,	
    	Tophat,
        BaseballCap,
        //Upgrades
        SombreroHat = 27,
        SombreroHatX5,

        UpgradeMagnet1,
        UpgradeMagnet2,
        UpgradeMagnet3,
        UpgradeMagnet4,
        UpgradeMagnet5,
        UpgradeMagnet6,

        UpgradeTrampoline1,
        UpgradeTrampoline2,
        UpgradeTrampoline3,
        UpgradeTrampoline4,
        UpgradeTrampoline5,
        UpgradeTrampoline6,

        UpgradeFlying1,
        UpgradeFlying2,
        UpgradeFlying3,
        UpgradeFlying4,
        UpgradeFlying5,
        UpgradeFlying6,

        UpgradeGrasshopper1,
        UpgradeGrasshopper2,
        UpgradeGrasshopper3,
        UpgradeGrasshopper4,
        UpgradeGrasshopper5,
        UpgradeGrasshopper6,

        Crown,ArmyHat,BandanaHat,BunnyEars,CapHat,
        ChristmasHat,CowboyHat_2,EarFlaps,MagicHat,
        RastaHat,WinterHat,
        coins250k,
        /// <summary>
        /// The implicit run before this ends at coins250k = 64.
        /// </summary>
        HeartGlasses = 66,HippieGlasses,NerdyGlasses,PlasticGlasses,ShadeGlasses,
        Bandanas,ConstructionHat,StPatrickHat,TropicalHat,HeckwearBow,

        TShirtBlack = 77,TShirtBlue,
        /// <summary>
        /// Skips 79 after TShirtBlue = 78; from here the values run on implicitly to the end of the
        /// enum.
        /// </summary>
        TShirtPurple = 80,TShirtRed,TShirtStripesH,TShirtStripesV,

        WingsAqua,WingsBee,WingsBlack,WingsBumbleBee,
        WingsFierceFairy,WingsMonarch,WingsPolkaDots,
        WingsRainbowFairy,WingsRed,WingsWhite,SunglassesGold,
        TShirt_01,TShirt_3,TShirt_8,TShirt_23,
        TShirt_camo_digital,TShirt_camo_green,
        TShirt_camo_street,TShirt_crocodile,TShirt_dots,
        TShirt_dude,TShirt_first,TShirt_hearts,
        TShirt_keep_calm,TShirt_leopard,TShirt_party,
        TShirt_rock,TShirt_tiger,TShirt_gold,
    }

    private const int SOOMLA_VERSION = 45;
    
    /** Virtual Currencies **/
    public static readonly string COIN_CURRENCY_ITEM_ID = EAllItemIds.currency_coins.ToString();
    /** Virtual Currency Packs **/
    public static readonly string COINPACK_1K_PACK_PRODUCT_ID = EAllItemIds.coins1k.ToString();
    public static readonly string COINPACK_10K_PACK_PRODUCT_ID = EAllItemIds.coins10ksd.ToString();
    public static readonly string COINPACK_30K_PACK_PRODUCT_ID = EAllItemIds.coins30ksd.ToString();
    public static readonly string COINPACK_100K_PACK_PRODUCT_ID = EAllItemIds.coins100ksd.ToString();

    //new packs
    public static readonly string COINPACK_250K_PACK_PRODUCT_ID = EAllItemIds.coins250k.ToString();


    /** Virtual Goods **/
    public static readonly string COIN_MULTIPLIER_NONCONS_PRODUCT_ID = EAllItemIds.coin_multiplier.ToString();

    public static readonly string SKINS_GREEN_ID = EAllItemIds.SkinGreen.ToString();

    public static readonly string HAT_ID = EAllItemIds.SombreroHat.ToString();
    public static readonly string HAT_X5_ID = EAllItemIds.SombreroHatX5.ToString();


    /** Virtual Currencies **/
    private static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
        "Coins",
        "Coins",
        COIN_CURRENCY_ITEM_ID
    );

    /// <summary>
    /// Static initializers run in textual order, so this needs COIN_MULTIPLIER_NONCONS_PRODUCT_ID
    /// declared above it; if moved above that field it would receive null. Priced at 4.99 through
    /// the market as a non-consumable.
    /// </summary>
    private static NonConsumableItem COIN_MULTIPLIER_NONCONS = new NonConsumableItem(
        "Coin x2 multiplier",
        "Coin x2 multiplier",
        COIN_MULTIPLIER_NONCONS_PRODUCT_ID,
        new PurchaseWithMarket(new MarketItem(COIN_MULTIPLIER_NONCONS_PRODUCT_ID, MarketItem.Consumable.NONCONSUMABLE, 4.99))
    );
	
    /// <summary>
    /// Priced at 250 coins; it reaches ALL_GOODS, the General category and the details table only
    /// in the static constructor.
    /// </summary>
    private static SingleUseVG HAT = new SingleUseVG(
        "Sombrero hat",
        "Sombrero hat",
        HAT_ID,
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 250)
    );

    /// <summary>
    /// Refers to HAT by HAT_ID with an amount of 5 and costs 1000 coins, against 5 × 250 = 1250
    /// when bought singly; HAT_ID must match HAT's item id.
    /// </summary>
    private static SingleUsePackVG HAT_X5 = new SingleUsePackVG(
        HAT_ID, 5,
        "Sombrero hat x5",
        "Sombrero hat x5",
        HAT_X5_ID,
        new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, 1000)
    );

    /// <summary>
    /// Goods handed out by GetGoods, in registration order: equippables, then upgrades, then the
    /// two hats. Coin packs and the multiplier are kept elsewhere.
    /// </summary>
    private static readonly List<VirtualGood> ALL_GOODS = new List<VirtualGood>();

    /// <summary>
    /// Per-item data for game code: the sprite name to show and the store item behind an enum id.
    /// </summary>
    public class ItemDetails {
        public string spriteId;
        public PurchasableVirtualItem pvi;

        /// <summary>
        /// True only for items paid with real money, which here means the coin packs and the
        /// multiplier; false when pvi is null.
        /// </summary>
        public bool isRealMoneyPurchase {
            get { return pvi != null && pvi.PurchaseType is PurchaseWithMarket; }
        }

        /// <summary>
        /// Casts the purchase type directly, so a market item such as a coin pack throws
        /// InvalidCastException; check isRealMoneyPurchase first. A null pvi throws
        /// NullReferenceException.
        /// </summary>
        public int priceInCoins {
            get { return ((PurchaseWithVirtualItem)pvi.PurchaseType).Amount; }
        }
    }

    /// <summary>
    /// Filled only through RegisterItemDetails, which rejects a second entry for the same id. NONE
    /// and currency_coins are never registered, so looking them up throws KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<EAllItemIds, ItemDetails> ITEM_DETAILS = new Dictionary<EAllItemIds, ItemDetails>();

    /// <summary>
    /// Each category starts empty and the register calls fill its GoodItemIds; nothing in this
    /// class adds ids to Eyes or Shoes.
    /// </summary>
    private static VirtualCategory EYES_CATEGORY = new VirtualCategory("Eyes", new List<string>());
    public static VirtualCategory SKINS_CATEGORY = new VirtualCategory("Skins", new List<string>());
    private static VirtualCategory WINGS_CATEGORY = new VirtualCategory("Wings", new List<string>());
    private static VirtualCategory GLASSES_CATEGORY = new VirtualCategory("Glasses", new List<string>());
    private static VirtualCategory SHOES_CATEGORY = new VirtualCategory("Shoes", new List<string>());
    public static VirtualCategory WEAR_CATEGORY = new VirtualCategory("Wear", new List<string>());
    private static VirtualCategory NECKWEAR_CATEGORY = new VirtualCategory("NeckWear", new List<string>());
    public static VirtualCategory HEADDRESSES_CATEGORY = new VirtualCategory("Headdresses", new List<string>());
    private static VirtualCategory UPGRADES_CATEGORY = new VirtualCategory("Upgrades", new List<string>());
    private static VirtualCategory GENERAL_CATEGORY = new VirtualCategory("General", new List<string>());

    /// <summary>
    /// Coin packs by enum id; GetCurrencyPacks, GetCoinPacksIds and GetCoinsAmountForPack all read
    /// this.
    /// </summary>
    private static Dictionary<EAllItemIds, VirtualCurrencyPack> CURRENCY_PACKS = new Dictionary<EAllItemIds, VirtualCurrencyPack>();

    /// <summary>
    /// Base items that have upgrade chains; the static constructor gives each one an entry in
    /// ALL_UPGRADES.
    /// </summary>
    public enum EVirtualUpgradableItems {
        Magnet,
        Trampoline, Flying, Grasshopper
    }

    /// <summary>
    /// Holds each base item's LifetimeVG upgrades in registration order, so for the chains
    /// registered here index 0 is level 1 and index 5 is level 6.
    /// </summary>
    public static readonly Dictionary<EVirtualUpgradableItems, List<LifetimeVG>> ALL_UPGRADES = new Dictionary<EVirtualUpgradableItems, List<LifetimeVG>>();
    /// <summary>
    /// Reverse lookup from an upgrade id to its base item; it holds upgrade ids only.
    /// </summary>
    public static readonly Dictionary<EAllItemIds, EVirtualUpgradableItems> UPGRADE_BASE_ITEMS = new Dictionary<EAllItemIds, EVirtualUpgradableItems>();

    /// <summary>
    /// Describes an item offered only in a yearly date window, unless the player already owns it.
    /// </summary>
    public class SeasonItem {
        public readonly EAllItemIds itemId;
        private readonly int startingDay;
        private readonly int startingMonth;
        private readonly int daysAmount;
        private readonly int monthsAmount;

        public SeasonItem(EAllItemIds itemId, int startingDay, int startingMonth, int daysAmount, int monthsAmount) {
            this.itemId = itemId;
            this.startingDay = startingDay;
            this.startingMonth = startingMonth;
            this.daysAmount = daysAmount;
            this.monthsAmount = monthsAmount;
        }

        /// <summary>
        /// ChristmasHat (day 1, month 12, 0 days, 1 month): on 15 December the start is 1 December
        /// this year and the end 1 January, so it is available. On 5 January the month is before
        /// December, so the start moves back to last year's 1 December. The end is then 1 January
        /// this year, and the item is not available.
        /// </summary>
        public bool IsAvailable() {
            // Ownership overrides the window, so an owned item stays available all year.
            if (StoreInterface.instance.HasClothingItem(itemId))
                return true;
            DateTime now = DateTime.Now;
            // Uses local time. The day must exist in that month of the current year, or the
            // DateTime constructor throws ArgumentOutOfRangeException, as 29 February would in a
            // non-leap year.
            DateTime startPoint = new DateTime(now.Year, startingMonth, startingDay);
            // Months before the start month belong to a window that began last year. Only months
            // are compared, so days early in the start month keep this year's start and fall
            // before it.
            if (now.Month < startPoint.Month) startPoint = startPoint.AddYears(-1);
            // Months are added before days. For StPatrickHat (day 13, month 3, 6 days, 0 months)
            // the end is 19 March, so the window covers 13 to 18 March.
            DateTime endPoint = startPoint.AddMonths(monthsAmount).AddDays(daysAmount);
            // Start inclusive, end exclusive.
            return now >= startPoint && now < endPoint;
        }
    }

    private static SeasonItem christmasHatSeasonItem = new SeasonItem(EAllItemIds.ChristmasHat, 1, 12, 0, 1);
    private static SeasonItem stPatrickHatSeasonItem = new SeasonItem(EAllItemIds.StPatrickHat, 13, 3, 6, 0);
    /// <summary>
    /// Declared after the two items because static initializers run in textual order; placed above
    /// them it would hold nulls.
    /// </summary>
    public static SeasonItem[] seasonItems = new[] { christmasHatSeasonItem, stPatrickHatSeasonItem };

    // ------------ INITIAL SETUP ---------------

    static StoreAssets() {

        // Must come first, because RegisterUpgrade indexes ALL_UPGRADES by base item and would
        // throw KeyNotFoundException for a missing key.
        foreach (EVirtualUpgradableItems ei in Enum.GetValues(typeof(EVirtualUpgradableItems)))
            ALL_UPGRADES.Add(ei, new List<LifetimeVG>());

        {
            // Registering an id twice throws ApplicationException. Any exception in this
            // constructor makes every later use of StoreAssets throw TypeInitializationException.
            RegisterEquippableGood(EAllItemIds.AngelWings, 2000, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.DemonWings, 1000, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsAqua, 800, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsBee, 1100, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsBlack, 2500, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsBumbleBee, 1000, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsFierceFairy, 1100, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsMonarch, 3000, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsPolkaDots, 1000, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsRainbowFairy, 2000, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsRed, 2500, WINGS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WingsWhite, 2500, WINGS_CATEGORY);
        }
        {
            // A price of 0 makes the item cost no coins; SkinGreen, BaseballCap, ChristmasHat and
            // SunglassesGold are registered this way.
            RegisterEquippableGood(EAllItemIds.SkinGreen, 0, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.SkinBlue, 400, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.SkinOrange, 1000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.SkinRed, 1500, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.SkinGold, 15000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Skin6, 4000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Skin7, 7000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Skin8, 8000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Skin9, 10000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Skin10, 9000, SKINS_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Skin11, 2000, SKINS_CATEGORY);
        }
            
        {
            RegisterEquippableGood(EAllItemIds.BowTie, 500, NECKWEAR_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Bandanas, 4000, NECKWEAR_CATEGORY);
            RegisterEquippableGood(EAllItemIds.HeckwearBow, 500, NECKWEAR_CATEGORY);
        }
        {
			//with no market purchase
            RegisterEquippableGood(EAllItemIds.Afro, 1000, HEADDRESSES_CATEGORY);
			RegisterEquippableGood(EAllItemIds.Antennas, 800, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Tophat, 4000, HEADDRESSES_CATEGORY);
			RegisterEquippableGood(EAllItemIds.BaseballCap, 0, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.Crown, 10000, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.ArmyHat, 1500, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.BandanaHat, 200, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.BunnyEars, 400, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.CapHat, 1500, HEADDRESSES_CATEGORY);
            // Also listed in seasonItems through christmasHatSeasonItem.
            RegisterEquippableGood(EAllItemIds.ChristmasHat, 0, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.CowboyHat_2, 3500, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.EarFlaps, 200, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.MagicHat, 5000, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.RastaHat, 2000, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.WinterHat, 2500, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.ConstructionHat, 300, HEADDRESSES_CATEGORY);
			RegisterEquippableGood(EAllItemIds.StPatrickHat, 2000, HEADDRESSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.TropicalHat, 500, HEADDRESSES_CATEGORY);
        }
        {
            //with no market purchase
            RegisterEquippableGood(EAllItemIds.Sunglasses, 1000, GLASSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.HeartGlasses, 2500, GLASSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.HippieGlasses, 1000, GLASSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.NerdyGlasses, 500, GLASSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.PlasticGlasses, 1000, GLASSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.ShadeGlasses, 1500, GLASSES_CATEGORY);
            RegisterEquippableGood(EAllItemIds.SunglassesGold, 0, GLASSES_CATEGORY);
        }
		//---
		{
			RegisterEquippableGood(EAllItemIds.TShirtBlack, 500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirtBlue, 500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirtPurple, 500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirtRed, 500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirtStripesH, 2500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirtStripesV, 1500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_01, 1000, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_3, 750, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_8, 750, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_23, 2000, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_camo_digital, 1250, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_camo_green, 1250, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_camo_street, 1250, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_crocodile, 3000, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_dots, 750, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_dude, 100, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_first, 750, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_hearts, 750, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_keep_calm, 3000, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_leopard, 1500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_party, 1500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_rock, 1500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_tiger, 1500, WEAR_CATEGORY);
			RegisterEquippableGood(EAllItemIds.TShirt_gold, 10000, WEAR_CATEGORY);
		}

        // ------------UPGRADE-------------
        {
            // Each chain's cost doubles from 100 to 1600 over levels 1 to 5, and level 6 costs
            // 4000. The call order sets the list index in ALL_UPGRADES, so reordering these calls
            // reorders the levels.
            RegisterUpgrade(EAllItemIds.UpgradeMagnet1, 100, EVirtualUpgradableItems.Magnet, "upgrade_magnet");
            RegisterUpgrade(EAllItemIds.UpgradeMagnet2, 200, EVirtualUpgradableItems.Magnet, "upgrade_magnet");
            RegisterUpgrade(EAllItemIds.UpgradeMagnet3, 400, EVirtualUpgradableItems.Magnet, "upgrade_magnet");
            RegisterUpgrade(EAllItemIds.UpgradeMagnet4, 800, EVirtualUpgradableItems.Magnet, "upgrade_magnet");
            RegisterUpgrade(EAllItemIds.UpgradeMagnet5, 1600, EVirtualUpgradableItems.Magnet, "upgrade_magnet");
            RegisterUpgrade(EAllItemIds.UpgradeMagnet6, 4000, EVirtualUpgradableItems.Magnet, "upgrade_magnet");

            RegisterUpgrade(EAllItemIds.UpgradeTrampoline1, 100, EVirtualUpgradableItems.Trampoline, "upgrade_searose");
            RegisterUpgrade(EAllItemIds.UpgradeTrampoline2, 200, EVirtualUpgradableItems.Trampoline, "upgrade_searose");
            RegisterUpgrade(EAllItemIds.UpgradeTrampoline3, 400, EVirtualUpgradableItems.Trampoline, "upgrade_searose");
            RegisterUpgrade(EAllItemIds.UpgradeTrampoline4, 800, EVirtualUpgradableItems.Trampoline, "upgrade_searose");
            RegisterUpgrade(EAllItemIds.UpgradeTrampoline5, 1600, EVirtualUpgradableItems.Trampoline, "upgrade_searose");
            RegisterUpgrade(EAllItemIds.UpgradeTrampoline6, 4000, EVirtualUpgradableItems.Trampoline, "upgrade_searose");

            RegisterUpgrade(EAllItemIds.UpgradeFlying1, 100, EVirtualUpgradableItems.Flying, "upgrade-duck_dragonfly");
            RegisterUpgrade(EAllItemIds.UpgradeFlying2, 200, EVirtualUpgradableItems.Flying, "upgrade-duck_dragonfly");
            RegisterUpgrade(EAllItemIds.UpgradeFlying3, 400, EVirtualUpgradableItems.Flying, "upgrade-duck_dragonfly");
            RegisterUpgrade(EAllItemIds.UpgradeFlying4, 800, EVirtualUpgradableItems.Flying, "upgrade-duck_dragonfly");
            RegisterUpgrade(EAllItemIds.UpgradeFlying5, 1600, EVirtualUpgradableItems.Flying, "upgrade-duck_dragonfly");
            RegisterUpgrade(EAllItemIds.UpgradeFlying6, 4000, EVirtualUpgradableItems.Flying, "upgrade-duck_dragonfly");

            RegisterUpgrade(EAllItemIds.UpgradeGrasshopper1, 100, EVirtualUpgradableItems.Grasshopper, "upgrade_grasshopper");
            RegisterUpgrade(EAllItemIds.UpgradeGrasshopper2, 200, EVirtualUpgradableItems.Grasshopper, "upgrade_grasshopper");
            RegisterUpgrade(EAllItemIds.UpgradeGrasshopper3, 400, EVirtualUpgradableItems.Grasshopper, "upgrade_grasshopper");
            RegisterUpgrade(EAllItemIds.UpgradeGrasshopper4, 800, EVirtualUpgradableItems.Grasshopper, "upgrade_grasshopper");
            RegisterUpgrade(EAllItemIds.UpgradeGrasshopper5, 1600, EVirtualUpgradableItems.Grasshopper, "upgrade_grasshopper");
            RegisterUpgrade(EAllItemIds.UpgradeGrasshopper6, 4000, EVirtualUpgradableItems.Grasshopper, "upgrade_grasshopper");

        }

        // Example: coins10ksd becomes product id "coins10ksd", granting 10000 coins for a market
        // price of 4.99, with sprite "coin_25k". The order of these calls is the order of the pack
        // ids in GENERAL_CATEGORY.
        RegisterCoinPack(EAllItemIds.coins1k, "1,000 Coins", 1000, 0.99, "coin_2k5");
        RegisterCoinPack(EAllItemIds.coins10ksd, "10,000 Coins", 10000, 4.99, "coin_25k");
        RegisterCoinPack(EAllItemIds.coins30ksd, "30,000 Coins", 30000, 9.99, "coin_75k");
        RegisterCoinPack(EAllItemIds.coins100ksd, "100,000 Coins", 100000, 19.99, "coin_250k");
        RegisterCoinPack(EAllItemIds.coins250k, "250,000 Coins", 250000, 49.99, "coin_more");

        // The hats come from field initializers, so they are added to the goods, the category and
        // the details table by hand here rather than through a helper.
        ALL_GOODS.AddRange(new VirtualGood[] { HAT, HAT_X5, });
        GENERAL_CATEGORY.GoodItemIds.AddRange(new string[] { HAT_ID, HAT_X5_ID});

        // The multiplier joins the General category but not ALL_GOODS; it is handed out through
        // GetNonConsumableItems instead.
        GENERAL_CATEGORY.GoodItemIds.Add(COIN_MULTIPLIER_NONCONS_PRODUCT_ID);


        RegisterItemDetails(EAllItemIds.coin_multiplier, "coin_doubler", COIN_MULTIPLIER_NONCONS);
        RegisterItemDetails(EAllItemIds.SombreroHat, "Sombrero_1", HAT);
        RegisterItemDetails(EAllItemIds.SombreroHatX5, "Sombrero_5", HAT_X5);
    }

    /// <summary>
    /// Every helper ends here, so each enum id can carry only one details entry.
    /// </summary>
    private static void RegisterItemDetails(EAllItemIds id, string spriteId, PurchasableVirtualItem pvi) {
        if (ITEM_DETAILS.ContainsKey(id)) {
            throw new System.ApplicationException("Registering same item second time: " + id);
        }
        ITEM_DETAILS.Add(id, new ItemDetails() { spriteId = spriteId, pvi = pvi });
    }

    /// <summary>
    /// Uses the enum name as name, description and item id, prices the good in coins and records an
    /// empty sprite id. A null category leaves the good out of every category.
    /// </summary>
    private static void RegisterEquippableGood(EAllItemIds id, int priceInCoins, VirtualCategory category) {
        string name = id.ToString();
        VirtualGood goodPvi = new EquippableVG(EquippableVG.EquippingModel.CATEGORY, name, name, name,
            new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, priceInCoins));
        ALL_GOODS.Add(goodPvi);
        if (category != null) category.GoodItemIds.Add(name);

        RegisterItemDetails(id, string.Empty, goodPvi);
    }

    /// <summary>
    /// Creates a LifetimeVG priced in coins. It is recorded in ALL_GOODS, in its base item's chain,
    /// in the upgrade-to-base map, in the Upgrades category and in the details table with the given
    /// sprite.
    /// </summary>
    private static void RegisterUpgrade(EAllItemIds id, int priceInCoins, EVirtualUpgradableItems baseItem, string spriteId)
    {
        string name = id.ToString();
        LifetimeVG goodPvi = new LifetimeVG(name, name, name, new PurchaseWithVirtualItem(COIN_CURRENCY_ITEM_ID, priceInCoins));
        ALL_GOODS.Add(goodPvi);

        ALL_UPGRADES[baseItem].Add(goodPvi);
        // The indexer would overwrite a repeated id, but RegisterItemDetails below throws on one.
        UPGRADE_BASE_ITEMS[id] = baseItem;

        UPGRADES_CATEGORY.GoodItemIds.Add(name);

        RegisterItemDetails(id, spriteId, goodPvi);
    }
    /// <summary>
    /// Creates a real-money pack whose item id and market product id are both the enum name, with
    /// the description also used as the display name. Packs go to GENERAL_CATEGORY and
    /// CURRENCY_PACKS but not to ALL_GOODS.
    /// </summary>
    private static void RegisterCoinPack(EAllItemIds id, string description, int coinsAmount, double price, string spriteId)
    {
        string productId = id.ToString();
        VirtualCurrencyPack vcp = new VirtualCurrencyPack(description,
            description, productId, coinsAmount, COIN_CURRENCY_ITEM_ID, new PurchaseWithMarket(productId, price));

        GENERAL_CATEGORY.GoodItemIds.Add(productId);

        // Add throws ArgumentException on a repeated id, before RegisterItemDetails is reached.
        CURRENCY_PACKS.Add(id, vcp);

        RegisterItemDetails(id, spriteId, vcp);
    }

    // ~~~~~~~~~~~~~~~~~ PUBLIC METHODS ~~~~~~~~~~~~~~~~~~~~

    public static int GetCoinsAmountForPack(EAllItemIds id) {
        // Throws KeyNotFoundException for any id that is not a coin pack.
        return CURRENCY_PACKS[id].CurrencyAmount;
    }

    public static string GetItemSpriteId(EAllItemIds id) {
        // Returns an empty string for equippable goods, which are registered without a sprite id.
        return ITEM_DETAILS[id].spriteId;
    }

    public static ItemDetails GetItemDetails(EAllItemIds id) {
        return ITEM_DETAILS[id];
    }

    public static IEnumerable<EAllItemIds> GetCoinPacksIds() {
        // Returns the dictionary's live key collection, not a copy.
        return CURRENCY_PACKS.Keys;
    }

    public static EVirtualUpgradableItems GetUpgradeBaseItem(EAllItemIds id) {
        // Throws KeyNotFoundException for ids that are not upgrades.
        return UPGRADE_BASE_ITEMS[id];
    }

    // ~~~~~~~~~~~~~~~~~ IStoreAssets Impl ~~~~~~~~~~~~~~~~~~~~

    public int GetVersion() {
        return SOOMLA_VERSION;
    }

    /** Currencies **/
    public VirtualCurrency[] GetCurrencies() {
        // Returns a new one-element array on each call, always holding the same currency object.
        return new VirtualCurrency[]{COIN_CURRENCY};
    }

    /** Goods **/
    public VirtualGood[] GetGoods() {
        // Copies the list, so each caller gets a fresh array in registration order.
        return ALL_GOODS.ToArray();
    }

    /** Currency Packs **/
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        // Copies the pack values into a new array sized to the dictionary's count.
        VirtualCurrencyPack[] values = new VirtualCurrencyPack[CURRENCY_PACKS.Values.Count];
        CURRENCY_PACKS.Values.CopyTo(values, 0);
        return values;
    }

    /** Categories **/
    private static VirtualCategory[] CATEGORIES = new VirtualCategory[] {
        GENERAL_CATEGORY, EYES_CATEGORY, SKINS_CATEGORY, WINGS_CATEGORY,
        GLASSES_CATEGORY, SHOES_CATEGORY, WEAR_CATEGORY, NECKWEAR_CATEGORY,
        HEADDRESSES_CATEGORY, UPGRADES_CATEGORY
    };

    /// <summary>
    /// Every category except General and Upgrades: the ones filled with equippable goods, plus the
    /// empty Eyes and Shoes.
    /// </summary>
    private static VirtualCategory[] CLOTHING_CATEGORIES = new VirtualCategory[] {
        EYES_CATEGORY, SKINS_CATEGORY, WINGS_CATEGORY,
        GLASSES_CATEGORY, SHOES_CATEGORY, WEAR_CATEGORY, NECKWEAR_CATEGORY,
        HEADDRESSES_CATEGORY
    };

    public VirtualCategory[] GetCategories() {
        // Returns the shared static array itself, so changes made through it affect every caller.
        return CATEGORIES;
    }

    public static VirtualCategory[] GetClothingCategoties() {
        return CLOTHING_CATEGORIES;
    }

    /** Lifetimes **/
    private NonConsumableItem[] NON_CONSUMABLE_ITEMS = new[] { COIN_MULTIPLIER_NONCONS };
    /// <summary>
    /// Each StoreAssets instance has its own array, but every one holds the same static multiplier
    /// item.
    /// </summary>
    public NonConsumableItem[] GetNonConsumableItems() {
        return NON_CONSUMABLE_ITEMS;
    }
}
