/*
 * Destroys its GameObject once the main camera's z passes the object's z plus BehindCameraZOffset;
 * for example, an object at z 10 is destroyed when the camera is past 13.
 */
using UnityEngine;

public class DeleteOnBehindCamera : MonoBehaviour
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
            Destroy(gameObject);
        }
    }
}
