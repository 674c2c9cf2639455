/*
 * Puts a fixed batch of eight bugs from the "Effects" pool at random points in a fixed box. Each
 * bug gets a randomized uniform x/y scale, the frog's transform as its avoid target, and a larger
 * behind-camera despawn offset. SparkBugSpawning creates and runs this plain class on each reset.
 */
using UnityEngine;
using System;

public class SparkBugInitialSpawning
{
	private const int COUNT = 8;
	private const float SPAWN_X_RANGE = 2.5f;
	private const float SPAWN_Y_MIN = 0.5f;
	private const float SPAWN_Y_MAX = 1.7f;
	private const float SPAWN_Z_MIN = -18.0f;
	private const float SPAWN_Z_MAX = -13.0f;
	private const float SCALE_RANGE_COEFF = 0.25f;

	private SparkBug m_sparkBugPrefab;

	// ------------------------------------------------------------------------
	public SparkBugInitialSpawning( SparkBug prefab )
	{
		m_sparkBugPrefab = prefab;
	}
	
	// ------------------------------------------------------------------------
	public void Spawn()
	{
		Quaternion rot = m_sparkBugPrefab.transform.rotation;

		// Every bug in the batch shares the prefab's rotation; only position and scale vary.
		for( int i = 0; i < COUNT; ++i )
		{
			SpawnSparkBug( rot );
		}
	}

	// ------------------------------------------------------------------------
	private void SpawnSparkBug( Quaternion prefabRot )
	{
		Vector3 pos = new Vector3(
			UnityEngine.Random.Range( -SPAWN_X_RANGE, SPAWN_X_RANGE ),
			UnityEngine.Random.Range( SPAWN_Y_MIN, SPAWN_Y_MAX ),
			UnityEngine.Random.Range( SPAWN_Z_MIN, SPAWN_Z_MAX ) );

		GameObject obj = PoolManager.poolCollections[ "Effects" ].Spawn( m_sparkBugPrefab.gameObject, pos, prefabRot );

		// Randomize scale
		Transform objTransform = obj.transform;
		float defScale = m_sparkBugPrefab.m_transform.localScale.x;
		// Scale is within ±25% of the prefab's x scale, so a scale of 1 gives 0.75 to 1.25. Z
		// scale is forced to 1.
		float scale = UnityEngine.Random.Range( defScale * ( 1.0f - SCALE_RANGE_COEFF ), defScale * ( 1.0f + SCALE_RANGE_COEFF ) );
		objTransform.localScale = new Vector3( scale, scale, 1.0f );

		// Config prefab script
		SparkBug script = obj.GetComponent< SparkBug >();
		script.AvoidObject = Frog.Instance.m_transform;

		// Give it more time to stay until respawning
		DespawnOnBehindCamera despawnScript = obj.GetComponent< DespawnOnBehindCamera >();
		// This overrides the pooled object's offset, so these bugs stay further behind the camera
		// before they despawn.
		despawnScript.BehindCameraZOffset = 27.0f;
	}
}
