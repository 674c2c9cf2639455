// Stands in for NGUI's UIButtonActivate: a click switches the target object, with its children, on or off (state).
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	private void OnClick()
	{
		if (target != null)
		{
			target.SetActiveRecursively(state);
		}
	}
}
