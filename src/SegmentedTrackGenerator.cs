/*
 * Splits a track of length m_lengthZ into equal segments plus a remainder and yields one
 * LinearTrackSpawner per segment. Each segment starts at the x offset the previous one ended at,
 * keeping the path continuous. Inner joints range over ±0.95 and the two ends over ±0.5.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Generates track that consists of a fixed number of segments,
/// and parameters of each segment are random
/// </summary>
public class SegmentedTrackGenerator : ICompositeTrackGenerator {
	private IPlatformSpawner m_platformSpawner;
	private float m_lengthZ;
	private int m_numSegments;
	
	public SegmentedTrackGenerator(float lengthZ, IPlatformSpawner platformSpawner, int numSegments) {
		m_lengthZ = lengthZ;
		m_platformSpawner = platformSpawner;
		m_numSegments = numSegments;
	}
	
	public IEnumerator GenerateLevel() {
		int totalPlatformsNum = MonoSingleton<LevelSettings>.Instance.DistanceToPlatformsCount(m_lengthZ);
		// This uses integer division: e.g. 25 platforms over 4 segments gives 6 × 2.2 = 13.2 per
		// segment, and the last segment takes the rest; zero segments throws.
		float lengthPerSegment = totalPlatformsNum / m_numSegments * MonoSingleton<LevelSettings>.Instance.platformZDistance;
		float offset = Random.Range(-0.5f, 0.5f);
		for (int i = 0; i < m_numSegments - 1; ++i) {
			float nextOffset = Random.Range(-0.95f, 0.95f);
			yield return new LinearTrackSpawner(lengthPerSegment, m_platformSpawner, offset, nextOffset);
			offset = nextOffset;
		}
		float finalOffset = Random.Range(-0.5f, 0.5f);
		float remainingLength = m_lengthZ - lengthPerSegment * (m_numSegments - 1);
		yield return new LinearTrackSpawner(remainingLength, m_platformSpawner, offset, finalOffset);
	}
}
