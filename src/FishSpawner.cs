/*
 * Keeps fish packs in a band ahead of the main camera. Init adds a despawn-behind-camera component
 * to the pack prefab and fills a pool of 15. FixedUpdate spawns pooled packs at random x and y, 2
 * to 5 units apart in z, until the frontier is 30 units ahead of the camera. Packs add and remove
 * themselves in the linked list through OnEnable and OnDisable, and both ScareFishesFrom overloads
 * pass the call on to every registered pack.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishSpawner : MonoSingleton<FishSpawner>
{
    public FishPack fishPackPrefab;

    public float leaveMetersBehind = 5f;
    public float spawnMetersAhead = 30f;

    private LinkedList<FishPack> m_spawnedPacks = new LinkedList<FishPack>();

    private Transform m_mainCameraTransform;
    private PoolCollection m_poolCollection;

    private const int INIT_POOL_COUNT = 15;
    private const float DISTANCE_BETWEEN_MIN = 2f;
    private const float DISTANCE_BETWEEN_MAX = 5f;

    /// <summary>
    /// Packs are placed from -1.8 to 2 in x and from -0.6 to -0.21 in y.
    /// </summary>
    private const float POSITION_X_MIN = -1.8f;
    private const float POSITION_X_MAX = 2f;

    private const float POSITION_Y_MIN = -0.6f;
    private const float POSITION_Y_MAX = -0.21f;

    /// <summary>
    /// The z of the last spawned pack; new packs are placed after it.
    /// </summary>
    private float m_lastPositionZ;

    /// <summary>
    /// you shouldn't rely on this because it won't be called every next run
    ///  (
    /// The Start is not called again.
    /// This object is not being persisted through Application.LoadLevel(). 
    /// It will be destroyed when a new level is loaded.
    ///  )
    /// </summary>
    public override void Init()
    {
        base.Init();

        if (fishPackPrefab == null)
        {
            throw new System.ArgumentNullException("fishPackPrefab");
        }

        m_mainCameraTransform = Camera.mainCamera.transform;

        InitPools();
    }

    private void OnReset()
    {
        // Setting the frontier back to 0 makes the next FixedUpdate fill the band again from z 0
        // up to the camera's z plus spawnMetersAhead.
        m_lastPositionZ = 0;
    }

    private void InitPools()
    {
        m_poolCollection = PoolManager.poolCollections["Fishes"];
        EnsureDespawnOnBehindCamera(fishPackPrefab.gameObject);
        m_poolCollection.AddPool(fishPackPrefab.gameObject, INIT_POOL_COUNT);
    }

    private void EnsureDespawnOnBehindCamera(GameObject prefab)
    {
        // The component is added to the prefab itself, so every pooled copy has it. The offset is
        // only set when the component is added here.
        if (prefab.GetComponent<DespawnOnBehindCamera>() == null)
        {
            DespawnOnBehindCamera script = prefab.AddComponent<DespawnOnBehindCamera>();
            script.BehindCameraZOffset = leaveMetersBehind;
        }
    }

    
	void FixedUpdate ()
    {
        // Can spawn many packs in one step. With the camera at 0 and a frontier of 0, it takes
        // about 6 to 15 packs (30/5 to 30/2) to reach 30.
        while (m_lastPositionZ < m_mainCameraTransform.position.z + spawnMetersAhead)
        {
            float zOffset = Random.Range(DISTANCE_BETWEEN_MIN, DISTANCE_BETWEEN_MAX);
            m_lastPositionZ += zOffset;

            float xOffset = Random.Range(POSITION_X_MIN, POSITION_X_MAX);
            float yOffset = Random.Range(POSITION_Y_MIN, POSITION_Y_MAX);
            Vector3 lastPosition = new Vector3(xOffset, yOffset, m_lastPositionZ);

            m_poolCollection.Spawn<FishPack>(fishPackPrefab, lastPosition, Quaternion.identity);
        }
	}

    public void ScareFishesAddPack(FishPack pack)
    {
        m_spawnedPacks.AddLast(pack);
    }

    public void ScareFishesRemovePack(FishPack pack)
    {
        // LinkedList.Remove removes the first matching node, found by a linear search.
        m_spawnedPacks.Remove(pack);
    }

    public void ScareFishesFrom(Ray ray, Vector3 point)
    {
        foreach (var pack in m_spawnedPacks)
        {
            pack.ScareFishesFrom(ray, point);
        }
    }

    public void ScareFishesFrom(Vector3 point, bool bigRadius = false)
    {
        foreach (var pack in m_spawnedPacks)
        {
            pack.ScareFishesFrom(point, bigRadius);
        }
    }
}
