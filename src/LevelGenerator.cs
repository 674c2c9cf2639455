/*
 * Spawns level content ahead of the camera by running a stack of nested enumerators, starting from
 * SpawnerGenerator.Generate. Each frame, Update advances the top enumerator until the last spawned
 * z passes MAX_SPAWN_DISTANCE_Z beyond the camera. Yielded generators and spawners are pushed and
 * run to completion first, markers receive the current z, and yielded floats become the new last
 * z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public interface ITrackSpawner {
	IEnumerator GenerateLevel(float startZ);
}

public interface ICompositeTrackGenerator {
	IEnumerator GenerateLevel();
}

public interface ITrackMarker {
	void SetMark(float currentZ);
}

public class LevelGenerator : MonoSingleton<LevelGenerator> {
	private Vector3 m_lastPosition;
	private Transform m_cameraTransform;
	private SpawnerGenerator m_spawnerGenerator;
	private Stack<IEnumerator> m_generatorsStack = new Stack<IEnumerator>(16);
	
	public float lastPositionZ { get { return m_lastPosition.z; } }
	
	public override void Init() {
		base.Init();
		m_cameraTransform = Camera.main.transform;
		OnReset();
	}
	
	void OnReset() {
		m_lastPosition = new Vector3(0.0f, 0.0f, LevelSettings.START_SPAWNING_Z);
		m_generatorsStack.Clear();
		m_spawnerGenerator = new SpawnerGenerator();
		m_generatorsStack.Push(m_spawnerGenerator.Generate());
		MonoSingleton<SpawningElements>.Instance.Reset();	
	}
	
	void Update() {
		var cameraMaxSpawnZ = m_cameraTransform.position.z + LevelSettings.MAX_SPAWN_DISTANCE_Z;
		// Only a yielded float moves m_lastPosition.z, so this loop ends only when some enumerator
		// reports progress.
		while (m_lastPosition.z <= cameraMaxSpawnZ) {
			if (!m_generatorsStack.Peek().MoveNext()) {
				m_generatorsStack.Pop();
				continue;
			}
			object retObj = m_generatorsStack.Peek().Current;
			IEnumerator retIter = retObj as IEnumerator;
			if (retIter != null) {
				m_generatorsStack.Push(retIter);
				continue;
			}
			ITrackSpawner spawner = retObj as ITrackSpawner;
			if (spawner != null) {
				m_generatorsStack.Push(spawner.GenerateLevel(m_lastPosition.z));
				continue;
			}
			ICompositeTrackGenerator levelPart = retObj as ICompositeTrackGenerator;
			if (levelPart != null) {
				m_generatorsStack.Push(levelPart.GenerateLevel());
				continue;
			}
			ITrackMarker marker = retObj as ITrackMarker;
			if (marker != null) {
				marker.SetMark(m_lastPosition.z);
				continue;
			}
			if (retObj is float) {
				m_lastPosition.z = (float)retObj;
				continue;
			}
			throw new System.ApplicationException(string.Format("enumerator returned value '{0}' of unexpected type '{1}'", retObj, retObj.GetType()));
		}
	}
	
	public void SpawnLandingLine(float zPos) {
		IPlatformSpawner spawner = CommonPlatformSpawner.bubbleSpawner;
		const float landigMultiplier = 0.9f;
		const float fullWidth = 5.3f;
		
		// With the shown constants, numLandings = round(5.3 / 1.3 * 0.9) = round(3.67) = 4 and
		// interval is 1.325, giving bubbles at x = 0, ±1.325 and ±2.65.
		int numLandings = Mathf.RoundToInt(fullWidth / LevelSettings.PLATFORM_MAX_SIZE * landigMultiplier);
		float interval = fullWidth / numLandings;
		
		Vector3 pos = new Vector3(0.0f, 0.0f, zPos);
		spawner.Spawn(pos, 1);
		// Each pass spawns a mirrored pair, so with an odd numLandings integer division drops the
		// last landing.
		for (int i = 0; i < numLandings / 2; ++i) {
			pos.x += interval;
			spawner.Spawn(pos, 1);
			pos.x = -pos.x;
			spawner.Spawn(pos, 1);
			pos.x = -pos.x;
		}
	}
}
