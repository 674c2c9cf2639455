// Stands in for NGUI's SpringPosition: pulls the object's localPosition towards `target` like a damped spring, then reports.
using UnityEngine;

public class SpringPosition : IgnoreTimeScale
{
	private const float ARRIVED_DISTANCE = 0.01f;

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	// When the object arrives, callWhenFinished is sent (with the spring) to eventReceiver.
	public GameObject eventReceiver;
	public string callWhenFinished;

	// Starts (or retargets) the spring on the object.
	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPosition>();
		}
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled)
		{
			sp.enabled = true;
		}
		return sp;
	}

	private void Update()
	{
		float realDelta = UpdateRealTimeDelta();
		float delta = ignoreTimeScale ? realDelta : Time.deltaTime;
		Transform t = transform;
		// The part of the remaining distance covered in `delta`: 1 - e^(-strength * delta).
		float k = 1f - Mathf.Exp(-strength * delta);
		t.localPosition = Vector3.Lerp(t.localPosition, target, k);

		if ((target - t.localPosition).magnitude < ARRIVED_DISTANCE)
		{
			t.localPosition = target;
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
