/*
 * Moves one fish around its pack in the parent's local space. It picks random target points on a
 * ring of radius 0.5 to 1.5 in the xz plane, turns toward them at a limited rate that depends on
 * speed, and eases its speed toward a randomly chosen value. FindNextPoint chooses a new target
 * and speed when the fish gets close to its target or after 2 seconds. The scare methods check a
 * distance and then send the fish 3 to 4 units away from the disturbance at up to nine times its
 * speed; the next FindNextPoint brings the speed back down.
 */
using UnityEngine;

public class Fish : MonoBehaviour
{
    private const float MAX_PACK_RADIUS = 1.5f;

    private const float SPEED_MIN = 0.1f;
    private const float SPEED_MAX = 0.5f;

    private const float SCALE_MIN = 1f;
    private const float SCALE_MAX = 1.5f;

    private const float TURNING_SPEED_COEFF = 3f;
    private const float NEXT_POINT_MIN_DISTANCE = 0.5f;
    private const float FIND_NEXT_POINT_AT_DISTANCE_FROM_TARGET = 1.0f;
    
    private const float SCARE_EFFECT_RADIUS = 0.3f;
    private const float SCARE_EFFECT_DISTANCE_MIN = 3f;
    private const float SCARE_EFFECT_DISTANCE_MAX = 4f;
    private const float SCARE_EFFECT_SPEED_MULTIPLIER = 3f;

    private Vector3 m_movingTo;
    private float m_movingSpeed;
    /// <summary>
    /// The smoothed speed actually used for movement; it follows m_movingSpeed a bit each frame.
    /// </summary>
    private float m_lastSpeed;

    private Transform m_transform;

    private float m_foundPointAtTime;
    private const float MAX_TIME_BETWEEN_POINTS = 2f;

    void Awake()
    {
        m_transform = transform;
    }
    
	// Use this for initialization
	void Start () {
        // The first target becomes the spawn point. The second call picks a target at least 0.5
        // away, so the fish starts with a direction to swim in.
        FindNextPoint();
        m_transform.localPosition = m_movingTo;
        m_transform.localEulerAngles = new Vector3(0, Random.Range(0, 360), 0);

        float randScale = Random.Range(SCALE_MIN, SCALE_MAX);
        m_transform.localScale = new Vector3(randScale, randScale, randScale);

        // dirty trick to give it a dir
        FindNextPoint();
        m_lastSpeed = m_movingSpeed; // no deceleration
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A delta time of zero, as when the game is paused, would divide nothing useful, so the
        // frame is skipped.
        if (Mathf.Approximately(Time.deltaTime, 0))
        {
            return;
        }

        // The heading in the parent's space, the same space as m_movingTo.
        Vector3 curDir = m_transform.parent.InverseTransformDirection(m_transform.forward);
        curDir.Normalize();

        Vector3 dirToNext = m_movingTo - m_transform.localPosition; // vector from current position to movingTo
        float sqrDistanceToMove = dirToNext.sqrMagnitude;

        // The limit of 1 is compared with the squared distance, so a new target is chosen within 1
        // unit, or after 2 seconds of real time.
        if (sqrDistanceToMove <= FIND_NEXT_POINT_AT_DISTANCE_FROM_TARGET || m_foundPointAtTime + MAX_TIME_BETWEEN_POINTS < Time.realtimeSinceStartup)
        {
            FindNextPoint();
        }
        else
        {
            dirToNext.Normalize();
            
            float angle = Vector3.Angle(curDir, dirToNext);
            // Each frame closes 1/1.2 of the gap: with a last speed of 1.5 and a target speed of
            // 0.5, the speed becomes 1.5 - 0.833 = 0.667.
            float speedDelta = (m_movingSpeed - m_lastSpeed) / 1.2f;
            float speed = m_lastSpeed + speedDelta;

            m_lastSpeed = speed;

            if (!Mathf.Approximately(angle, 0f))
            {
                float cornerPower;

                // Small errors turn slowly: 10° gives 1/11 and 19.9° gives about 0.91, while 20°
                // or more gives full power.
                if (angle < 20f)
                {
                    cornerPower = 1f / (21f - angle);
                }
                else
                {
                    cornerPower = 1;
                }

                Vector3 axis = Vector3.Cross(curDir, dirToNext);
                // Keeps only the y part of the axis, so the fish only yaws. Normalizing turns it
                // into plus or minus up, which sets the turn direction.
                axis.x = axis.z = 0;
                axis.Normalize();

                float maxDegForward = Vector3.Angle(curDir, dirToNext);
                // The turn in degrees is speed² × 3 × dt × power, and never more than the
                // remaining angle. For example, a speed of 0.5 and dt 0.02 at 30° turns 0.015°
                // this frame.
                maxDegForward = Mathf.Min(maxDegForward, speed * speed * TURNING_SPEED_COEFF * Time.deltaTime * cornerPower);

                m_transform.RotateAroundLocal(axis, maxDegForward);
            }

            // The fish moves along its current heading, not straight at the target, so its path
            // curves.
            m_transform.localPosition += curDir * speed * Time.deltaTime;
        }
	}

    public void ScareFishFrom(Ray ray, Vector3 point)
    {
        float sqrDistance = DistanceToRaySqr(ray, m_transform.position);

        // Compares squared distances to the ray's line with a radius of 0.3.
        if (sqrDistance > SCARE_EFFECT_RADIUS * SCARE_EFFECT_RADIUS)
        {
            return;
        }

        Scare(point);
    }

    public void ScareFishFrom(Vector3 point, bool bigRadius)
    {
        Vector3 dist = point - m_transform.position;
        dist.y = 0;
        float sqrDistance = dist.sqrMagnitude;

        // Only horizontal distance counts. The radius is 0.3, or 1.5 when bigRadius is set, since
        // 25 is 5².
        if (sqrDistance > SCARE_EFFECT_RADIUS * SCARE_EFFECT_RADIUS * (bigRadius ? 25f : 1f))
        {
            return;
        }

        Scare(point, bigRadius);
    }

    private void Scare(Vector3 point, bool bigSplash = false)
    {
        Vector3 pos = m_transform.localPosition;
        Vector3 localPoint = m_transform.parent.InverseTransformPoint(point);

        // increase speed 
        m_movingSpeed *= SCARE_EFFECT_SPEED_MULTIPLIER * (bigSplash ? 3 : 1);
        m_lastSpeed = m_movingSpeed;

        // start moving in opp dir
        Vector3 fleeDirection = pos - localPoint; // in local space
        fleeDirection.Normalize();

        float targetDistance = Random.Range(SCARE_EFFECT_DISTANCE_MIN, SCARE_EFFECT_DISTANCE_MAX);

        // The new target lies 3 to 4 units beyond the fish, on the line from the disturbance
        // through the fish, so the fish swims away until the 2-second timeout or until it comes
        // within 1 unit of the target.
        m_movingTo = fleeDirection * targetDistance + pos;
    }

    private static float DistanceToRay(Ray ray, Vector3 point)
    {
        return Mathf.Sqrt(DistanceToRaySqr(ray, point));
    }

    private static float DistanceToRaySqr(Ray ray, Vector3 point)
    {
        // |d × (p - o)|² is the squared distance from p to the ray's line when d has unit length;
        // points behind the origin are measured the same way.
        return Vector3.Cross(ray.direction, point - ray.origin).sqrMagnitude;
    }

    /// <summary>
    /// Sets velocity and movingPos
    /// </summary>
    private void FindNextPoint()
    {
        m_movingSpeed = Random.Range(SPEED_MIN, SPEED_MAX);
        // Caps the smoothed speed at 1 so that a scare burst fades quickly once a new target is
        // chosen.
        if (m_lastSpeed > 1f)
        {
            m_lastSpeed = 1f;
        }

        Vector3 pos = m_transform.localPosition;
        float distanceToMoveSqr;

        do 
        {
            float randRadius = Random.Range(0.5f, MAX_PACK_RADIUS);
            // With int arguments Random.Range gives whole degrees from 0 to 359.
            float randAngle = Random.Range(0, 360);
            m_movingTo = PolarToDecartCoords(randRadius, randAngle);
            distanceToMoveSqr = (pos - m_movingTo).sqrMagnitude;
        }
        while (distanceToMoveSqr < NEXT_POINT_MIN_DISTANCE * NEXT_POINT_MIN_DISTANCE);

        m_foundPointAtTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Angle 0 points along +z and 90° along +x; for example, radius 1 at 90° gives (1, 0, 0).
    /// </summary>
    private static Vector3 PolarToDecartCoords(float radius, float angle)
    {
        float radAngle = angle * Mathf.Deg2Rad;

        return new Vector3(
            radius * Mathf.Sin(radAngle),
            0f,
            radius * Mathf.Cos(radAngle)
        );
    }
}
