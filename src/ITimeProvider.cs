/*
 * Supplies per-frame delta time behind one interface: DefaultTimeProvider forwards Unity's scaled
 * Time.deltaTime, while SystemTimeProvider measures real seconds between frames with
 * Time.realtimeSinceStartup. The activator component refreshes that provider each frame and
 * forwards application pause to it.
 */
using UnityEngine;

public interface ITimeProvider
{
	float deltaTime
	{
		get;
	}
}

public class DefaultTimeProvider : ITimeProvider
{
	public static readonly DefaultTimeProvider Instance = new DefaultTimeProvider();

	public float deltaTime
	{
		get
		{
			return Time.deltaTime;
		}
	}
}

public class SystemTimeProvider : ITimeProvider
{
	public static readonly SystemTimeProvider Instance = new SystemTimeProvider();
	private float m_lastTimeReported;
	private float m_lastDeltaTime;
	private int m_lastFrameReported;
	private bool m_paused;

	private SystemTimeProvider()
	{
		m_lastDeltaTime = 0f;
		m_lastFrameReported = Time.frameCount;
		m_lastTimeReported = Time.realtimeSinceStartup;
		m_paused = false;
	}

	public void CheckAndUpdateDeltaTime()
	{
		if (m_paused)
		{
			// do not update delta if paused
			return;
		}

		int currentFrame = Time.frameCount;
		// The delta is recomputed only once per new frame, so repeated reads in one frame agree.
		// For example, a read in frame 11 at 2.016 s after frame 10 at 2.000 s yields 0.016.
		if (currentFrame > m_lastFrameReported)
		{
			float newTime = Time.realtimeSinceStartup;
			m_lastDeltaTime = newTime - m_lastTimeReported;
			m_lastTimeReported = newTime;
			m_lastFrameReported = currentFrame;
		}
	}

	public float deltaTime
	{
		get
		{
			CheckAndUpdateDeltaTime();
			return m_lastDeltaTime;
		}
	}

	public void Pause(bool paused)
	{
		if (m_paused != paused)
		{
			m_paused = paused;
			// Rebasing the frame and time on resume keeps the paused interval out of the next
			// delta, which would otherwise span the whole pause.
			if (!m_paused)
			{   // avoid spikes after app is unpaused
				m_lastDeltaTime = 0f;
				m_lastFrameReported = Time.frameCount;
				m_lastTimeReported = Time.realtimeSinceStartup;
			}
		}
	}
}

public class SystemTimeProviderActivator : MonoBehaviour
{
	private void AssureSystemTimeProviderActual()
	{
		SystemTimeProvider.Instance.CheckAndUpdateDeltaTime();
	}

	void Start()
	{
		AssureSystemTimeProviderActual();
	}

	void Update()
	{
		AssureSystemTimeProviderActual();
	}

	void OnApplicationPause(bool pause)
	{
		SystemTimeProvider.Instance.Pause(pause);
	}
}
