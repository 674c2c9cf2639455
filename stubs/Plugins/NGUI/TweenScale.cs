// Stands in for NGUI's TweenScale: tweens the object's localScale from `from` to `to`.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	protected override void OnUpdate(float factor)
	{
		cachedTransform.localScale = from * (1f - factor) + to * factor;
	}
}
