/*
 * Blends from one spawner to another over three RandomizedTrackSpawner parts. The first part uses
 * the From spawner with To sidekicks at 0.33. The second is an even coin-flip between the two with
 * a sidekick every time. The third uses the To spawner with From sidekicks at 0.33.
 */
using System.Collections;
using UnityEngine;

public class TransitionTrackGenerator : ICompositeTrackGenerator {
	private IPlatformSpawner m_platformSpawnerFrom;
	private IPlatformSpawner m_platformSpawnerTo;
	private float m_lengthZ;
	
	public TransitionTrackGenerator(float lengthZ, IPlatformSpawner platformSpawnerFrom, IPlatformSpawner platformSpawnerTo) {
		m_lengthZ = lengthZ;
		m_platformSpawnerFrom = platformSpawnerFrom;
		m_platformSpawnerTo = platformSpawnerTo;
	}
	
	public IEnumerator GenerateLevel() {
		int totalPlatformsNum = MonoSingleton<LevelSettings>.Instance.DistanceToPlatformsCount(m_lengthZ);
		// totalPlatformsNum / 3 truncates, e.g. 10 platforms give 3 × spacing per part, so the
		// third part takes the remaining length.
		float lengthPerSegment = totalPlatformsNum / 3 * MonoSingleton<LevelSettings>.Instance.platformZDistance;
		yield return new RandomizedTrackSpawner(lengthPerSegment, new OneWithSidekickPlatformSpawner(m_platformSpawnerFrom, m_platformSpawnerTo, 0.33f), 0.75f, 0.95f);
		IPlatformSpawner evenRandomSpawner = new OneOfTwoPlatformSpawner(m_platformSpawnerFrom, m_platformSpawnerTo, 0.5f);
		yield return new RandomizedTrackSpawner(lengthPerSegment, new OneWithSidekickPlatformSpawner(evenRandomSpawner, evenRandomSpawner, 1), 1, 1);
		float remainingLength = m_lengthZ - lengthPerSegment * 2;
		yield return new RandomizedTrackSpawner(remainingLength, new OneWithSidekickPlatformSpawner(m_platformSpawnerTo, m_platformSpawnerFrom, 0.33f), 0.95f, 0.75f);
	}
}
