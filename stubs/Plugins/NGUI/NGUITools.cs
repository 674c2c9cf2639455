// Stands in for NGUI's NGUITools: helpers to find a component up the hierarchy and to switch objects on and off.
using UnityEngine;

public static class NGUITools
{
	// The first T on the object or on one of its parents, or null.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null)
		{
			return null;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	// Switches the object and everything under it.
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActiveRecursively(state);
		}
	}

	// Switches every child (and everything under it), leaving the object itself as it is.
	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		foreach (Transform child in go.transform)
		{
			SetActive(child.gameObject, state);
		}
	}
}
