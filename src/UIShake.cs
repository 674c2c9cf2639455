/*
 * Swings a UI transform's local position, scale and z rotation around a captured pose while
 * running. Each of the three has its own switch, speed and amplitude. StartShake captures the pose
 * and start time, Update adds a sine offset of the elapsed time, and StopShake puts the captured
 * pose back.
 */
using UnityEngine;

public class UIShake : MonoBehaviour
{
    [SerializeField]
    private bool linearActive = false;
    [SerializeField]
    private float linearSpeed = 1f;
    [SerializeField]
    private Vector2 linearAmplitude;
    [SerializeField]
    private bool scaleActive = false;
    [SerializeField]
    private float scaleSpeed = 1f;
    [SerializeField]
    private Vector2 scaleAmplitude;
    [SerializeField]
    private bool rotActive = false;
    [SerializeField]
    private float rotSpeed = 1f;
    [SerializeField]
    private float rotAmplitude;

    private bool m_running = false;
    private float m_startTime;
    private Vector3 m_startPos;
    private Vector3 m_startScale;
    private Quaternion m_startRot;
    private Transform m_transform;

    protected void Start()
    {
        m_transform = transform;
        m_startPos = m_transform.localPosition;
        m_startScale = m_transform.localScale;
        m_startRot = m_transform.localRotation;
    }

    /// <summary>
    /// The pose is captured again here, so a shake begun after the object has moved centres on
    /// where it is now. Start must have run first, because the cached transform is read here.
    /// </summary>
    public void StartShake()
    {
        m_startPos = m_transform.localPosition;
        m_startScale = m_transform.localScale;
        m_startRot = m_transform.localRotation;
        m_startTime = Time.time;
        m_running = true;
    }

    public void StopShake()
    {
        m_running = false;

        if (m_transform != null)
        {
            m_transform.localPosition = m_startPos;
            m_transform.localScale = m_startScale;
            m_transform.localRotation = m_startRot;
        }
    }

    protected void Update()
    {
        if (!m_running)
            return;

        float localTime = Time.time - m_startTime;

        if (linearActive)
        {
            // The offset follows sin(speed * t). With an amplitude of (10, 0) and a speed of 2, x
            // swings between -10 and +10 with a period of about 3.14 seconds. The Vector2 converts
            // with z = 0, so depth is untouched.
            Vector3 linearOffset = linearAmplitude * Mathf.Sin(linearSpeed * localTime);
            m_transform.localPosition = m_startPos + linearOffset;
        }

        if (scaleActive)
        {
            Vector3 scaleOffset = scaleAmplitude * Mathf.Sin(scaleSpeed * localTime);

            m_transform.localScale = m_startScale + scaleOffset;
        }

        if (rotActive)
        {
            float deltaRot = rotAmplitude * Mathf.Sin(rotSpeed * localTime);
            Vector3 startRotAngle = m_startRot.eulerAngles;
            m_transform.localRotation = Quaternion.Euler(startRotAngle.x, startRotAngle.y, startRotAngle.z + deltaRot);
        }
    }
}
