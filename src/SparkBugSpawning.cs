/*
 * Keeps a band ahead of the main camera filled with pooled bugs. Start disables the component when
 * quality settings turn bugs off. Otherwise it caches the camera, computes the starting spawn z
 * and the minimum gap worth filling, pre-sizes the pool, then calls OnReset. OnReset spawns the
 * initial batch. Each Update fills the z range from m_lastSpawnZ to the camera z plus
 * MaxZDistanceFromCam. The number of bugs is proportional to that range's length, and the covered
 * edge then moves forward.
 */
using UnityEngine;

public class SparkBugSpawning : MonoBehaviour
{
	public float MaxZDistanceFromCam = 36.0f;
	public float InitialZDistanceFromCam = 6.0f;

	/// <summary>
	/// Bugs per unit of z distance; each fill draws a density between these two values.
	/// </summary>
	public float SpawnZMinDensity = 1.0f;
	public float SpawnZMaxDensity = 3.0f;

	public float SpawnXRange = 2.5f;
	public float SpawnYMin = 0.5f;
	public float SpawnYMax = 1.7f;

	public float ScaleRangeCoeff = 0.25f;

	public float RandomizeAlphaCoeff = 0.25f;
	public bool RandomizeAlpha = false;

	public SparkBug sparkBugPrefabScript;

	private Transform m_cameraTransform;
	private float m_initialSpawnZ;
	private float m_lastSpawnZ;
	private float m_zDistanceSpawnEpsilon;
	private PoolCollection m_effectsCollection;

	void Start()
	{
		GameQualitySettings genericQualitySettings = GameQualitySettings.Instance;
		if ( !genericQualitySettings.EnableSparkBugs )
		{
			enabled = false;
			return;
		}

		m_cameraTransform = Camera.main.transform;
		float ResetDistance = sparkBugPrefabScript.GetComponent< DespawnOnBehindCamera >().BehindCameraZOffset;
		// The band starts behind the camera by the prefab's despawn offset: camera z 0 with offset
		// 27 gives 0 + 6 - 27 = -21.
		m_initialSpawnZ = m_cameraTransform.position.z + InitialZDistanceFromCam - ResetDistance;
		float avgSpawnDensity = ( SpawnZMinDensity + SpawnZMaxDensity ) / 2.0f;
		// With densities 1 and 3 the average is 2, so a fill waits until at least 0.5 units are
		// uncovered, about one bug.
		m_zDistanceSpawnEpsilon = 1.0f / avgSpawnDensity;
		m_effectsCollection = PoolManager.poolCollections[ PoolManager.POOL_COLLECTION_EFFECTS ];

		// Since we're mainly relying on pooling, pre-allocate pool basing on distance my multiplying with avg spawn density
		m_effectsCollection.AddPool( sparkBugPrefabScript.gameObject, (int)( avgSpawnDensity * ( MaxZDistanceFromCam + ResetDistance ) * 1.75f  ) );

		OnReset();
	}


	void OnReset()
	{
		GameQualitySettings genericQualitySettings = GameQualitySettings.Instance;
		// The same check is repeated because OnReset can run again after Start, when the quality
		// setting may differ.
		if ( !genericQualitySettings.EnableSparkBugs )
		{
			enabled = false;
			return;
		}

		// Rewinding the covered edge makes the next Update refill the whole band from the initial
		// z.
		m_lastSpawnZ = m_initialSpawnZ;

		SparkBugInitialSpawning script = new SparkBugInitialSpawning( sparkBugPrefabScript );
		script.Spawn();
	}

	void Update()
	{
		SpawnEffects();
	}

	private void SpawnEffects()
	{
		// if z dist beetween last spawn z > z dist epsilon do
		float maxZ = m_cameraTransform.position.z + MaxZDistanceFromCam;
		float uncoveredZ = maxZ - m_lastSpawnZ;
		if( uncoveredZ < m_zDistanceSpawnEpsilon )
			return;

		// The count scales with uncovered length: 10 uncovered units with densities 1 to 3 gives
		// 10 to 30 bugs.
		int spawnCount = Mathf.RoundToInt( UnityEngine.Random.Range( uncoveredZ * SpawnZMinDensity, uncoveredZ * SpawnZMaxDensity ) );
		for( int i = 0; i < spawnCount; ++i )
		{
			SpawnSparkBug( m_lastSpawnZ, maxZ );
		}

		// The edge advances even when the rounded count is zero, so that stretch stays empty.
		m_lastSpawnZ = maxZ;
	}

	// ------------------------------------------------------------------------
	private void SpawnSparkBug( float minZ, float MaxZ )
	{
		Vector3 pos = new Vector3(
			UnityEngine.Random.Range( -SpawnXRange, SpawnXRange ),
			UnityEngine.Random.Range( SpawnYMin, SpawnYMax ),
			UnityEngine.Random.Range( minZ, MaxZ ) );

		GameObject obj = m_effectsCollection.Spawn( sparkBugPrefabScript.gameObject, pos, sparkBugPrefabScript.transform.rotation );

		// Randomize scale
		Transform objTransform = obj.transform;
		float defScale = sparkBugPrefabScript.m_transform.localScale.x;
		float scale = UnityEngine.Random.Range( defScale * ( 1.0f - ScaleRangeCoeff ), defScale * ( 1.0f + ScaleRangeCoeff ) );
		objTransform.localScale = new Vector3( scale, scale, 1.0f );
		
		// Config prefab script
		SparkBug script = obj.GetComponent< SparkBug >();
		script.AvoidObject = Frog.Instance.m_transform;

		// The alpha base is the prefab's shared color, so variation never compounds across spawns;
		// the result goes on a per-instance material.
		if( RandomizeAlpha ) {
			Color color = sparkBugPrefabScript.GetSharedColor();
			color.a = UnityEngine.Random.Range(
				color.a * ( 1.0f - RandomizeAlphaCoeff ),
				color.a * ( 1.0f + RandomizeAlphaCoeff ) );
			script.SetOverrideColor( color );
		}
	}
}
