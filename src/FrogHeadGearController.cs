/*
 * Records the first active headdress among the selector's gear entries when OnFrogStartJumping
 * runs, so SetCurrentHeaddressActive can toggle that object recursively later; until one is
 * recorded, toggling does nothing.
 */
using UnityEngine;

public class FrogHeadGearController : MonoBehaviour
{
	public GearSelector	headdressesSelector;
	
	private GameObject	currentHeaddress;
	
	public void OnFrogStartJumping()
	{
		foreach(var headdressGear in headdressesSelector.gearData)
		{
			Transform tr = headdressGear.mainFrogGearTransform;
			if(tr.gameObject.active)
			{
				currentHeaddress = tr.gameObject;
				break;
			}
		}
	}
	
	public void	SetCurrentHeaddressActive(bool state)
	{
		if(currentHeaddress == null || currentHeaddress.active == state)
		{
			return;
		}
		currentHeaddress.SetActiveRecursively(state);
	}
	
}
