// Stands in for NGUI's UICamera: delivers OnPress/OnClick/OnDrag to the object the host names, unhandled touches to fallThrough, and describes the screen as text.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	// Receives the touches that hit no widget.
	public static GameObject fallThrough;
	// The object that has the input focus (a text field).
	public static GameObject selectedObject;

	private static readonly Dictionary<Type, bool> s_hasOnClick = new Dictionary<Type, bool>();

	// Presses and releases the named object and clicks it. False if there is no such object or its UI camera is off.
	public static bool Click(string name)
	{
		GameObject go = FindTouchable(name);
		if (go == null)
		{
			return false;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static bool Press(string name, bool down)
	{
		GameObject go = FindTouchable(name);
		if (go == null)
		{
			return false;
		}
		go.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static bool Drag(string name, Vector2 delta)
	{
		GameObject go = FindTouchable(name);
		if (go == null)
		{
			return false;
		}
		go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// A touch on no widget: the pointer moves to screenPos and fallThrough gets OnPress(down).
	public static bool TouchWater(bool down, Vector2 screenPos)
	{
		Input.mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
		if (fallThrough == null || !fallThrough.active)
		{
			return false;
		}
		fallThrough.SendMessage("OnPress", down, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	// One line per visible label (its text) and per visible button or slider ([its name]) on the screen, in hierarchy order under each UIRoot.
	public static string DescribeScreen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (UIRoot root in UIRoot.list)
		{
			UICamera[] cameras = root.GetComponentsInChildren<UICamera>(true);
			Describe(root.transform, sb, root, cameras.Length > 0 ? cameras[0].transform : null);
		}
		return sb.ToString();
	}

	private static void Describe(Transform t, StringBuilder sb, UIRoot root, Transform eye)
	{
		GameObject go = t.gameObject;
		if (go.active && PanelActive(t) && OnScreen(t, root, eye))
		{
			if (IsButton(go))
			{
				sb.Append('[').Append(go.name).Append(']').Append('\n');
			}
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && label.text.Trim().Length > 0)
			{
				// Colour codes such as [00FF00] and [-] tint the text; they are not shown.
				string text = Regex.Replace(label.text, @"\[([0-9A-Fa-f]{6}|-)\]", "");
				sb.Append(text.Replace("\r", "").Replace("\n", " / ")).Append('\n');
			}
		}
		foreach (Transform child in t)
		{
			Describe(child, sb, root, eye);
		}
	}

	// The object lies within the screen its root's UI camera sees: activeHeight units high, as wide as the
	// screen's aspect gives, centred on the camera (edges included). Without a UI camera it always does.
	private static bool OnScreen(Transform t, UIRoot root, Transform eye)
	{
		if (eye == null)
		{
			return true;
		}
		Vector3 p = root.transform.InverseTransformPoint(t.position) - root.transform.InverseTransformPoint(eye.position);
		float halfHeight = root.activeHeight * 0.5f + 0.5f;
		float halfWidth = root.activeHeight * 0.5f * Screen.width / Screen.height + 0.5f;
		return Mathf.Abs(p.x) <= halfWidth && Mathf.Abs(p.y) <= halfHeight;
	}

	// The object's nearest UIPanel (on it or above it) is on an active object, or there is none.
	private static bool PanelActive(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent)
		{
			if (p.GetComponent<UIPanel>() != null)
			{
				return p.gameObject.active;
			}
		}
		return true;
	}

	// An active object with an enabled collider and something on it that takes OnClick.
	private static bool IsButton(GameObject go)
	{
		if (!go.active)
		{
			return false;
		}
		Collider col = go.GetComponent<Collider>();
		if (col == null || !col.enabled)
		{
			return false;
		}
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb != null && HasOnClick(mb.GetType()))
			{
				return true;
			}
		}
		return false;
	}

	private static bool HasOnClick(Type type)
	{
		bool has;
		if (s_hasOnClick.TryGetValue(type, out has))
		{
			return has;
		}
		has = false;
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			if (t.GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				|| t == typeof(UISlider))
			{
				has = true;
				break;
			}
		}
		s_hasOnClick[type] = has;
		return has;
	}

	// The active object of that name with an enabled collider: first one under a UIRoot on a shown panel,
	// then one under a UIRoot, then any. Null if none, or if the UICamera of its UIRoot is switched off.
	private static GameObject FindTouchable(string name)
	{
		GameObject shown = null;
		GameObject underRoot = null;
		GameObject any = null;
		foreach (Collider col in UnityEngine.Object.FindObjectsOfType<Collider>())
		{
			if (col == null || !col.enabled)
			{
				continue;
			}
			GameObject go = col.gameObject;
			if (!go.active || go.name != name)
			{
				continue;
			}
			if (FindRoot(go.transform) != null)
			{
				if (shown == null && PanelActive(go.transform))
				{
					shown = go;
				}
				if (underRoot == null)
				{
					underRoot = go;
				}
			}
			else if (any == null)
			{
				any = go;
			}
		}
		GameObject found = shown ?? underRoot ?? any;
		if (found == null || !InputAllowed(found))
		{
			return null;
		}
		return found;
	}

	private static UIRoot FindRoot(Transform t)
	{
		for (Transform p = t; p != null; p = p.parent)
		{
			UIRoot root = p.GetComponent<UIRoot>();
			if (root != null)
			{
				return root;
			}
		}
		return null;
	}

	// A UI object takes input only while a UICamera in its UIRoot is enabled (the game switches it off
	// during menu animations). Objects outside any UIRoot, or in a root without a UICamera, always do.
	private static bool InputAllowed(GameObject go)
	{
		UIRoot root = FindRoot(go.transform);
		if (root == null)
		{
			return true;
		}
		UICamera[] cameras = root.GetComponentsInChildren<UICamera>(true);
		if (cameras.Length == 0)
		{
			return true;
		}
		foreach (UICamera cam in cameras)
		{
			if (cam.enabled && cam.gameObject.active)
			{
				return true;
			}
		}
		return false;
	}
}
