/*
 * Greys out the revert button and disables its collider at start, then keeps the buy and apply
 * buttons hidden every frame.
 */
using UnityEngine;

public class TemporalScript : MonoBehaviour
{
	public GameObject buyButton;
	public GameObject applyButton;
	public GameObject revertButton;
	public UILabel revertButtonLabel;

	void Start ()
	{
		revertButtonLabel.color = Color.gray;
		revertButton.collider.enabled = false;
	}

	void Update()
	{
		if (buyButton.active) {
			buyButton.SetActiveRecursively(false);
		}
		if (applyButton.active) {
			applyButton.SetActiveRecursively(false);
		}
	}
}
