/*
 * Passes a store section's open and close events to the frog selector, or to the gear selector of
 * the active accessories category.
 */
using UnityEngine;

public class SubsectionsSwitch : MonoBehaviour
{
	[SerializeField]
	private bool isAccessoriesSection;
	[SerializeField]
	private AccessoriesController accessoriesController;
	[HideInInspector]
	public GearSelector[] gearSelectors;
	[SerializeField]
	private FrogSelector frogSelector;
	
	public void PrepareBeforeStartup()
	{
		if (isAccessoriesSection) {
			// Fills gearSelectors, including inactive children, so this must run before any open
			// or close event.
			gearSelectors = GetComponentsInChildren<GearSelector>(true);
			foreach (GearSelector selector in gearSelectors) {
				selector.PrepareBeforeStartup();
			}
		}
	}
	
	public void OnSectionOpen()
	{
		NotifySubsectionsAboutOpenOrSwitchOrClose(true, false);
	}
	
	public void OnSectionClose()
	{
		NotifySubsectionsAboutOpenOrSwitchOrClose(false, false);
	}
	
	private void NotifySubsectionsAboutOpenOrSwitchOrClose(bool open, bool switching)
	{
		if (!open && switching && !isAccessoriesSection && frogSelector != null) {
			frogSelector.OnSwitchOrBodySectionClose(true);
		}
		if (isAccessoriesSection) {
			if (open) {
				// Only the selector at accessoriesController.categoryIndex is notified.
				gearSelectors[accessoriesController.categoryIndex].OnOpenFromStore();
			}
			else {
				gearSelectors[accessoriesController.categoryIndex].OnSwitchOrClose(switching);
			}
		}
	}
}
