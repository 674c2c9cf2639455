/*
 * Keeps clouds spawned up to 90 units ahead of the camera in z, one every 5 units, using pooled
 * copies of the serialized prefabs. Awake registers a 27-instance pool per prefab in the Effects
 * collection. Update advances the last spawned z until it reaches the target, placing a random
 * prefab at a random height each time and alternating left and right.
 */
using UnityEngine;

public class CloudsSpawner : MonoBehaviour
{
    private const float SPAWN_Z_AHEAD = 90f;
    private const float SPAWN_Z_BETWEEN = 5f;

    private const float Y_MIN = -15f;
    private const float Y_MAX = -7f;

    private const int POOL_COUNT = 27;

    [SerializeField]
    private Cloud[] cloudPrefabs;

    private PoolCollection m_poolCollection;

    private Transform m_cameraTransform;
    /// <summary>
    /// z of the most recent spawn; OnReset sets it to 0, so spawning restarts from z 0.
    /// </summary>
    private float m_lastSpawnedZ;

    private bool m_spawnToLeft;

    private void Awake()
    {
        m_poolCollection = PoolManager.poolCollections[PoolManager.POOL_COLLECTION_EFFECTS];

        for (int i = 0; i < cloudPrefabs.Length; ++i)
        {
            m_poolCollection.AddPool(cloudPrefabs[i], POOL_COUNT);
        }
    }

    private void Start()
    {
        m_cameraTransform = Camera.main.transform;
        m_lastSpawnedZ = m_cameraTransform.position.z;
    }

    private void OnReset()
    {
        m_lastSpawnedZ = 0;
    }

    // check for spawn all the times
    private void Update()
    {
        float targetZ = m_cameraTransform.position.z + SPAWN_Z_AHEAD;
        // A loop fills every 5-unit slot even after a large jump in z. Example: with the camera at
        // z 0, the first Update spawns 18 clouds at z 5 to 90.
        while (targetZ - m_lastSpawnedZ > 0)
        {
            m_lastSpawnedZ += SPAWN_Z_BETWEEN;
            SpawnCloud(m_lastSpawnedZ);
        }
    }

    private void SpawnCloud(float z)
    {
        Cloud cloudPrefab = GetRandomCloudPrefab();
        // Takes the prefab's x, which Cloud.Init then replaces.
        Vector3 pos = cloudPrefab.transform.position;
        pos.y = Random.Range(Y_MIN, Y_MAX);
        pos.z = z;
        Cloud newCloud = m_poolCollection.Spawn(cloudPrefab, pos);
        newCloud.Init(this.m_spawnToLeft);
        m_spawnToLeft = !m_spawnToLeft;
    }

    private Cloud GetRandomCloudPrefab()
    {
        return cloudPrefabs[Random.Range(0, cloudPrefabs.Length)];
    }
}
