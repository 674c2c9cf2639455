/*
 * Sets Time.timeScale each frame from how far the camera has travelled, using a curve from 1 at z
 * 500 to 2 at z 5000. The curve value is ramped up from 1 after OnPaidSombreroUsage, multiplied by
 * the current skin's coefficient, and raised by up to touchSpeedupMultiplier while the speed-up
 * input is held.
 */
using UnityEngine;

public class GameSpeedController : MonoSingleton<GameSpeedController>
{
    [SerializeField]
    private AnimationCurve m_speedCurve = new AnimationCurve(new Keyframe[]
    {
        new Keyframe(500f, 1f),
        new Keyframe(5000f, 2f)
    });
    [SerializeField]
    private float recoveryTimeSeconds = 15f;
    [SerializeField]
    private float touchSpeedupMultiplier = 1.5f;
    [SerializeField]
    private float touchSpeedupSmoothingTime = 2f;
	
	private Transform m_cameraTransform;
	private float m_remainingRecoveryTime;
    private float m_touchPressedSmoothingProgress;

    private void Start()
	{
		m_cameraTransform = Camera.main.transform;
        OnReset();
	}

    private void Update()
	{
		float z = this.m_cameraTransform.position.z;	
		// Scale is only written while above 0.5, so a scale set near zero elsewhere is left alone;
		// outside a running level it is reset to 1.
		if (Time.timeScale > 0.5f)
		{
			float speed = 1f;
			if (MonoSingleton<Frog>.Instance.isLevelStarted && !MonoSingleton<GameMenu>.Instance.GameIsPaused)
			{
				speed = m_speedCurve.Evaluate(z);
				if (m_remainingRecoveryTime > 0f)
				{
					m_remainingRecoveryTime -= Time.deltaTime;
					if (m_remainingRecoveryTime < 0f)
					{
						m_remainingRecoveryTime = 0f;
					}
					// Recovery ramp: with 15 s total, 5 s left and a curve value of 1.6, t = 10 /
					// 15 and speed = 1 + 0.6 * 0.667 = 1.4.
					speed = Mathf.Lerp(1f, speed, (recoveryTimeSeconds - m_remainingRecoveryTime) / recoveryTimeSeconds);
				}
				var skinDescriptor = MonoSingleton<FrogSelector>.Instance.GetSkinDescriptorByIndex((byte)StoreInterface.instance.GetCurrentSkin());
				float speedCoefficient = skinDescriptor.speedCoefficient;
				speed *= speedCoefficient;
				CheckPress();
				// At full progress the speed is multiplied by 1.5; the progress moves smoothly between 0
				// and 1 over touchSpeedupSmoothingTime.
				speed = Mathf.Lerp(speed, speed * touchSpeedupMultiplier, m_touchPressedSmoothingProgress);
			}
            Time.timeScale = speed;
		}
    }

    private void OnReset()
    {
        m_remainingRecoveryTime = 0;
    	m_touchPressedSmoothingProgress = 0;
    }

    public void OnPaidSombreroUsage()
    {
        m_remainingRecoveryTime = recoveryTimeSeconds;
    }

    private void CheckPress()
    {
        // Uses SystemTimeProvider rather than the scaled Time.deltaTime, so the smoothing does not
        // speed up with the scale it sets.
        var progressDelta = SystemTimeProvider.Instance.deltaTime / touchSpeedupSmoothingTime;
        if (IsPressed())
        {
            m_touchPressedSmoothingProgress += progressDelta;
        }
        else
        {
            m_touchPressedSmoothingProgress -= progressDelta;
        }
        m_touchPressedSmoothingProgress = Mathf.Clamp01(m_touchPressedSmoothingProgress);
    }

    private bool IsPressed()
    {
        if (!MonoSingleton<Frog>.Instance.isLevelStarted || MonoSingleton<GameMenu>.Instance.GameIsPaused)
        {
            return false;
        }

        // In accelerometer mode any touch or the left button counts; otherwise a second finger or
        // the right button is needed, since one touch steers.
        return MonoSingleton<Frog>.Instance.controlsModeAccelerometer && (Input.touchCount > 0 || Input.GetMouseButton(0))
                        || !MonoSingleton<Frog>.Instance.controlsModeAccelerometer && (Input.touchCount > 1 || Input.GetMouseButton(1));
    }

    public bool IsSpeedup()
    {
        return IsPressed();
    }
}
