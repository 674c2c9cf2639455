/*
 * Squared distance between two points on the XZ plane, ignoring height.
 */
using UnityEngine;

public static class VectorUtils
{
    public static float getDistanceSquaredNoY(Vector3 a, Vector3 b)
    {
        return (a.x - b.x) * (a.x - b.x) + (a.z - b.z) * (a.z - b.z);
    }
}
