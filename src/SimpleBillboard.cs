/*
 * Turns this object each frame to align with a camera's rotation, using the main camera if none is
 * assigned.
 */
using UnityEngine;


public class SimpleBillboard : MonoBehaviour
{
    private Transform m_camTransform;
    private Transform m_thisTransform;
    private Vector3 m_directionVector;

    public Camera ReferenceCamera;

    public bool ShowFrontPlane = true;

    void Awake()
    {
        if (ReferenceCamera == null)
            ReferenceCamera = Camera.main;
        m_thisTransform = transform;
        m_camTransform = ReferenceCamera.transform;
        // Back points the object's forward axis at the camera side, so its front plane faces the
        // viewer; forward shows its rear.
        m_directionVector = ShowFrontPlane ? Vector3.back : Vector3.forward;
    }

    void Update()
    {
        m_thisTransform.LookAt(m_thisTransform.position + m_camTransform.rotation * m_directionVector,
            m_camTransform.rotation * Vector3.up);
    }
}
