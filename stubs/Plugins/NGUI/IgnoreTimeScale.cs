// Stands in for NGUI's IgnoreTimeScale: the base of components that may run on real time while the game's time is scaled.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	public bool ignoreTimeScale = true;

	private float m_lastRealTime;

	protected virtual void OnEnable()
	{
		m_lastRealTime = Time.realtimeSinceStartup;
	}

	// Real seconds since the last call (or since the component was enabled).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Max(0f, now - m_lastRealTime);
		m_lastRealTime = now;
		return delta;
	}
}
