/*
 * Bobs a board up and down on a sine wave. While attached to the frog it moves the frog instead
 * and splashes at a fixed period. FixedUpdate applies only the change in wave offset, so other
 * motion of the board or its parent is kept.
 */
using UnityEngine;

public class SurfingBoard : MonoBehaviour
{
	[SerializeField]
	private float m_wavePeriodSeconds;
	[SerializeField]                  
	private float m_waveAmplitude;
	[SerializeField]
	private float m_splashPeriodSeconds;

	private Transform m_transform;
	
	protected void Awake()
	{
		m_transform = transform;
	}

	public void AttachToFrog()
	{
		m_transform.parent = Frog.Instance.transform;

        m_frogRigidbody = Frog.Instance.rigidbody;

		m_transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		m_transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

	}

	public void Detach()
	{
        m_frogRigidbody = null;
		m_transform.parent = null;
	}

    private float calculateCurWaveOffset()
    {
        // The offset is A·sin(2π·t/T) measured from the spawn time. With A 0.2 and T 2, it is 0.2
        // after 0.5 s and 0 after 1 s.
        return m_waveAmplitude * Mathf.Sin((Time.time - m_startWaveTime) / m_wavePeriodSeconds * 2 * Mathf.PI);
    }

    protected void Update()
    {
        // m_frogRigidbody serves only as the attached flag here.
        if (m_frogRigidbody != null && Time.time > m_lastSplashTime + m_splashPeriodSeconds)
        {
            m_lastSplashTime = Time.time;
            Water.Instance.Splash(m_transform.position);
        }
    }

    protected void FixedUpdate()
    {
        float prevOffset = m_curWaveOffset;
        m_curWaveOffset = calculateCurWaveOffset();
        // Applying the difference makes the summed moves equal the current offset relative to the
        // position at spawn.
        ApplyWaveOffset(m_curWaveOffset - prevOffset);
    }

    public void OnSpawn()
    {
        // The offset restarts at sin(0) = 0, so the first FixedUpdate moves from a zero baseline.
        m_startWaveTime = Time.time;
        m_curWaveOffset = calculateCurWaveOffset();
        m_lastSplashTime = Time.time;
    }

    public void OnDespawn()
    {
        m_transform.parent = null;
        m_frogRigidbody = null;
    }

    private void ApplyWaveOffset(float deltaOffset)
    {
        if (m_transform.parent == null)
        {
            m_transform.position += new Vector3(0.0f, deltaOffset, 0.0f);
        }
        else
        {
            m_transform.parent.position += new Vector3(0.0f, deltaOffset, 0.0f);
        }
    }

    private Rigidbody m_frogRigidbody;
    private float m_curWaveOffset;
    private float m_startWaveTime;
    private float m_lastSplashTime;
}
