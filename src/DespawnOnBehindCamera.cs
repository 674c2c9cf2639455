/*
 * Hands its GameObject back through Pool.DespawnOrDelete once the main camera's z goes beyond the
 * object's z plus BehindCameraZOffset (default 3), so pooled objects can be reused.
 */
using UnityEngine;

public class DespawnOnBehindCamera : MonoBehaviour // do not subclass with MonoSingleton
{
    public float BehindCameraZOffset = 3f;
    
    private Transform m_thisTransform;
    private Transform m_cameraTransform;
    
    void Awake()
    {
        m_thisTransform = transform;
        m_cameraTransform = Camera.main.transform;
    }

    void Update()
    {
        if (m_cameraTransform.position.z > m_thisTransform.position.z + BehindCameraZOffset)
        {
            Pool.DespawnOrDelete(gameObject);
        }
    }
}
