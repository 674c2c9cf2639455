using UnityEngine;

public class SDUpgradableSubsection : MonoBehaviour
{
	private const string LOCALIZATION_KEY_TITLE = "STORE_{0}";
	private const string LOCALIZATION_KEY_DESCRIPTION = "STORE_{0}_DESCRIPTION";
	
	//virtual upgredale buyng, icon and other data,
	public StoreAssets.EVirtualUpgradableItems baseItemId;
	//next upgrade
	private StoreAssets.EAllItemIds m_nextUpgradeItemId;
	
	public GameObject buyButton;
	public GameObject purchasedItemIcon;
	
	//micropayment
	private int m_price;
	//should mark as purchased
	private bool m_purchased;
	
	//texts of item
	public UILabel titleLabel;
	public UILabel titleLabel_shadow;
	public UILabel descriptionLabel;
	public UILabel priceLabel;
	public UILabel priceLabel_shadow;
	
	public GameObject[] upgradeIndicatorForegrounds;

	private bool initializationIsComplete;

	private LanguageCode m_Language;
	
	private bool m_Started;

	private void Start()
	{
		// NULL means every upgrade level of the base item is already bought.
		this.m_nextUpgradeItemId = StoreInterface.instance.GetNextUpgrade(this.baseItemId);

		//when what to do after purchasing
		StoreInterface.instance.OnProductUpgradePurchased += this.OnProductUpgradePurchased;

		this.RefreshData();

		this.initializationIsComplete = true;
		this.m_Started = true;
	}

	private void OnEnable()
	{
		// OnEnable can run before Start; until RefreshData has run the state flags are not valid,
		// so nothing is toggled yet.
		if (!this.initializationIsComplete)
		{
			return;
		}

		//if it is purchased - deactivate buyButton, activate purchasedIcon
		if (this.m_purchased)
		{
			// Only the buy button is hidden here; the purchased icon is shown by RefreshData.
			if (this.buyButton.active)
			{
				this.buyButton.SetActiveRecursively(false);
			}
		}
		else
		//else turn off purchasedIcon, turn on buyButton
		{
			if (this.purchasedItemIcon.active)
			{
				this.purchasedItemIcon.SetActiveRecursively(false);
			}
			this.RefreshUpgradeIndicator();
		}


		if (this.m_Started)
		{
			this.Localize();
		}
	}

	private void OnDestroy()
	{
		// Must match the subscription in Start, or the store keeps calling this destroyed object.
		StoreInterface.instance.OnProductUpgradePurchased
			-= this.OnProductUpgradePurchased;
	}

	private void OnBuyButtonClick()
	{
		//If enough money, purch it showed
		if (StoreInterface.instance.GetCoinsCount() >= this.m_price)
		{
			// The coin check is done before confirming; the purchase itself runs only if the
			// player confirms.
			MonoSingleton<GameMenu>.Instance.storeConfirmationDialog.Open(delegate
			{
				StoreInterface.instance.PurchaseNextUpgrade(this.baseItemId);
			});
			return;
		}

		MonoSingleton<GameMenu>.Instance.purchaseCoinsDialog.Open();
	}

	private void OnProductUpgradePurchased()
	{
		//write data after the buying, just update upgrada lvl
		this.m_nextUpgradeItemId = StoreInterface.instance.GetNextUpgrade(this.baseItemId);
		this.RefreshData();
	}

	//the best idea, just update data
	private void RefreshData()
	{
		string titleKey = null;
		string descriptionKey = null;
		//no more upgrade available
		if (this.m_nextUpgradeItemId == StoreAssets.EAllItemIds.NONE)
		{
			titleKey = string.Format(SDUpgradableSubsection.LOCALIZATION_KEY_TITLE, this.baseItemId.ToString());
			descriptionKey = string.Format(SDUpgradableSubsection.LOCALIZATION_KEY_DESCRIPTION, this.baseItemId.ToString());
			if (this.buyButton.active)
			{
				this.buyButton.SetActiveRecursively(false);
			}
			if (!this.purchasedItemIcon.active)
			{
				this.purchasedItemIcon.SetActiveRecursively(true);
			}
			this.m_purchased = true;
		}
		else
		//available, offer player
		{
			// Keys and the price come from the next upgrade's id, e.g. "STORE_{id}_DESCRIPTION".
			string nextUpgradeId = this.m_nextUpgradeItemId.ToString();
			titleKey = string.Format(SDUpgradableSubsection.LOCALIZATION_KEY_TITLE, nextUpgradeId);
			descriptionKey = string.Format(SDUpgradableSubsection.LOCALIZATION_KEY_DESCRIPTION, nextUpgradeId);
			//soomla price
			this.m_price = StoreInterface.instance.GetPrice(nextUpgradeId);
			this.priceLabel.text = this.m_price.ToString();
			this.priceLabel_shadow.text = this.priceLabel.text;
			if (!this.buyButton.active)
			{
				this.buyButton.SetActiveRecursively(true);
			}
			if (this.purchasedItemIcon.active)
			{
				this.purchasedItemIcon.SetActiveRecursively(false);
			}
		}

		//write data to widgets
		this.titleLabel.text = Language.Get(titleKey);
		this.titleLabel_shadow.text = this.titleLabel.text;
		this.descriptionLabel.text = Language.Get(descriptionKey);
		this.RefreshUpgradeIndicator();
	}
	
	//write widget data about upgrades
	private void RefreshUpgradeIndicator()
	{
		// The first currentUpgradeLevel indicators are lit; with level 2 and 5 indicators, 0 and 1
		// are on and 2 to 4 are off.
		int currentUpgradeLevel = StoreInterface.instance.GetCurrentUpgradeLevel(this.baseItemId);
		//loop for all upgrades
		for (int i = 0; i < this.upgradeIndicatorForegrounds.Length; i++)
		{
			
			if (i < currentUpgradeLevel)
			{
				if (!this.upgradeIndicatorForegrounds[i].active)
				{
					this.upgradeIndicatorForegrounds[i].SetActiveRecursively(true);
				}
			}
			else
			{
				//no items in upgrade item = turn it off
				if (this.upgradeIndicatorForegrounds[i].active)
				{
					this.upgradeIndicatorForegrounds[i].SetActiveRecursively(false);
				}
			}
		}
	}
	
	private void ChangedLanguage(LanguageCode code)
	{
		if (this.m_Language != code)
		{
			this.Localize();
		}
	}
	
	private void OnLocalize()
	{
		// Refreshes only when the language differs from the one last localized, avoiding repeated
		// rebuilds.
		if (this.m_Language != Language.CurrentLanguage())
		{
			this.Localize();
		}
	}
	
	private void Localize()
	{
		//update data
		this.RefreshData();
		//and change language
		this.m_Language = Language.CurrentLanguage();
	}
}
