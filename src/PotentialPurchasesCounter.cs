/*
 * Counts how many store items the player's coins could buy and writes those counts onto badge
 * icons for each accessory subsection, each section and the whole store. The count is rebuilt on
 * Start, on OnReset, and at the end of the frame after every coin balance change, through the
 * event subscribed in Awake and removed in OnDestroy. Clothing counts are greedy: items are walked
 * in order and each affordable price is taken from a running copy of the balance, so the result is
 * how many could be bought one after another. The items section instead tests each item against
 * the full balance.
 */
using UnityEngine;
using System.Collections;


public class PotentialPurchasesCounter : MonoBehaviour
{
    private enum EClothingSubsection
    {
        Frogs,
        Headdresses,
        Glasses,
        Neckwear,
        Wear,
        Wings
    }
    private enum EAccessoriesSubsectionsArrayIndexes //must correspond to the actual position of elements in inspectors array - ClothingStore.accessoriesArray; left to the right
    {
        Headdresses,
        Glasses,
        Neckwear,
        Wear,
        Wings
    }



    /// <summary>
    /// Every icon in this array receives the same whole-store total.
    /// </summary>
    public PotentialPurchasesIcon[] wholeStorePurchasesIcons;
	
	[SerializeField] private PotentialPurchasesIcon bodySectionPurchasesIcon;
	[SerializeField] private PotentialPurchasesIcon accessoriesSectionPurchasesIcon;
	[SerializeField] private PotentialPurchasesIcon itemsSectionPurchasesIcon;

	[SerializeField] private PotentialPurchasesIcon headdressesSubsectionPurchasesIcon;
	[SerializeField] private PotentialPurchasesIcon glassesSubsectionPurchasesIcon;
	[SerializeField] private PotentialPurchasesIcon neckwearSubsectionPurchasesIcon;
	[SerializeField] private PotentialPurchasesIcon wearSubsectionPurchasesIcon;
	[SerializeField] private PotentialPurchasesIcon wingsSubsectionPurchasesIcon;

    private StoreInterface storeInterface;


    private void Awake()
    {
        storeInterface = StoreInterface.instance;
        storeInterface.OnCoinBalanceChanged += OnCoinsBalanceChanged;
    }
	
	private void Start()
    {
        // Runs before the first count, so that count already sees whatever availability state this
        // call sets on the first gear selector.
        MonoSingleton<GameMenu>.Instance.clothingStore.accessoriesSubsectionSwitch.gearSelectors[0].SetSeasonAvailableStates();

        GetPurchasesNumberInWholeStore();
    }

    private void OnReset()
    {
        GetPurchasesNumberInWholeStore();
    }

    private void OnDestroy()
    {
        storeInterface.OnCoinBalanceChanged -= OnCoinsBalanceChanged;
    }

    private void OnCoinsBalanceChanged(int balance, int added)
    {
        // Each balance change starts its own coroutine, so several changes in one frame each
        // trigger a full recount at frame end rather than inside the event handler.
        StartCoroutine(UpdateCoroutine());
    }

    private IEnumerator UpdateCoroutine()
    {
        yield return new WaitForEndOfFrame();
        GetPurchasesNumberInWholeStore();
    }



    /// <summary>
    /// Each section method refreshes its own section icon, and each accessory subsection refreshes
    /// its subsection icon, as a side effect. Calling this once therefore updates every badge.
    /// Callers in this class ignore the returned total.
    /// </summary>
    public int GetPurchasesNumberInWholeStore()
    {
        int purchasesNumber = 0;

        purchasesNumber += GetPurchasesNumberInBodySection();
        purchasesNumber += GetPurchasesNumberInAccessoriesSection();
        purchasesNumber += GetPurchasesNumberInItemsSection();

        foreach (PotentialPurchasesIcon ppi in wholeStorePurchasesIcons)
        {
            ppi.RefreshStatus(purchasesNumber);
        }

        return purchasesNumber;
    }
	
	private int GetPurchasesNumberInBodySection()
    {
        int purchasesNumber = 0;

        purchasesNumber += GetPurchasesNumberInClothingSubsection(EClothingSubsection.Frogs);

        bodySectionPurchasesIcon.RefreshStatus(purchasesNumber);

        return purchasesNumber;
    }
	
	private int GetPurchasesNumberInAccessoriesSection()
    {
        int purchasesNumber = 0;

        purchasesNumber += GetPurchasesNumberInClothingSubsection(EClothingSubsection.Headdresses);
        purchasesNumber += GetPurchasesNumberInClothingSubsection(EClothingSubsection.Glasses);
        purchasesNumber += GetPurchasesNumberInClothingSubsection(EClothingSubsection.Neckwear);
        purchasesNumber += GetPurchasesNumberInClothingSubsection(EClothingSubsection.Wear);
        purchasesNumber += GetPurchasesNumberInClothingSubsection(EClothingSubsection.Wings);

        accessoriesSectionPurchasesIcon.RefreshStatus(purchasesNumber);

        return purchasesNumber;
    }

    private int GetPurchasesNumberInItemsSection()
    {
        int purchasesNumber = 0;

        // Each check compares one price with the whole balance. With 100 coins and two items
        // costing 80 each, the count is 2 even though only one could be bought.
        if (CanBuySombreroHat(StoreAssets.EAllItemIds.SombreroHat)) purchasesNumber++;
        if (CanBuySombreroHat(StoreAssets.EAllItemIds.SombreroHatX5)) purchasesNumber++;
        if (CanBuyUpgrade(StoreAssets.EVirtualUpgradableItems.Magnet)) purchasesNumber++;
        if (CanBuyUpgrade(StoreAssets.EVirtualUpgradableItems.Flying)) purchasesNumber++;
        if (CanBuyUpgrade(StoreAssets.EVirtualUpgradableItems.Trampoline)) purchasesNumber++;
        if (CanBuyUpgrade(StoreAssets.EVirtualUpgradableItems.Grasshopper)) purchasesNumber++;

        itemsSectionPurchasesIcon.RefreshStatus(purchasesNumber);

        return purchasesNumber;
    }
    
    private bool CanBuySombreroHat(StoreAssets.EAllItemIds hatItem)
    {
        return storeInterface.GetCoinsCount() >= StoreInterface.instance.GetPrice(hatItem.ToString()) ? true : false;
    }

    private bool CanBuyUpgrade(StoreAssets.EVirtualUpgradableItems baseItem)
    {
        StoreAssets.EAllItemIds upgradeItem = StoreInterface.instance.GetNextUpgrade(baseItem);
        // NONE from GetNextUpgrade is treated as having no further upgrade level to buy.
        if (upgradeItem == StoreAssets.EAllItemIds.NONE) return false;
        // A price equal to the coin count counts as affordable.
        if (StoreInterface.instance.GetPrice(upgradeItem.ToString()) > storeInterface.GetCoinsCount()) return false;

        return true;
    }

    private int GetPurchasesNumberInClothingSubsection(EClothingSubsection location)
    {
        ClothingStore clothingStore   = MonoSingleton<GameMenu>.Instance.clothingStore;
        GearSelector  gearSelector    = null;
        int           purchasesNumber = 0;

        switch (location)
        {
            case EClothingSubsection.Frogs:
                int cachedCoinsCount = storeInterface.GetCoinsCount();
                // With 300 coins and unowned skins priced 200, 150 and 100 in enum order: 200 fits
                // and leaves 100, 150 does not, and 100 does, so the count is 2.
                Frog.ESkin[] allSkins = (Frog.ESkin[]) System.Enum.GetValues(typeof(Frog.ESkin));
                foreach (var skin in allSkins)
                {
                    if (!storeInterface.HasSkin(skin))
                    {
                        int skinPrice = storeInterface.GetSkinPrice(skin);
                        if (cachedCoinsCount >= skinPrice)
                        {
                            purchasesNumber++;
                            cachedCoinsCount -= skinPrice;
                        }
                    }
                }
                break;

            case EClothingSubsection.Headdresses:
                // The enum value is cast to an index into gearSelectors, so the array order must
                // match EAccessoriesSubsectionsArrayIndexes.
                gearSelector = clothingStore.accessoriesSubsectionSwitch.gearSelectors[(int)EAccessoriesSubsectionsArrayIndexes.Headdresses];
                purchasesNumber = CalculatePurchasesNumber(gearSelector);
                headdressesSubsectionPurchasesIcon.RefreshStatus(purchasesNumber);
                break;

            case EClothingSubsection.Glasses:
                gearSelector = clothingStore.accessoriesSubsectionSwitch.gearSelectors[(int)EAccessoriesSubsectionsArrayIndexes.Glasses];
                purchasesNumber = CalculatePurchasesNumber(gearSelector);
                glassesSubsectionPurchasesIcon.RefreshStatus(purchasesNumber);
                break;

            case EClothingSubsection.Neckwear:
                gearSelector = clothingStore.accessoriesSubsectionSwitch.gearSelectors[(int)EAccessoriesSubsectionsArrayIndexes.Neckwear];
                purchasesNumber = CalculatePurchasesNumber(gearSelector);
                neckwearSubsectionPurchasesIcon.RefreshStatus(purchasesNumber);
                break;

            case EClothingSubsection.Wear:
                gearSelector = clothingStore.accessoriesSubsectionSwitch.gearSelectors[(int)EAccessoriesSubsectionsArrayIndexes.Wear];
                purchasesNumber = CalculatePurchasesNumber(gearSelector);
                wearSubsectionPurchasesIcon.RefreshStatus(purchasesNumber);
                break;

            case EClothingSubsection.Wings:
                gearSelector = clothingStore.accessoriesSubsectionSwitch.gearSelectors[(int)EAccessoriesSubsectionsArrayIndexes.Wings];
                purchasesNumber = CalculatePurchasesNumber(gearSelector);
                wingsSubsectionPurchasesIcon.RefreshStatus(purchasesNumber);
                break;
        }

        return purchasesNumber;
    }

    /// <summary>
    /// Returns 0 for a null selector. Items already owned or marked not available are skipped.
    /// Otherwise it uses the same greedy running-balance rule as the frog skins, so items earlier
    /// in gearData win when coins run short.
    /// </summary>
    private int CalculatePurchasesNumber(GearSelector gearSelector)
    {
        int cachedCoinsCount = storeInterface.GetCoinsCount();
        int purchasesNumber = 0;

        if (gearSelector != null)
        {
            for (int i = 0; i < gearSelector.gearData.Length; i++)
            {
                if (!storeInterface.HasClothingItem(gearSelector.gearData[i].clothingItemId) && gearSelector.gearData[i].isAvailable)
                {
                    int gearPrice = storeInterface.GetPrice(gearSelector.gearData[i].clothingItemId.ToString());
                    if (cachedCoinsCount >= gearPrice)
                    {
                        purchasesNumber++;
                        cachedCoinsCount -= gearPrice;
                    }
                }
            }
        }

        return purchasesNumber;
    }
}
