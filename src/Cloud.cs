/*
 * Keeps a cloud off to one side of the main camera, with its x set by its z distance to the camera
 * so that nearer clouds sit further out. Init records the side and snaps x; Update eases the
 * unsigned x toward the formula value, mirrors it for left clouds, and scales the cloud with
 * distance.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
    private const float DIST_FROM_CAMERA_MAX = 70;
    private const float DIST_FROM_CAMERA_MIN = 55;

    private const float X_AT_MAX_DIST = 3f;
    private const float X_AT_MIN_DIST = 30f;

    private const float SCALE_ONE_AT_DIST = 5f;

    private const float SPEED_COEFF = 10f;
    
    private Transform m_transform;
    private Transform m_mainCameraTransform;

    private bool m_onLeft;

    private float m_targetXPos;

    private void Awake()
    {
        m_transform = transform;
    }

    public void Init(bool onLeft)
    {
        m_onLeft = onLeft;

        if (m_mainCameraTransform == null)
        {
            m_mainCameraTransform = Camera.main.transform;
        }

        Vector3 pos = m_transform.position;
        float zDelta = m_transform.position.z - m_mainCameraTransform.position.z;
        pos.x = GetXPosFromZToCameraDist(zDelta);
        m_transform.position = pos;
    }

    // add speed, scale
    private void Update()
    {
        Vector3 pos = m_transform.position;
        float zDelta = m_transform.position.z - m_mainCameraTransform.position.z;
        float newXPos = GetXPosFromZToCameraDist(zDelta);
        float initialXPos = Mathf.Abs(pos.x);
        // Works on the unsigned x and closes deltaTime×5 of the gap each frame; the sign for the
        // side is applied afterwards.
        pos.x = initialXPos + (newXPos - initialXPos) / 2f * Time.deltaTime * SPEED_COEFF;
        if (m_onLeft)
        {
            pos.x *= -1f;
        }
        m_transform.position = pos;

        // Scale is 1 at 5 units away; for example, 60 units away gives scale 12.
        float scale = zDelta / SCALE_ONE_AT_DIST;
        m_transform.localScale = new Vector3(scale, scale, scale);
    }

    private static float GetXPosFromZToCameraDist(float zDelta)
    {
        // Linear map: zDelta 70 gives x 3, and zDelta 55 gives 30/55×15 + 3 ≈ 11.2, so x grows as
        // the cloud gets closer.
        return -X_AT_MIN_DIST / DIST_FROM_CAMERA_MIN * (zDelta - DIST_FROM_CAMERA_MAX) + X_AT_MAX_DIST;
    }
}
