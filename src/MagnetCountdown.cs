/*
 * Shows the magnet powerup's remaining time as a filling sprite and ends the powerup when that
 * time runs out. StartCountdown sets the time and starts one coroutine, which counts down in real
 * time and calls KillMagnet at zero. StopCountdown sets the time to zero so the coroutine ends on
 * its next step.
 */
using System.Collections;
using UnityEngine;

public class MagnetCountdown : MonoBehaviour
{
	public GameObject magnetIcon;
	public UISprite magnetDarkIcon;
	private bool m_magnetCoroutineRunning;
	private float m_magnetTimeRemaining;
	
	private float CorrectedDeltaTime()
	{
		float timeScale = Time.timeScale;
		if (timeScale > 0f)
		{
			// Dividing by timeScale gives real elapsed seconds. At timeScale 0 this returns 0, so
			// the countdown pauses.
			return Time.deltaTime / timeScale;
		}
		return 0f;
	}
	
	public void StartCountdown()
	{
		m_magnetTimeRemaining = MonoSingleton<Frog>.Instance.magnetPowerup.lifetime + this.CorrectedDeltaTime();
		if (!m_magnetCoroutineRunning)
		{
			base.StartCoroutine(MagnetCountdownCoroutine());
		}
	}
	
	public void StopCountdown()
	{
		m_magnetTimeRemaining = 0f;
	}

	public void SetMagnetbarActiveIfNeeded(bool state)
	{
		var frog = MonoSingleton<Frog>.Instance;
		if (frog.HasMagnet())
		{
			magnetIcon.active = state;
			magnetDarkIcon.gameObject.active = state;
		}
	}
	
	private IEnumerator MagnetCountdownCoroutine()
	{
		m_magnetCoroutineRunning = true;
		float lifetime = m_magnetTimeRemaining;
		magnetDarkIcon.fillAmount = 0f;
		magnetIcon.active = true;
		magnetDarkIcon.gameObject.active = true;
		while (m_magnetTimeRemaining > 0f)
		{
			m_magnetTimeRemaining -= this.CorrectedDeltaTime();
			// The ratio uses the lifetime read when the coroutine started. With lifetime 10 and
			// remaining 2.5, the fill is 0.75.
			magnetDarkIcon.fillAmount = 1f - m_magnetTimeRemaining / lifetime;
			yield return new WaitForEndOfFrame();
		}
		MonoSingleton<Frog>.Instance.KillMagnet();
		magnetIcon.active = false;
		magnetDarkIcon.gameObject.active = false;
		m_magnetCoroutineRunning = false;
	}
}
