/*
 * Routes input in the accessories store to one of the GearSelector components on gearObject,
 * indexed by categoryIndex, which uses the same numbers as the buttons. The chosen category is
 * stored in PlayerPrefs and restored in Awake, where its button is highlighted. Navigation, buy,
 * apply and revert handlers reach the active selector only while the store shows the accessories
 * section and the frog selector reports the proper frog.
 */
using UnityEngine;

public class AccessoriesController : MonoBehaviour 
{
	[SerializeField] private AccessoriesButton[] accessoriesButtons;
	[SerializeField] private ClothingStore clothingStore;
	[SerializeField] private GameObject gearObject;
	[SerializeField] private FrogSelector frogSelector;
	
	/// <summary>
	/// Filled in Awake in component order, and indexed with the same numbers as accessoriesButtons.
	/// </summary>
	private GearSelector[] gearSelectors;
	
	[HideInInspector] public int categoryIndex = 0;
	
	private void Awake()
	{
		// PlayerPrefs.GetInt returns 0 for an unset key, so a first run starts on button 0.
		categoryIndex = GetSubsectionMode();
		UpdateButtonsStates(categoryIndex);
		gearSelectors = gearObject.GetComponents<GearSelector>();
	}

	public void OnAccessoriesButtonClick(int buttonNumber)
	{
		// The old selector is closed while categoryIndex still points at it; after the
		// reassignment it could no longer be reached.
		gearSelectors[categoryIndex].OnSwitchOrClose(true);
		
		categoryIndex = buttonNumber;
		gearSelectors[categoryIndex].OnOpenFromStore();
		
		DeselectButtons(buttonNumber);
	}
	
	private void DeselectButtons(int excludeButtonNumber)
	{
		for(int i = 0; i < accessoriesButtons.Length; i++)
		{
			if(i != excludeButtonNumber)
				accessoriesButtons[i].Deselect();
		}
	}
	
	private void UpdateButtonsStates(int selectedNumber)
	{
		// Select also saves the mode again, and it does nothing when the sprite already shows the
		// enabled name.
		accessoriesButtons[selectedNumber].Select();
		DeselectButtons(selectedNumber);
	}
	
	private void OnBackwardButtonClick()
	{
		if(!clothingStore.isAccessoriesSection || !frogSelector.ProperFrogInPlace())
			return;
		
		gearSelectors[categoryIndex].OnBackwardButtonClick();
	}
	
	private void OnForwardButtonClick()
	{
		if(!clothingStore.isAccessoriesSection || !frogSelector.ProperFrogInPlace())
			return;
		
		gearSelectors[categoryIndex].OnForwardButtonClick();
	}
	
	private void OnBuyButtonClick()
	{
		if(!clothingStore.isAccessoriesSection || !frogSelector.ProperFrogInPlace())
			return;
		
		 gearSelectors[categoryIndex].OnBuyButtonClick();
	}
	
	private void OnApplyButtonClick()
	{
		if(!clothingStore.isAccessoriesSection || !frogSelector.ProperFrogInPlace())
			return;
		
		gearSelectors[categoryIndex].OnApplyButtonClick();
	}
	
	private void OnRevertButtonClick()
	{
		if(!clothingStore.isAccessoriesSection || !frogSelector.ProperFrogInPlace())
			return;
		
		gearSelectors[categoryIndex].OnRevertButtonClick();
	}
	
	public void SaveSubsectionMode(int mode)
	{
		PlayerPrefs.SetInt(PlayerPrefKeys.STORE_ACCESSORIES_SUBSECTION_MODE, mode);	
	}
	
	private int GetSubsectionMode()
	{
		return PlayerPrefs.GetInt(PlayerPrefKeys.STORE_ACCESSORIES_SUBSECTION_MODE);	
	}
}
