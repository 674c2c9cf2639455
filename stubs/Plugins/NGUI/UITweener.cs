// Stands in for NGUI's UITweener: the base of the tweens; runs a 0..1 factor over `duration` while enabled, then reports.
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	// When a run of a Once tween ends, callWhenFinished is sent (with the tween) to eventReceiver.
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float m_factor;
	private bool m_forward = true;

	public Direction direction
	{
		get { return m_forward ? Direction.Forward : Direction.Reverse; }
	}

	public void Play(bool forward)
	{
		m_forward = forward;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayBackward()
	{
		Play(false);
	}

	// Back to the start of the current direction, applied at once.
	public void Reset()
	{
		m_factor = m_forward ? 0f : 1f;
		Sample(m_factor);
	}

	private void Update()
	{
		float realDelta = UpdateRealTimeDelta();
		float delta = ignoreTimeScale ? realDelta : Time.deltaTime;
		float step = (duration > 0f) ? delta / duration : 1000f;
		m_factor += m_forward ? step : -step;

		if (style == Style.Loop)
		{
			if (m_factor > 1f || m_factor < 0f)
			{
				m_factor -= Mathf.Floor(m_factor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (m_factor > 1f)
			{
				m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
				m_forward = false;
			}
			else if (m_factor < 0f)
			{
				m_factor = -m_factor;
				m_factor -= Mathf.Floor(m_factor);
				m_forward = true;
			}
		}

		if (style == Style.Once && (m_factor > 1f || m_factor < 0f))
		{
			m_factor = Mathf.Clamp01(m_factor);
			Sample(m_factor);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			Sample(m_factor);
		}
	}

	private void Sample(float factor)
	{
		float val = factor;
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - factor));
				break;
			case Method.EaseOut:
				val = Mathf.Sin(0.5f * Mathf.PI * factor);
				break;
			case Method.EaseInOut:
				val = factor - Mathf.Sin(2f * Mathf.PI * factor) / (2f * Mathf.PI);
				break;
		}
		OnUpdate(val);
	}

	// Applies the eased factor (0 = from, 1 = to) to what the tween drives.
	protected abstract void OnUpdate(float factor);
}
