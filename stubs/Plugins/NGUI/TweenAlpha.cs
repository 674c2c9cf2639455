// Stands in for NGUI's TweenAlpha: tweens the alpha of the object's widget, or of every widget under it.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get
		{
			UIWidget[] widgets = Widgets();
			return (widgets.Length > 0) ? widgets[0].alpha : 1f;
		}
		set
		{
			foreach (UIWidget widget in Widgets())
			{
				widget.alpha = value;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}

	private UIWidget[] Widgets()
	{
		UIWidget own = GetComponent<UIWidget>();
		if (own != null)
		{
			return new UIWidget[] { own };
		}
		return GetComponentsInChildren<UIWidget>();
	}
}
