/*
 * Keeps a stream of light-ray effects ahead of the main camera along z. Start caches the camera,
 * derives the first spawn z from the prefab's behind-camera offset, sizes the pool and calls
 * OnReset. OnReset rewinds the spawn cursor m_lastSpawnZ and places two early rays through
 * LightRayInitialSpawning. Each frame, SpawnEffects advances the cursor in random steps until it
 * is within SpawnZMin of camera z plus MaxZDistanceFromCam. The component switches itself off when
 * the quality settings disable light rays.
 */
using UnityEngine;

public class LightRaySpawning : MonoBehaviour
{
    public const string INTENSITY_SIN_OFFSET_VALUE_KEY = "_StartValueSin";
    public const string INTENSITY_COS_OFFSET_VALUE_KEY = "_StartValueCos";
	
	public LightRays LightRaysPrefabScript;
	
	public float SpawnZMin = 10;
	public float SpawnZMax = 30;
	public float MaxZDistanceFromCam = 36;

	Transform m_cameraTransform;
	
	float m_initialSpawnZ;

	float m_lastSpawnZ;

	float m_zDistanceSpawnEpsilon;

	PoolCollection m_effectsCollection;

	// Use this for initialization
	void Start()
	{
        // With light rays off the component disables itself before any field is set, so Update
        // does not run with a null camera.
        if (!MonoSingleton<GameQualitySettings>.Instance.EnableLightRays)
        {
            enabled = false;
            return;
        }

        m_cameraTransform = Camera.main.transform;

        float despawnZOffset = LightRaysPrefabScript.GetComponent<DespawnOnBehindCamera>().BehindCameraZOffset;
        m_initialSpawnZ = m_cameraTransform.position.z - despawnZOffset;
        m_zDistanceSpawnEpsilon = SpawnZMin;

        m_effectsCollection = PoolManager.poolCollections["Effects"];
        // The pool size is the span from the despawn point to the look-ahead limit, divided by the
        // smallest step and padded by 1.7. With an offset of 20 and the defaults, (36 + 20) / 10 *
        // 1.7 = 9.52, truncated to 9.
        m_effectsCollection.AddPool(LightRaysPrefabScript.gameObject, (int)((MaxZDistanceFromCam + despawnZOffset) / SpawnZMin * 1.7f));

        OnReset();
	}

	void OnReset()
	{
        // Checked again here, so a reset after light rays are switched off also disables the
        // component.
        if (!MonoSingleton<GameQualitySettings>.Instance.EnableLightRays)
        {
            enabled = false;
            return;
        }

        m_lastSpawnZ = m_initialSpawnZ;

        LightRayInitialSpawning initSpawn = new LightRayInitialSpawning(LightRaysPrefabScript);
        initSpawn.Spawn();
	}
	
	// Update is called once per frame
	void Update()
	{
        SpawnEffects();
	}

	void SpawnEffects()
	{
		float spawnMaxZ = m_cameraTransform.position.z + MaxZDistanceFromCam;
        // Example: camera z 0 and cursor -20 give a gap of 56. Steps of 10 to 30 are added until
        // the gap is 10 or less, so several rays can spawn in one frame.
        while (spawnMaxZ - m_lastSpawnZ > m_zDistanceSpawnEpsilon)
        {
            m_lastSpawnZ += Random.Range(SpawnZMin, SpawnZMax);

            SpawnRays(m_lastSpawnZ);
        }
	}

	void SpawnRays(float zPos)
	{
        Vector3 localPos = LightRaysPrefabScript.transform.localPosition;
        localPos.z = zPos;

        GameObject effect = m_effectsCollection.Spawn(LightRaysPrefabScript.gameObject, localPos, LightRaysPrefabScript.transform.rotation);

        foreach (Transform child in effect.transform)
        {
            //random intensity
            float phase = Random.Range(0, Mathf.PI);
            float sin = Mathf.Sin(phase);
            float cos = Mathf.Cos(phase);

            Material material = child.renderer.material;
            material.SetFloat(INTENSITY_SIN_OFFSET_VALUE_KEY, sin);
            material.SetFloat(INTENSITY_COS_OFFSET_VALUE_KEY, cos);
        }
	}
}
