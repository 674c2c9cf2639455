/*
 * Interpolates each Euler component separately with Mathf.LerpAngle, so each axis takes the
 * shortest way around 360 degrees.
 */
using UnityEngine;

public static class MathfUtils
{
    public static Vector3 LerpAngle(Vector3 from, Vector3 to, float t)
    {
        return new Vector3(
            Mathf.LerpAngle(from.x, to.x, t),
            Mathf.LerpAngle(from.y, to.y, t),
            Mathf.LerpAngle(from.z, to.z, t)
        );
    }
}
