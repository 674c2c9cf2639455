// Stands in for NGUI's UIRoot: the top of a UI hierarchy; it keeps the height the UI is laid out for.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	private static readonly List<UIRoot> s_list = new List<UIRoot>();

	public int manualHeight = 720;

	// Every root alive, in the order they woke; destroyed ones are dropped on each read.
	public static List<UIRoot> list
	{
		get
		{
			s_list.RemoveAll(r => r == null);
			return s_list;
		}
	}

	public int activeHeight
	{
		get { return Mathf.Max(2, manualHeight); }
	}

	private void Awake()
	{
		if (!s_list.Contains(this))
		{
			s_list.Add(this);
		}
	}

	private void OnDestroy()
	{
		s_list.Remove(this);
	}
}
