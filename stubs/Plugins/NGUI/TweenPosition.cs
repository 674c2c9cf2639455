// Stands in for NGUI's TweenPosition: tweens the object's localPosition from `from` to `to`.
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Transform cachedTransform
	{
		get { return transform; }
	}

	protected override void OnUpdate(float factor)
	{
		cachedTransform.localPosition = from * (1f - factor) + to * factor;
	}
}
