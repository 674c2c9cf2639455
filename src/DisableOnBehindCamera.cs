/*
 * Once the main camera's z is greater than the object's z plus BehindCameraZOffset, passes the
 * object to ResettableObject.DisableObject; the RequireComponent attribute makes sure that
 * component is always attached.
 */
using UnityEngine;

[RequireComponent(typeof(ResettableObject))]
public class DisableOnBehindCamera : MonoBehaviour // do not subclass with MonoSingleton
{
    public float BehindCameraZOffset = 3f;
    
    private Transform m_transform;
    private Transform m_mainCameraTransform;
    
    void Awake()
    {
        m_transform = transform;
        m_mainCameraTransform = Camera.main.transform;
    }

    void Update()
    {
        if (m_mainCameraTransform.position.z > m_transform.position.z + BehindCameraZOffset)
        {
            ResettableObject.DisableObject(gameObject);
        }
    }
}
