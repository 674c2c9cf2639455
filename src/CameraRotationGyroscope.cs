/*
 * Rolls the camera about its z axis from the device accelerometer, but only while the level is
 * started. Raw acceleration goes through a first order low-pass filter, is turned into a signed
 * roll angle, is clamped to ±MaxCameraAngle, and the camera eases toward it with LerpAngle.
 */
using UnityEngine;

public class CameraRotationGyroscope : MonoBehaviour
{
    public float AccelerometerUpdateInterval = 1.0f / 60.0f;
    public float LowPassKernelWidthInSeconds = 0.3f;
    public float MaxCameraAngle = 75f;
    public float CameraAngleSmoothing = 0.03f;

    // The basis of the algorithm used here is a simple first order lowpass filter.
    private float m_lowPassFilterFactor;
    private Vector3 m_lowPassValue = Vector3.zero;

    private Transform m_cachedTransform;

    void Start()
    {
        m_cachedTransform = transform;

        // With the defaults, (1/60)/0.3 ≈ 0.056, so each Update moves the filtered value about
        // 5.6% toward the new reading.
        m_lowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds; // tweakable
        m_lowPassValue = Input.acceleration;
    }

    void Update()
    {
        if (MonoSingleton<Frog>.Instance.isLevelStarted)
        {
            m_lowPassValue = Vector3.Lerp(m_lowPassValue, Input.acceleration, m_lowPassFilterFactor);
            Vector3 acceleration = m_lowPassValue;

            Quaternion rot = Quaternion.FromToRotation(Vector3.down, acceleration);
            float angle = rot.eulerAngles.z;
            // eulerAngles are in 0–360, so values above 180 are mapped to negatives (350 → -10)
            // before the symmetric clamp.
            if (angle > 180) angle -= 360;

            angle = Mathf.Clamp(angle, -MaxCameraAngle, MaxCameraAngle);

            Vector3 euler = m_cachedTransform.eulerAngles;
            // Negated so the camera rolls against the measured tilt; LerpAngle takes the short way
            // across 0/360.
            euler.z = Mathf.LerpAngle(euler.z, -angle, CameraAngleSmoothing);
            m_cachedTransform.eulerAngles = euler;
        }
    }
}
