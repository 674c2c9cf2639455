// Stands in for NGUI's UITable: lays its active children out in one column, top to bottom.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public bool sorted;

	// Stacks the children under each other by the height of their widgets (sorted by name if asked).
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.active)
			{
				children.Add(child);
			}
		}
		if (sorted)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}

		float cursor = 0f;
		for (int i = 0; i < children.Count; i++)
		{
			Transform child = children[i];
			float top;
			float bottom;
			MeasureVertically(child, out top, out bottom);
			Vector3 pos = child.localPosition;
			child.localPosition = new Vector3(pos.x, -cursor - top, pos.z);
			cursor += top - bottom;
		}
	}

	// Top and bottom edges of the child's widgets in the child's own space, each widget centred on
	// its position and as tall as its scale (a label: one scale per line of text).
	private static void MeasureVertically(Transform child, out float top, out float bottom)
	{
		top = 0f;
		bottom = 0f;
		bool any = false;
		foreach (UIWidget widget in child.GetComponentsInChildren<UIWidget>())
		{
			float height = widget.cachedTransform.localScale.y;
			UILabel label = widget as UILabel;
			if (label != null)
			{
				height *= label.text.Split('\n').Length;
			}
			float y = child.InverseTransformPoint(widget.cachedTransform.position).y;
			if (!any || y + height / 2f > top)
			{
				top = y + height / 2f;
			}
			if (!any || y - height / 2f < bottom)
			{
				bottom = y - height / 2f;
			}
			any = true;
		}
	}
}
