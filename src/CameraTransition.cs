/*
 * Orbits the camera around the target's position into a fixed end pose, then hands control to
 * CameraFollow. Run initialises once and captures per-second rates that bring horizontal distance,
 * height and pitch from the start pose to the finish values over DURATION. LateUpdate then spins
 * the camera about world up at 120° per second and applies those rates. When yaw passes 300°, the
 * camera snaps to the finish pose and CameraFollow.OnTransitionComplete is called.
 */
using U3DXT.Core;
using UnityEngine;

public class CameraTransition : MonoBehaviour
{
    private const float DURATION = 1.5f;

    public Transform m_cachedTransform;
    public Transform targetTransform;

    private readonly Vector3 finishPos = new Vector3(0, 5, -17.6f);
    private readonly Vector3 finishRot = new Vector3(38, 0, 0);

    private bool started;
    
    private float deltaMagPerSecond;
    private float deltaPosYPerSecond;
    private float deltaRotXPerSecond;

    private Vector3 m_targetTransformPos;

    /// <summary>
    /// Init runs once, so the start pose and target position captured on the first Run are reused
    /// by later runs.
    /// </summary>
    private bool m_inited;

    private void Init()
    {
        if (m_inited)
        {
            return;
        }
        m_inited = true;

        m_targetTransformPos = targetTransform.position;
        Vector3 startOffset = m_cachedTransform.position - m_targetTransformPos;
        Vector3 finishOffset = finishPos - m_targetTransformPos;
        // Only the horizontal distance is interpolated here; height gets its own rate.
        startOffset.y = finishOffset.y = 0;

        float initialMagnitude = startOffset.magnitude;
        float targetMagnitude = finishOffset.magnitude;

        // for optimization
        deltaMagPerSecond = (targetMagnitude - initialMagnitude) / DURATION;
        deltaPosYPerSecond = (finishPos.y - m_cachedTransform.position.y) / DURATION;
        deltaRotXPerSecond = (finishRot.x - m_cachedTransform.eulerAngles.x) / DURATION;
    }

    private void OnReset()
    {
        iTween.Stop(gameObject);
        started = false;
    }

    private void LateUpdate()
    {
        if (!started)
        {
            return;
        }

        // Orbit about world up through the stored target position; the negative angle sets the
        // spin direction.
        m_cachedTransform.RotateAround(m_targetTransformPos, Vector3.up, -120 * Time.deltaTime);			
		
		// set Y position
		float yPos = m_cachedTransform.position.y;

		// set direction
		Vector3 dir = m_cachedTransform.position - m_targetTransformPos;
		dir.y = 0;
		float dirMagn = dir.magnitude;
		// Keeps the horizontal direction from the orbit and rescales its length to grow by
		// deltaMagPerSecond per second.
		dir = dir / dirMagn * (dirMagn + deltaMagPerSecond * Time.deltaTime);
        Vector3 newPos = m_targetTransformPos + dir;
        newPos.y = yPos + deltaPosYPerSecond * Time.deltaTime;
        m_cachedTransform.position = newPos;

        // set rotation
        Vector3 euler = m_cachedTransform.eulerAngles;
        euler.x += deltaRotXPerSecond * Time.deltaTime;
        m_cachedTransform.eulerAngles = euler;

        // check for complete
        if (euler.y > 300)
        {
            // Snapping to exact values discards the error built up by the per-frame rate steps.
            m_cachedTransform.position = finishPos;
            m_cachedTransform.eulerAngles = finishRot;

            started = false;

            OnComplete();
        }
    }

    public void Run()
    {
        Init();

        // Stops any iTween running on this object so that no tween moves the camera during the
        // orbit.
        iTween.Stop(gameObject);

        started = true;
    }

    private void OnComplete()
    {
        GetComponent<CameraFollow>().OnTransitionComplete();
    }
}
