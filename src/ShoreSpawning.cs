/*
 * Keeps four lanes of shore decoration filled up to spawnMetersAhead beyond the camera: grass or
 * cattail on each side at a fixed 0.6 spacing, and floating plants on each side at 4 to 6 unit
 * spacing. Each lane remembers its last z and spawns in FixedUpdate until it passes the camera's
 * reach, so a large camera jump yields several objects in one step. Every x is shifted by
 * RiverbedModifier to follow the bent riverbed. Removal is left to a DespawnOnBehindCamera
 * component put on each prefab, and the two Despawn methods clear plants or grass near a point.
 */
using UnityEngine;

// Spawns shore vegetation, including:
// - grass
// - cattail
// - floating plants
// Random rotation
public class ShoreSpawning : MonoSingleton<ShoreSpawning> {
    private const int INIT_POOLS_GRASS_COUNT = 250; // both for grass and cattail
    private const int INIT_POOLS_PLANTS_COUNT = 10;
    private const float DISTANCE_BETWEEN_GRASS = 0.6f;
    private const float DISTANCE_BETWEEN_PLANTS = 5;
    private const float DISTANCE_BETWEEN_PLANTS_CORRECTION = 1;
    private const float GRASS_RANDOM_X_FROM = 2.8f;
    private const float GRASS_RANDOM_X_TO = 3.7f;
    private const float PLANTS_RANDOM_X_FROM = 3.7f;
    private const float PLANTS_RANDOM_X_TO = 6;
    private const float SPAWN_START_FROM = 2;
    
    public float cattailProbability = 0.2f;
    public GameObject cattailPrefab;
    public GameObject grassPrefab;
    public float spawnMetersAhead = 35;
    public float leaveMetersBehind = 2;
    public GameObject[] plantPrefabs;
    
    private float m_grassLastLeftZ = SPAWN_START_FROM;
    private float m_grassLastRightZ = SPAWN_START_FROM;
    private float m_plantsLastLeftZ = SPAWN_START_FROM;
    private float m_plantsLastRightZ = SPAWN_START_FROM;
    
    private Transform m_mainCameraTransform;
    private PoolCollection m_shoreGrassPoolCollection;
    private PoolCollection m_shorePlantsPoolCollection;
    
    public override void Init() {
        base.Init();
        m_mainCameraTransform = Camera.mainCamera.transform;
        InitPools();
        MonoSingleton<Water>.Instance.OnShoreEnabled();
	    OnReset();
    }
    
    void OnReset() {
        // Lanes restart at z 2, so after a reset the next FixedUpdate refills everything from
        // there to the camera's reach.
        m_grassLastLeftZ = SPAWN_START_FROM;
        m_grassLastRightZ = SPAWN_START_FROM;
        m_plantsLastLeftZ = SPAWN_START_FROM;
        m_plantsLastRightZ = SPAWN_START_FROM;
    }
    
    private void InitPools() {
		m_shoreGrassPoolCollection = PoolManager.poolCollections[PoolManager.POOL_COLLECTION_SHORE_GRASS];
		m_shorePlantsPoolCollection = PoolManager.poolCollections[PoolManager.POOL_COLLECTION_SHORE_PLANTS];
		
		EnsureDespawnOnBehindCamera(cattailPrefab);
		// With the default probability 0.2, the grass collection is given 50 cattail and 200 grass
		// instances up front.
		m_shoreGrassPoolCollection.AddPool(cattailPrefab, Mathf.RoundToInt(
			INIT_POOLS_GRASS_COUNT * cattailProbability));
		EnsureDespawnOnBehindCamera(grassPrefab);
		m_shoreGrassPoolCollection.AddPool(grassPrefab, Mathf.RoundToInt(
			INIT_POOLS_GRASS_COUNT * (1 - cattailProbability)));
		
		foreach (GameObject plantPrefab in plantPrefabs) {
			EnsureDespawnOnBehindCamera(plantPrefab);
			m_shorePlantsPoolCollection.AddPool(plantPrefab, INIT_POOLS_PLANTS_COUNT);
		}
    }
	
	private void EnsureDespawnOnBehindCamera(GameObject prefab) {
		// The component goes onto the prefab itself, so every spawned copy carries it; a prefab
		// that already has one keeps its own offset.
		if (prefab.GetComponent<DespawnOnBehindCamera>() == null) {
			DespawnOnBehindCamera despawn = prefab.AddComponent<DespawnOnBehindCamera>();
			despawn.BehindCameraZOffset = leaveMetersBehind;
		}
	}
	
	void FixedUpdate() {
		SpawnGrass(true, ref m_grassLastLeftZ);
		SpawnGrass(false, ref m_grassLastRightZ);
		SpawnPlants(true, ref m_plantsLastLeftZ);
		SpawnPlants(false, ref m_plantsLastRightZ);
	}
	
	// init in pools and add to game
	private void SpawnGrass(bool toLeftSide, ref float lastPositionZ) {
		// With the camera at z 0 and a lane at 2, one call spawns about 55 grass pieces, ending
		// near z 35.
		while (lastPositionZ < m_mainCameraTransform.position.z + spawnMetersAhead) {
			GameObject prefab;
			if (Random.value < cattailProbability) {
				prefab = cattailPrefab;
			} else {
				prefab = grassPrefab; 
			}
		
			lastPositionZ += DISTANCE_BETWEEN_GRASS;
			Vector3 position = new Vector3(GetRandomGrassPositionX(toLeftSide, lastPositionZ),
				0, lastPositionZ);
			Quaternion rotation = GetRandomRotation();
			m_shoreGrassPoolCollection.Spawn(prefab, position, rotation);
		}
	}
	
	// init in pools and add to game
	private void SpawnPlants(bool toLeftSide, ref float lastPositionZ) {
		while (lastPositionZ < m_mainCameraTransform.position.z + spawnMetersAhead) {
			// Integer Random.Range excludes the length, so any prefab can be picked; an empty
			// array throws here.
			GameObject prefab = plantPrefabs[Random.Range(0, plantPrefabs.Length)];
		
			// Spacing is 5 plus or minus 1, so plants land 4 to 6 units apart.
			lastPositionZ += DISTANCE_BETWEEN_PLANTS + Random.Range(
				-DISTANCE_BETWEEN_PLANTS_CORRECTION, DISTANCE_BETWEEN_PLANTS_CORRECTION);
			Vector3 position = new Vector3(GetRandomPlantPositionX(toLeftSide, lastPositionZ), 
				0, lastPositionZ);
			Quaternion rotation = GetRandomRotation();
			m_shorePlantsPoolCollection.Spawn(prefab, position, rotation);
		}
	}
	
	private float GetRandomPlantPositionX(bool toLeftSide, float z) {
		float x = Random.Range(PLANTS_RANDOM_X_FROM, PLANTS_RANDOM_X_TO);
		if (toLeftSide) x = -x;
		// Needs a spawned riverbed covering z, otherwise GetHorizontalModifier throws.
		x += RiverbedModifier.GetHorizontalModifier(x, z);
		return x;
	}
	
	private float GetRandomGrassPositionX(bool toLeftSide, float z) {
		float x = Random.Range(GRASS_RANDOM_X_FROM, GRASS_RANDOM_X_TO);
		if (toLeftSide) x = -x;
		x += RiverbedModifier.GetHorizontalModifier(x, z);
		return x;
	}
	
	private Quaternion GetRandomRotation() {
		// Only yaw is random, so pieces stay upright.
		return Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
	}
	
	public void DespawnAllPlantsAroundPoint(Vector3 point, float radius) {
		// Squared distances in the ground plane avoid a square root, and height differences are
		// ignored.
		float radiusSquared = radius * radius;
		System.Collections.Generic.ICollection<PoolDetector> detectors = m_shorePlantsPoolCollection.GetActiveObjects();
		foreach (PoolDetector detector in detectors) {
			float distanceSquared = VectorUtils.getDistanceSquaredNoY(point, detector.transform.position);
			if (distanceSquared <= radiusSquared) {
				detector.pool.Deactivate(detector);
			}
		}
	}

	public void DespawnAllGrassAroundPoint(Vector3 point, float radius) {
		float radiusSquared = radius * radius;
		System.Collections.Generic.ICollection<PoolDetector> detectors = m_shoreGrassPoolCollection.GetActiveObjects();
		foreach (PoolDetector detector in detectors) {
			float distanceSquared = VectorUtils.getDistanceSquaredNoY(point, detector.transform.position);
			if (distanceSquared <= radiusSquared) {
				detector.pool.Deactivate(detector);
			}
		}
	}
}
