/*
 * Places two light-ray effects from the "Effects" pool at random z between -18 and -13, copying
 * the prefab's local x, y and rotation. Each child renderer also gets a random starting point in
 * its intensity cycle.
 */
using UnityEngine;

public class LightRayInitialSpawning
{
    const int COUNT = 2;
    const float SPAWN_Z_MIN = -18;
    const float SPAWN_Z_MAX = -13;

    LightRays m_lightRaysPrefab;

    public LightRayInitialSpawning(LightRays prefab)
    {
        m_lightRaysPrefab = prefab;
    }

    public void Spawn()
    {
        Quaternion prefabRot = m_lightRaysPrefab.transform.rotation;

        for (int i = 0; i < COUNT; ++i)
        {
            SpawnLightRays(prefabRot);
        }
    }

    void SpawnLightRays(Quaternion prefabRot)
    {
        Vector3 localPos = m_lightRaysPrefab.transform.localPosition;
        localPos.z = Random.Range(SPAWN_Z_MIN, SPAWN_Z_MAX);

        GameObject effect = PoolManager.poolCollections["Effects"].Spawn(m_lightRaysPrefab.gameObject, localPos, prefabRot);

        foreach (Transform child in effect.transform)
        {
            //random intensity
            float phase = Random.Range(0, Mathf.PI);
            // A phase from 0 to π gives a sine from 0 up to 1 and back, and a cosine from 1 down
            // to -1; the pair is written to each child's material.
            float sin = Mathf.Sin(phase);
            float cos = Mathf.Cos(phase);

            Material material = child.renderer.material;
            material.SetFloat("_StartValueSin", sin);
            material.SetFloat("_StartValueCos", cos);
        }

        //new behind camera position
        DespawnOnBehindCamera despawnOnBehind = effect.GetComponent<DespawnOnBehindCamera>();
        // The offset is set on the spawned instance, not on the prefab that LightRaySpawning reads
        // its own offset from.
        despawnOnBehind.BehindCameraZOffset = 27;
    }
}
