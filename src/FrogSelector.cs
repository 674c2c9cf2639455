/*
 * Drives the frog-skin page of the store. Two FrogInMenu models take turns: one jumps in with the
 * previewed skin while the other leaves and is stopped 1.1 seconds later. targetFrogIndex is the
 * skin being previewed and currentFrogIndex is the skin last sent jumping. changingMode blocks a
 * new jump until the leaving frog is stopped, and Update then starts any pending one. Skin ids are
 * kept as their byte values, which also index skinDescriptors. The button handlers step the target
 * through skins ordered by price, refresh the name, speed text and buy, apply or revert buttons,
 * and read or change ownership through StoreInterface.
 */
using System;
using UnityEngine;

public class FrogSelector : MonoSingleton<FrogSelector>
{
	[Serializable]
	public class SkinDescriptor
	{
		[SerializeField]
		public Material material;
		[SerializeField]
		public float speedCoefficient = 1f;
	}
	
	private const float HORIZONTAL_VELOCITY = 4f;
	private const float VERTICAL_VELOCITY = 4.9f;
	
	private const int DEFAULT_INDEX = 0;
	private const string LOCKED_ITEM_LOCALIZATION_KEY = "STORE_LOCKED_ITEM";
	private const string FROG_SKIN_NAME_DESCRIPTION_FORMAT = "STORE_FROG_SKIN_{0}";
	
	[SerializeField]
	private SkinDescriptor[] skinDescriptors;
	
	[SerializeField]
	private FrogInMenu mainFrog;
	[SerializeField]
	private FrogInMenu additionalFrog;
	/// <summary>
	/// The previewed skin, as the byte value of a Frog.ESkin. It can run ahead of currentFrogIndex
	/// while a jump is in progress.
	/// </summary>
	private int targetFrogIndex;
	/// <summary>
	/// The skin sent on the last jump. Update compares it with targetFrogIndex to start a pending
	/// change.
	/// </summary>
	private int currentFrogIndex;
	/// <summary>
	/// Set from the start of a jump until DeactivateLeavingFrog runs. While it is set,
	/// ChangeFrogInSkinsSectionIfNeeded does nothing.
	/// </summary>
	private bool changingMode;
	[HideInInspector]
	public bool activatedAdditionalFrog;
	
	public UILabel frogName;
	public UILabel frogName_shadow;
	
	[SerializeField]
	private GameObject buyButton;
	public UILabel buyButtonLabel;
	public UILabel buyButtonLabel_shadow;
	[SerializeField]
	private GameObject applyButton;
	[SerializeField]
	private GameObject revertButton;
	[SerializeField]
	private UILabel revertButtonLabel;
	private Color revertButtonLabelInitialColor;
	
	/// <summary>
	/// Every skin in ascending price order, filled in Start and used to step forward and backward.
	/// </summary>
	private Frog.ESkin[] skinsSortedIds;
	
	private Vector3 startingPosition = new Vector3(2f, 0f, -16.2f);
	private Vector3 startingAngles = new Vector3(0f, 331f, 0f);
	public SkinDescriptor GetSkinDescriptorByIndex(int index)
	{
		// Indexes by the skin's numeric value. Init only checks that there is one entry per enum
		// name.
		return skinDescriptors[index];
	}
	
	private bool IsItemLocked(Frog.ESkin itemSkin)
	{
		// Only the gold skin can be locked, and it stays locked until the coin doubler is owned.
		if (itemSkin == Frog.ESkin.SkinGold && !StoreInterface.instance.HasCoinDoubler()) {
			return true;
		}
		return false;
	}
	
	public override void Init()
	{
		base.Init();
		
		OnReset();
		
		revertButtonLabelInitialColor = revertButtonLabel.color;
		
		// Counts enum names, so startup throws unless skinDescriptors has exactly one entry per
		// Frog.ESkin member.
		int maximumNumbeOfSkins = Enum.GetNames(typeof(Frog.ESkin)).Length;
		if (skinDescriptors.Length != maximumNumbeOfSkins) {
			throw new ApplicationException("Bad number of skin definitions! Defined " + skinDescriptors.Length + ", needed " + maximumNumbeOfSkins);
		}
	}
	
	private void Start()
	{
		skinsSortedIds = (Frog.ESkin[]) Enum.GetValues(typeof(Frog.ESkin));
		int[] skinPrices = new int[skinsSortedIds.Length];
		for (int i = 0; i < skinsSortedIds.Length; i++) {
			skinPrices[i] = StoreInterface.instance.GetSkinPrice(skinsSortedIds[i]);
		}
		// Sorts the prices and reorders skinsSortedIds in step. For example, prices 500, 0, 200
		// for skins A, B, C give the order B, C, A.
		Array.Sort(skinPrices, skinsSortedIds);
	}
	
	public void OnReset()
	{
		// Cancels any pending DeactivateLeavingFrog so it cannot stop a frog after the reset.
		CancelInvoke();
		changingMode = false;
		activatedAdditionalFrog = false;
		// Both indices start at the applied skin, so no jump is pending after a reset.
		targetFrogIndex = (byte) StoreInterface.instance.GetCurrentSkin();
		currentFrogIndex = targetFrogIndex;
		mainFrog.ChangeSkin(targetFrogIndex);
	}
	
	private void Update()
	{
		// Picks up a target that changed during a jump. Once changingMode is cleared, the next
		// frame jumps to the latest target.
		if (!changingMode && targetFrogIndex != currentFrogIndex) {
			ChangeFrogInSkinsSectionIfNeeded();
		}
	}
	
	public FrogInMenu GetCurrentFrog()
	{
		return activatedAdditionalFrog ? additionalFrog : mainFrog;
	}
	
	public FrogInMenu GetOtherFrog()
	{
		return activatedAdditionalFrog ? mainFrog : additionalFrog;
	}
	
	/// <summary>
	/// It throws if that skin is missing from the sorted list, and it wraps from the dearest skin
	/// back to the cheapest.
	/// </summary>
	private int GetNextSkinIndex(int currentSkinIndex)
	{
		for (int i = 0; i < skinsSortedIds.Length; i++) {
			if ((byte) skinsSortedIds[i] == currentSkinIndex) {
				if (i < skinsSortedIds.Length - 1) {
					return (byte) skinsSortedIds[i + 1];
				}
				else {
					return (byte) skinsSortedIds[0];
				}
			}
		}
		throw new ApplicationException("Current skin index '" + currentSkinIndex + "' not found in sorted skins list");
	}
	
	/// <summary>
	/// As with the forward step, this wraps from the cheapest skin to the dearest.
	/// </summary>
	private int GetPrevSkinIndex(int currentSkinIndex)
	{
		for (int i = 0; i < skinsSortedIds.Length; i++) {
			if ((byte) skinsSortedIds[i] == currentSkinIndex) {
				if (i > 0) {
					return (byte) skinsSortedIds[i - 1];
				}
				else {
					return (byte) skinsSortedIds[skinsSortedIds.Length - 1];
				}
			}
		}
		throw new ApplicationException("Current skin index '" + currentSkinIndex + "' not found in sorted skins list");
	}
	
	private void OnBackwardButtonClick()
	{
		// Steps to the next cheaper skin and refreshes labels and buttons first. If a jump is
		// still running, the new jump is left for Update.
		targetFrogIndex = GetPrevSkinIndex(targetFrogIndex);
		ChangeFrogNameAndInfo();
		ChangeBuyApplyRevertButtons();
		ChangeFrogInSkinsSectionIfNeeded();
	}
	
	private void OnForwardButtonClick()
	{
		targetFrogIndex = GetNextSkinIndex(targetFrogIndex);
		ChangeFrogNameAndInfo();
		ChangeBuyApplyRevertButtons();
		ChangeFrogInSkinsSectionIfNeeded();
	}
	
	private void OnBuyButtonClick() {
		
		// A locked skin opens the coin doubler offer, whose callback refreshes the buttons.
		if (IsItemLocked((Frog.ESkin)(byte)targetFrogIndex)) {
			GameMenu.Instance.purchaseCoinsDoublerDialog.Open(ChangeBuyApplyRevertButtons);
			return;
		}
		
		int price = StoreInterface.instance.GetSkinPrice((Frog.ESkin) (byte) targetFrogIndex);
		// If the player can afford the skin, a confirmation opens; otherwise the coin purchase
		// dialog opens.
		if (StoreInterface.instance.GetCoinsCount() >= price)
		{
			GameMenu.Instance.storeConfirmationDialog.Open(() => {
				// The callback reads targetFrogIndex when it is confirmed, then buys that skin and
				// applies it at once.
				StoreInterface.instance.BuySkin((Frog.ESkin) (byte) targetFrogIndex);
				StoreInterface.instance.SetSkin((Frog.ESkin) (byte) targetFrogIndex);
				ChangeBuyApplyRevertButtons();
			});
		}
		else
		{
			GameMenu.Instance.purchaseCoinsDialog.Open();
		}
	}
	
	private void OnApplyButtonClick()
	{
		StoreInterface.instance.SetSkin((Frog.ESkin) (byte) targetFrogIndex);
		ChangeBuyApplyRevertButtons();
	}
	
	private void OnRevertButtonClick()
	{
		// Revert previews and applies the default skin, then sends the frog jumping to it.
		targetFrogIndex = DEFAULT_INDEX;
		StoreInterface.instance.SetSkin((Frog.ESkin) (byte) targetFrogIndex);
		ChangeFrogNameAndInfo();
		ChangeBuyApplyRevertButtons();
		ChangeFrogInSkinsSectionIfNeeded();
	}
	
	private void ChangeFrogNameAndInfo()
	{
		// The key is built from the skin's numeric value; for example, skin 3 gives
		// STORE_FROG_SKIN_3.
		string skinNameLocalizationKey = string.Format(FROG_SKIN_NAME_DESCRIPTION_FORMAT, targetFrogIndex);
		string name = Language.Get(skinNameLocalizationKey);
		frogName.text = name;
		frogName_shadow.text = name;
		
		// Computes the bonus relative to the default skin as (target - 1) - (default - 1), times
		// 100. For example, 1.25 against 1.0 gives 25, and the default skin itself gives 0.
		float percent = GetSkinDescriptorByIndex(targetFrogIndex).speedCoefficient;
		percent -= 1;
		percent -= GetSkinDescriptorByIndex(DEFAULT_INDEX).speedCoefficient - 1;
		percent *= 100;
		string value = string.Format(Language.Get("STORE_FROG_SPEEDUP_FORMAT"), percent);
		MonoSingleton<StoreInfoSign>.Instance.SetValue(value);
	}
	
	private void ChangeBuyApplyRevertButtons()
	{
		// When the default skin is both previewed and applied, there is nothing to buy or apply,
		// so revert is shown greyed and unclickable.
		if (targetFrogIndex == DEFAULT_INDEX && (byte) StoreInterface.instance.GetCurrentSkin() == DEFAULT_INDEX) {
			if (buyButton.active) {
				buyButton.SetActiveRecursively(false);
			}
			if (applyButton.active) {
				applyButton.SetActiveRecursively(false);
			}
			if (revertButton.collider.enabled) {
				revertButton.collider.enabled = false;
				revertButtonLabel.color = Color.gray;
			}
			if (!revertButton.active) {
				revertButton.SetActiveRecursively(true);
			}
			GameMenu.Instance.RefreshUIPanel();
			return;
		}
		
		// An owned skin shows revert when applied and apply otherwise. A skin not owned shows buy,
		// labelled as locked or with the formatted price.
		if (StoreInterface.instance.HasSkin((Frog.ESkin) (byte) targetFrogIndex))
		{
			if (buyButton.active)
			{
				buyButton.SetActiveRecursively(false);
			}
			
			if ((byte) StoreInterface.instance.GetCurrentSkin() == (byte) targetFrogIndex)
			{
				if (applyButton.active)
				{
					applyButton.SetActiveRecursively(false);
				}
				
				// Restores the colour cached in Init once revert becomes clickable again.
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
			if (IsItemLocked((Frog.ESkin) (byte) targetFrogIndex)) {
				labelText = Language.Get(LOCKED_ITEM_LOCALIZATION_KEY);
			}
			else {
				int price = StoreInterface.instance.GetSkinPrice((Frog.ESkin) (byte) targetFrogIndex);
				labelText = TextFormatting.FormatIntValueToText(price);
			}
			buyButtonLabel.text = labelText;
			buyButtonLabel_shadow.text = buyButtonLabel.text;
		}
		GameMenu.Instance.RefreshUIPanel();
	}
	
	public bool ProperFrogInPlace()
	{
		if (!changingMode && targetFrogIndex == currentFrogIndex) {
			return true;
		}
		return false;
	}
	
	private void ChangeFrogInSkinsSectionIfNeeded()
	{
		// A change requested during a jump is left for Update to start after
		// DeactivateLeavingFrog.
		if (changingMode) {
			return;
		}
		changingMode = true;
		// Marks the target as sent so Update does not start it again.
		currentFrogIndex = targetFrogIndex;
		if (!activatedAdditionalFrog) {
			activatedAdditionalFrog = true;
			AdditionalFrogJump();
			MainFrogJump();
		}
		else {
			activatedAdditionalFrog = false;
			MainFrogJump();
			AdditionalFrogJump();
		}
		// Stops the leaving frog and clears changingMode 1.1 seconds later; OnReset cancels this
		// call.
		Invoke("DeactivateLeavingFrog", 1.1f);
	}
	
	private void MainFrogJump()
	{
		mainFrog.PrepareBeforeJumpIfNeeded(startingPosition, startingAngles, targetFrogIndex);
		mainFrog.JumpForward(HORIZONTAL_VELOCITY, VERTICAL_VELOCITY);
	}
	
	private void AdditionalFrogJump()
	{
		additionalFrog.PrepareBeforeJumpIfNeeded(startingPosition, startingAngles, targetFrogIndex);
		additionalFrog.JumpForward(HORIZONTAL_VELOCITY, VERTICAL_VELOCITY);
	}
	
	private void DeactivateLeavingFrog()
	{
		// With the flag set the additional frog is in view, so mainFrog is the one leaving.
		if (activatedAdditionalFrog) {
			mainFrog.StopAndDeactivate();
		}
		else {
			additionalFrog.StopAndDeactivate();
		}
		changingMode = false;
	}
	
	public bool IsAppliedFrogOnPlace()
	{
		return !changingMode && (byte) StoreInterface.instance.GetCurrentSkin() == (byte) currentFrogIndex;
	}
	
	public void OnBodySectionOpen()
	{
		// Previews the applied skin on opening. While idle, the shown index is set to it directly,
		// so no jump starts. During a jump it is left alone, so Update jumps to the applied skin
		// afterwards.
		targetFrogIndex = (byte) StoreInterface.instance.GetCurrentSkin();
		if (!changingMode) {
			currentFrogIndex = targetFrogIndex;
		}
		ChangeFrogNameAndInfo();
		ChangeBuyApplyRevertButtons();
	}
	
	public void OnSwitchOrBodySectionClose(bool switching)
	{
		// Leaving while an unapplied skin is previewed sends the frog back to the applied one.
		// Labels and buttons are refreshed only when switching is true.
		if (targetFrogIndex != (byte) StoreInterface.instance.GetCurrentSkin()) {
			targetFrogIndex = (byte) StoreInterface.instance.GetCurrentSkin();
			if (switching) {
				ChangeFrogNameAndInfo();
				ChangeBuyApplyRevertButtons();
			}
			ChangeFrogInSkinsSectionIfNeeded();
		}
	}
}
