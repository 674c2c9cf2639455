/*
 * Sets this object's material to render queue 2800 on Awake.
 */
using UnityEngine;

public class LakeWater : MonoBehaviour
{
    private void Awake()
    {
        renderer.material.renderQueue = 2800;
    }
}
