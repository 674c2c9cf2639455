/*
 * Runs one clothing category of the store's accessory page: previewing, buying, equipping and
 * removing gear on the two menu frogs held by FrogSelector. targetGearIndex walks through
 * gearData, with -1 as a no-gear slot. The previewed item is attached to a bone of the frog in
 * view. The equipped item is also kept on the other frog, so it still wears it after the frogs
 * swap. currentGearIndex and currentGearIndexOnOtherFrog record what each frog wears, and every
 * transform helper chooses a frog by frogSelector.activatedAdditionalFrog. Each change ends by
 * refreshing the buy, apply and revert buttons.
 */
using System;
using UnityEngine;

public class GearSelector : MonoBehaviour {
	
	private const string FREE_PRICE_LOCALIZATION_KEY = "STORE_FREE_PRICE";
	private const string LOCKED_ITEM_LOCALIZATION_KEY = "STORE_LOCKED_ITEM";
	private const int GOLD_PRICE_TRICK = 10000000;
	
	[Serializable]
	public class GearData
	{
		public StoreAssets.EAllItemIds clothingItemId;
		public GameObject prefab;
		[HideInInspector]
		public Transform mainFrogGearTransform;
		[HideInInspector]
		public Transform additionalFrogGearTransform;
		public Transform mainFrogBonesTransform;
		public Transform additionalFrogBonesTransform;
		public Vector3 gearLocalPosition;
		public Vector3 gearLocalEulerAngle;
		public Vector3 gearLocalScale;
		[HideInInspector]
		public bool isAvailable = true;
	};
	
	[HideInInspector]
	public int clothingCategoryIndex;
	
	[SerializeField]
	private GameObject buyButton;
	[SerializeField]
	private GameObject applyButton;
	[SerializeField]
	private GameObject revertButton;
	[SerializeField]
	private UILabel buyButtonLabel;
	[SerializeField]
	private UILabel buyButtonLabel_shadow;
	[SerializeField]
	private UILabel revertButtonLabel;
	private Color revertButtonLabelInitialColor;
	[SerializeField]
	private FrogSelector frogSelector;
	[SerializeField]
	private Transform storeModelsMainBunchTransform;
	[SerializeField]
	private Transform storeModelsAdditionalBunchTransform;
	
	public GearData[] gearData;
	
	/// <summary>
	/// The previewed entry, or -1 for the no-gear slot.
	/// </summary>
	private int targetGearIndex;
	/// <summary>
	/// The entry last shown on the frog in view. It is set by ShowTargetGear and kept when gear is
	/// hidden, so HideCurrentGear can still find it.
	/// </summary>
	private int currentGearIndex;
	/// <summary>
	/// The entry attached to the frog not in view, or -1 when there is none.
	/// </summary>
	private int currentGearIndexOnOtherFrog;

	/// <summary>
	/// Fetched again on every read and checked against the array bounds. An index outside them
	/// throws ApplicationException.
	/// </summary>
	private Soomla.VirtualCategory clothingCategory
	{
		get
		{
			Soomla.VirtualCategory[] clothingCategories = StoreAssets.GetClothingCategoties();
			if (clothingCategoryIndex < 0 || clothingCategoryIndex > clothingCategories.Length - 1) {
				throw new ApplicationException(string.Format("StoreAssets.GetClothingCategoties() returned VirtualCategory[{0}], but requested element {1}", clothingCategories.Length, clothingCategoryIndex));
			} else {
				return clothingCategories[clothingCategoryIndex];
			}
		}
	}
	
	// Use this for initialization
	void Awake()
	{
		// Cached so the revert label can get its colour back after being greyed.
		revertButtonLabelInitialColor = revertButtonLabel.color;
	}
	
	private int GetGearDataIndexById(StoreAssets.EAllItemIds id)
	{
		for (int i = 0; i < gearData.Length; i++) {
			GearData data = gearData[i];
			if (data.clothingItemId == id) {
				return i;
			}
		}
		// Returns -1 when no entry has this id; callers treat that as the no-gear slot.
		return -1;
	}
	
	public void PrepareBeforeStartup()
	{
		// At startup the equipped item is shown on both frogs, or nothing when it has no entry.
		targetGearIndex = GetGearDataIndexById(GetCurrentlyEquippedItem());
		currentGearIndexOnOtherFrog = targetGearIndex;
		if (targetGearIndex != -1) {
			ShowTargetGear();
			AddTargetGearOnOtherFrog();
		}
	}
	
	private StoreAssets.EAllItemIds GetCurrentlyEquippedItem()
	{
		return StoreInterface.instance.GetCurrentlyEquippedItem(clothingCategory);
	}
	
	private bool IsItemLocked(StoreAssets.EAllItemIds item)
	{
		// These three items can only be bought once the coin doubler is owned.
		bool iCanBuyItLater = item == StoreAssets.EAllItemIds.SunglassesGold 
								|| item == StoreAssets.EAllItemIds.Crown 
								|| item == StoreAssets.EAllItemIds.TShirt_gold;
		if (iCanBuyItLater && !StoreInterface.instance.HasCoinDoubler()) {
			return true;
		}
		return false;
	}
	
	public void OnBackwardButtonClick()
	{
		// From the no-gear slot the search starts at the last entry. For example, with 5 entries,
		// -1 becomes 5 and then 4.
		if (targetGearIndex == -1) {
			targetGearIndex = gearData.Length;
		}
		targetGearIndex--;
		// Skips every unavailable item.
		while (targetGearIndex >= 0 && !gearData[targetGearIndex].isAvailable)
		{
			targetGearIndex--;
		}
		// Running below entry 0 lands on the no-gear slot. This happens when stepping back from
		// entry 0, or when every earlier entry is unavailable.
		if (targetGearIndex < 0) {
			targetGearIndex = -1;
			ChangeGearName(true);
			ChangeGearDescription(true);
			HideCurrentGear();
		}
		else {
			ChangeGearName(false);
			ChangeGearDescription(false);
			SwitchGear();
		}
		ChangeOperationsButtonsIfNeeded();
	}
	
	public void OnForwardButtonClick()
	{
		// From the no-gear slot this starts at entry 0. For example, with 5 entries, stepping from
		// 4 gives 5, which becomes -1.
		targetGearIndex++;
		// Also skips every unavailable item, and stepping past the end gives the "none" slot.
		while (targetGearIndex < gearData.Length && !gearData[targetGearIndex].isAvailable)
		{
			targetGearIndex++;
		}
		if (targetGearIndex > gearData.Length - 1) {
			targetGearIndex = -1;
			ChangeGearName(true);
			ChangeGearDescription(true);
			HideCurrentGear();
		}
		else {
			ChangeGearName(false);
			ChangeGearDescription(false);
			SwitchGear();
		}
		ChangeOperationsButtonsIfNeeded();
	}
	
	public void OnBuyButtonClick() {
		// The item comes from currentGearIndex, which ShowTargetGear set to the previewed entry.
		StoreAssets.EAllItemIds item = gearData[currentGearIndex].clothingItemId;
		
		if (IsItemLocked(item)) {
			GameMenu.Instance.purchaseCoinsDoublerDialog.Open(ChangeOperationsButtonsIfNeeded);
			return;
		}
		
		int price = StoreInterface.instance.GetPrice(item.ToString());
		// Buying also equips. The old item is detached from the other frog before the new one is
		// attached, and AddTargetGearOnOtherFrog reads targetGearIndex when the action runs.
		Action action = () => {
			StoreInterface.instance.BuyClothingItem(item);
			RemoveCurrentGearFromOtherFrog();
			StoreInterface.instance.EquipClothingItem(clothingCategory, item);
			AddTargetGearOnOtherFrog();
			ChangeOperationsButtonsIfNeeded();
		};
		
		// Free items are bought and equipped straight away, with no confirmation.
		if (price == 0)
		{
			action();
		}
		else if (StoreInterface.instance.GetCoinsCount() >= price)
		{
			GameMenu.Instance.storeConfirmationDialog.Open(action);
		}
		else
		{
			GameMenu.Instance.purchaseCoinsDialog.Open();
		}
	}
	
	public void OnApplyButtonClick()
	{
		// The other frog drops its old item first. In the no-gear slot, applying means unequipping
		// the category.
		RemoveCurrentGearFromOtherFrog();
		if (targetGearIndex == -1) {
			StoreInterface.instance.UnequipClothingItem(clothingCategory);
		}
		else {
			StoreInterface.instance.EquipClothingItem(clothingCategory, gearData[currentGearIndex].clothingItemId);
			AddTargetGearOnOtherFrog();
		}
		ChangeOperationsButtonsIfNeeded();
	}
	
	public void OnRevertButtonClick()
	{
		// Revert unequips the category and returns both the preview and the other frog to no gear.
		StoreInterface.instance.UnequipClothingItem(clothingCategory);
		targetGearIndex = -1;
		ChangeGearName(true);
		ChangeGearDescription(true);
		HideCurrentGear();
		RemoveCurrentGearFromOtherFrog();
		ChangeOperationsButtonsIfNeeded();
	}
	
	private void ChangeGearName(bool withoutGear)
	{
	}
	
	private void ChangeGearDescription(bool withoutGear)
	{
		// Keys follow the id's enum name; for example, Crown gives STORE_Crown_DESCRIPTION. The
		// no-gear slot uses STORE_NO_ plus the category name.
		string descriptionLocalizationKey = withoutGear ? GetNoItemLocalizationKey() : GetItemDescriptionLocalizationKey(gearData[targetGearIndex].clothingItemId);
		string description = Language.Get(descriptionLocalizationKey);
		MonoSingleton<StoreInfoSign>.Instance.SetValue(description);
	}
	
	private string GetNoItemLocalizationKey()
	{
		return "STORE_NO_" + clothingCategory.Name;
	}
	
	private string GetItemDescriptionLocalizationKey(StoreAssets.EAllItemIds id)
	{
		return string.Format("STORE_{0}_DESCRIPTION", id.ToString());
	}
	
	private void ChangeOperationsButtonsIfNeeded()
	{
		// In the no-gear slot only revert is shown. It is greyed and unclickable when nothing is
		// equipped; otherwise its collider is left as it was.
		if (targetGearIndex == -1)
		{
			if (buyButton.active)
			{
				buyButton.SetActiveRecursively(false);
			}
			if (applyButton.active)
			{
				applyButton.SetActiveRecursively(false);
			}
			if (GetCurrentlyEquippedItem() == StoreAssets.EAllItemIds.NONE && revertButton.collider.enabled)
			{
				revertButton.collider.enabled = false;
				revertButtonLabel.color = Color.gray;
			}
			if (!revertButton.active)
			{
				revertButton.SetActiveRecursively(true);
			}
			GameMenu.Instance.RefreshUIPanel();
			return;
		}
		
		StoreAssets.EAllItemIds targetItem = gearData[targetGearIndex].clothingItemId;
		
		// An owned item shows revert when equipped and apply otherwise. Other items show buy,
		// labelled as locked, with the price, or as free when the price is zero or less.
		if (StoreInterface.instance.HasClothingItem(targetItem))
		{
			if (buyButton.active)
			{
				buyButton.SetActiveRecursively(false);
			}
			
			if (StoreInterface.instance.IsClothingItemEquipped(clothingCategory, targetItem))
			{
				if (applyButton.active)
				{
					applyButton.SetActiveRecursively(false);
				}
				
				if (!revertButton.collider.enabled)
				{
					revertButton.collider.enabled = true;
					revertButtonLabel.color = revertButtonLabelInitialColor;
				}
				if (!revertButton.active)
				{
					revertButton.SetActiveRecursively(true);
				}
			}
			else
			{
				if (!applyButton.active)
				{
					applyButton.SetActiveRecursively(true);
				}
				if (revertButton.active)
				{
					revertButton.SetActiveRecursively(false);
				}
			}
		}
		else
		{
			if (!buyButton.active)
			{
				buyButton.SetActiveRecursively(true);
			}
			
			if (applyButton.active)
			{
				applyButton.SetActiveRecursively(false);
			}
			
			if (revertButton.active)
			{
				revertButton.SetActiveRecursively(false);
			}
			
			string labelText = null;
			
			if (IsItemLocked(targetItem)) {
				labelText = Language.Get(LOCKED_ITEM_LOCALIZATION_KEY);
			}
			else {
				int price = StoreInterface.instance.GetPrice(targetItem.ToString());
				if (price > 0) {
					labelText = TextFormatting.FormatIntValueToText(price);
				} else {
					labelText = Language.Get(FREE_PRICE_LOCALIZATION_KEY);
				}
			}
			
			buyButtonLabel.text = labelText;
			buyButtonLabel_shadow.text = labelText;
		}
		GameMenu.Instance.RefreshUIPanel();
	}
	
	private void SwitchGear()
	{
		// Hides the old item before showing the new one, so only one item is on the frog in view.
		HideCurrentGear();
		ShowTargetGear();
	}
	
	private void HideCurrentGear()
	{
		Transform fromGearTransform = GetGearTransform(currentGearIndex);
		// There is nothing to hide when the item is already inactive, such as when no gear was
		// shown. Otherwise it goes back under the models root of the frog in view.
		if (!fromGearTransform.gameObject.active) {
			return;
		}
		fromGearTransform.gameObject.SetActiveRecursively(false);
		fromGearTransform.parent = GetModelsRootTransform();
	}
	
	private void RemoveCurrentGearFromOtherFrog()
	{
		if (currentGearIndexOnOtherFrog == -1) {
			return;
		}
		Transform fromGearTransform = GetGearTransformOnOtherFrog(currentGearIndexOnOtherFrog);
		Transform otherModelsRootTransform = GetModelsRootTransformOnOtherFrog();
		// An item already back under the other frog's models root is left as it is.
		if (fromGearTransform.parent == otherModelsRootTransform) {
			return;
		}
		if (fromGearTransform.gameObject.active) {
			fromGearTransform.gameObject.SetActiveRecursively(false);
		}
		fromGearTransform.parent = otherModelsRootTransform;
		currentGearIndexOnOtherFrog = -1;
	}
	
	private void ShowTargetGear()
	{
		Transform gearTransform = GetGearTransform(targetGearIndex);
		// An active item is already shown, so nothing changes.
		if (gearTransform.gameObject.active) {
			return;
		}
		GearData data = gearData[targetGearIndex];
		// Parenting comes before the pose so the stored values apply relative to the bone.
		gearTransform.parent = GetBoneTransform(targetGearIndex);
		gearTransform.localPosition = data.gearLocalPosition;
		gearTransform.localEulerAngles = data.gearLocalEulerAngle;
		gearTransform.localScale = data.gearLocalScale;
		gearTransform.gameObject.SetActiveRecursively(true);
		currentGearIndex = targetGearIndex;
		FrogInMenu currentFrog = frogSelector.GetCurrentFrog();
		currentFrog.OnClothItemWear(gearTransform.gameObject);
	}
	
	private void AddTargetGearOnOtherFrog()
	{
		Transform gearTransform = GetGearTransformOnOtherFrog(targetGearIndex);
		Transform boneTransform = GetBoneTransformOnOtherFrog(targetGearIndex);
		// An item already on the bone is already on the other frog. Unlike ShowTargetGear, this
		// never changes the item's active state.
		if (gearTransform.parent == boneTransform) {
			return;
		}
		GearData data = gearData[targetGearIndex];
		gearTransform.parent = boneTransform;
		gearTransform.localPosition = data.gearLocalPosition;
		gearTransform.localEulerAngles = data.gearLocalEulerAngle;
		gearTransform.localScale = data.gearLocalScale;
		currentGearIndexOnOtherFrog = targetGearIndex;
		FrogInMenu otherFrog = frogSelector.GetOtherFrog();
		otherFrog.OnClothItemWear(gearTransform.gameObject);
	}
	
	private Transform GetGearTransform(int index)
	{
		// The frog in view is the additional one while activatedAdditionalFrog is set, so these
		// helpers swap as FrogSelector swaps frogs.
		return frogSelector.activatedAdditionalFrog ? gearData[index].additionalFrogGearTransform : gearData[index].mainFrogGearTransform;
	}
	
	private Transform GetGearTransformOnOtherFrog(int index)
	{
		return frogSelector.activatedAdditionalFrog ? gearData[index].mainFrogGearTransform : gearData[index].additionalFrogGearTransform;
	}
	
	private Transform GetModelsRootTransform()
	{
		return frogSelector.activatedAdditionalFrog ? storeModelsAdditionalBunchTransform : storeModelsMainBunchTransform;
	}
	
	private Transform GetModelsRootTransformOnOtherFrog()
	{
		return frogSelector.activatedAdditionalFrog ? storeModelsMainBunchTransform : storeModelsAdditionalBunchTransform;
	}
	
	private Transform GetBoneTransform(int index)
	{
		return frogSelector.activatedAdditionalFrog ? gearData[index].additionalFrogBonesTransform : gearData[index].mainFrogBonesTransform;
	}
	
	private Transform GetBoneTransformOnOtherFrog(int index)
	{
		return frogSelector.activatedAdditionalFrog ? gearData[index].mainFrogBonesTransform : gearData[index].additionalFrogBonesTransform;
	}
	
	public void SetSeasonAvailableStates()
	{
		// Only the headdress category has season items.
		if (clothingCategory != StoreAssets.HEADDRESSES_CATEGORY)
		{
			return;
		}
		StoreAssets.SeasonItem[] seasonItems = StoreAssets.seasonItems;
		for (int i = 0; i < gearData.Length; ++i)
		{
			for (int j = 0; j < seasonItems.Length; ++j)
			{
				// The first matching season item sets availability. Items not listed keep their
				// current flag.
				if (gearData[i].clothingItemId == seasonItems[j].itemId)
				{
					gearData[i].isAvailable = seasonItems[j].IsAvailable();
					break;
				}
			}
		}
	}
	
	public void OnOpenFromStore()
	{
		// Refreshes availability before the page shows, then the labels and buttons for the
		// current preview.
		SetSeasonAvailableStates();
		
		if (clothingCategory == StoreAssets.WEAR_CATEGORY) {
			frogSelector.GetCurrentFrog().PlayStruggleAnimation();
		}
		ChangeGearName(targetGearIndex == -1);
		ChangeGearDescription(targetGearIndex == -1);
		ChangeOperationsButtonsIfNeeded();
	}
	
	public void OnSwitchOrClose(bool switching)
	{
		if (clothingCategory == StoreAssets.WEAR_CATEGORY) {
			frogSelector.GetCurrentFrog().PlayIdleAnimation();
		}
		// On leaving, a preview that differs from the equipped item is undone and the equipped
		// item is shown again. Buttons are refreshed only when switching is true.
		int shouldBeGearDataIndex = GetGearDataIndexById(GetCurrentlyEquippedItem());
		if (shouldBeGearDataIndex == targetGearIndex) {
			return;
		}
		targetGearIndex = shouldBeGearDataIndex;
		ChangeGearName(targetGearIndex == -1);
		ChangeGearDescription(targetGearIndex == -1);
		HideCurrentGear();
		if (targetGearIndex != -1) {
			ShowTargetGear();
		}
		if (switching) {
			ChangeOperationsButtonsIfNeeded();
		}
	}
}
