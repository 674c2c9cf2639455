/*
 * Keeps this object one unit from its parent on the line toward the main camera, recomputed each
 * frame, so it sits between the parent and the camera.
 */
using UnityEngine;

public class GlowEffectController : MonoBehaviour
{
	private Transform m_transform;
	private Transform m_parentTransform;
	private Transform m_mainCameraTransform;

    private void Start()
    {
		m_mainCameraTransform = Camera.main.transform;
		m_transform = transform;
		m_parentTransform = m_transform.parent;
    }

    // Update is called once per frame
    void Update ()
	{	
		AdjustGlowPosition();
	}

	private void AdjustGlowPosition()
	{
		Vector3 dir = (m_mainCameraTransform.position - m_parentTransform.position).normalized;
		m_transform.position = m_parentTransform.position + dir;
	}
}
