/*
 * Moves the camera along behind a target transform once following is enabled. Each LateUpdate
 * waits until the camera is at least distance_z behind the target in z, then switches to follow
 * mode. In follow mode the goal z only ever advances, and the goal x is set to -0.7, 0 or 0.7
 * depending on where the target's x falls against ±1.5. OnTransitionComplete turns following on
 * and starts the frog jumping; OnReset turns following off again. The store methods tween the
 * camera's rotation or position with iTween.
 */
using U3DXT.Core;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Same value as the x rotation that CameraTransition snaps to when it finishes.
    /// </summary>
    public const float ANGLE_X = 38f;

    private const float ANGLE_X_IN_MENU = 23f;
    private const float ANGEL_IN_STORE = 15.7f;

    private const float STORE_TRANSITION_DURATION = 0.6f;
    private const float CLOTHING_STORE_TRANSITION_DURATION = 0.4f;

    /// <summary>
    /// When the target's x is beyond ±1.5, the goal x becomes ±0.7 on the same side; otherwise it
    /// is 0.
    /// </summary>
    private const float MOVE_CAMERA_X_BORDER = 1.5f;
    private const float MOVE_CAMERA_X_TO = 0.7f;

    public bool isEnabled;
    public float transition_z = -5f;

    private bool followMode;
    public Transform target;
    public Transform directionLightTransform;
    /// <summary>
    /// How far behind the target in z the camera aims to stay; it is also the gap at which follow
    /// mode switches on.
    /// </summary>
    public float distance_z;

    /// <summary>
    /// Goal position in follow mode; its y is copied from the camera whenever the goal z is raised.
    /// </summary>
    private Vector3 m_targetPosFollowMode;
	
	// objects caching
	private Transform m_cachedTransform;

    private void Awake()
    {
        m_cachedTransform = transform;
    }

    private void OnReset()
    {
        isEnabled = false;
        followMode = false;
    }

    private void LateUpdate()
    {
        if (!target || !isEnabled)
        {
            return;
        }

        if (!followMode)
        {
            // Before this, the camera is left where it is. Example: with target z 20 and
            // distance_z 8, follow mode begins once the camera's z is 12 or less.
            if (target.position.z - distance_z >= m_cachedTransform.position.z)
            {
                followMode = true;
                m_targetPosFollowMode = new Vector3(m_cachedTransform.position.x, m_cachedTransform.position.y,
                                                         target.position.z - distance_z);
            }
        }

        if (followMode)
        {
            // follow frog z
            float targetPosZ = target.position.z - distance_z;
            // The goal z is only ever raised, so the camera holds its furthest goal rather than
            // moving back if the target moves back.
            if (targetPosZ > m_targetPosFollowMode.z)
            {
                m_targetPosFollowMode = new Vector3(m_cachedTransform.position.x, m_cachedTransform.position.y, targetPosZ);
            }

            // follow frog x
            if (target.position.z - m_cachedTransform.position.z < distance_z)
            {
                if (target.position.x > MOVE_CAMERA_X_BORDER)
                {
                    m_targetPosFollowMode.x = MOVE_CAMERA_X_TO;
                }
                else if (target.position.x < -MOVE_CAMERA_X_BORDER)
                {
                    m_targetPosFollowMode.x = -MOVE_CAMERA_X_TO;
                }
                else
                {
                    m_targetPosFollowMode.x = 0;
                }
            }
            else
            {
                m_targetPosFollowMode.x = 0;
            }

            // lerp to position
            Vector3 pos = m_cachedTransform.position;
            // x closes 2×deltaTime of its gap each frame, while z closes a fixed 10% per frame
            // whatever the frame time. Example: camera z 0 with goal 10 moves to 1.0, then to 1.9.
            pos.x = Mathf.Lerp(pos.x, m_targetPosFollowMode.x,  2 * SystemTimeProvider.Instance.deltaTime);
            pos.z = Mathf.Lerp(pos.z, m_targetPosFollowMode.z, 0.1f);
            m_cachedTransform.position = pos;
        }
    }

    public void OnTransitionComplete()
    {
        isEnabled = true;
        // Requires the target to carry a Frog component. Unparenting the light keeps its world
        // pose but stops it moving with its former parent.
        target.GetComponent<Frog>().StartJumping();
        directionLightTransform.parent = null;
    }

    public void OnStoreOpenInMainMenu()
    {
        // Keeps yaw at 180 and eases the pitch over 0.6 s; the closing method returns to the 23°
        // menu pitch the same way.
        iTween.RotateTo(gameObject, 
                        iTween.Hash("rotation", new Vector3(ANGEL_IN_STORE, 180, 0),
                                                "time", STORE_TRANSITION_DURATION,
                                                "easetype", iTween.EaseType.easeInOutQuad));
    }

    public void OnStoreClosedInMainMenu()
    {
        iTween.RotateTo(gameObject,
                        iTween.Hash("rotation", new Vector3(ANGLE_X_IN_MENU, 180, 0),
                                                "time", STORE_TRANSITION_DURATION,
                                                "easetype", iTween.EaseType.easeInOutQuad));
    }

    public void OnClothingStoreOpen()
    {
        // Moves to fixed world positions over 0.4 s; the close method returns to the other fixed
        // position.
        iTween.MoveTo(gameObject,
                     iTween.Hash("position", new Vector3(0, 1.1f, -10.6f),
                                             "time", CLOTHING_STORE_TRANSITION_DURATION,
                                             "easetype", iTween.EaseType.easeInOutQuad));
    }

    public void OnClothingStoreClose()
    {
        iTween.MoveTo(gameObject,
                      iTween.Hash("position", new Vector3(0, 1.32f, -9.2f),
                                              "time", CLOTHING_STORE_TRANSITION_DURATION,
                                              "easetype", iTween.EaseType.easeInOutQuad));
    }
}
