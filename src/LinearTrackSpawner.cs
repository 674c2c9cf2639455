/*
 * Lays platforms in a straight line, one per platformZDistance step along z, sliding x evenly from
 * the start offset toward the end offset and yielding z after each platform.
 */
using System.Collections;
using UnityEngine;

public class LinearTrackSpawner : ITrackSpawner {
  readonly IPlatformSpawner m_platformSpawner;
  readonly float m_lengthZ;
  readonly float m_xOffsetStart;
  readonly float m_xOffsetEnd;

  public LinearTrackSpawner(float lengthZ, IPlatformSpawner platformSpawner, float startXOffsCoeff, float endXOffsCoeff) {
    m_platformSpawner = platformSpawner;
    m_lengthZ = lengthZ;
    // Coefficients scale the spawning range, so a coefficient of 1 means x = 2, the river edge.
    m_xOffsetStart = startXOffsCoeff * LevelSettings.SPAWNING_RANGE_X;
    m_xOffsetEnd = endXOffsCoeff * LevelSettings.SPAWNING_RANGE_X;
  }

  public IEnumerator GenerateLevel(float lastZOffs) {
    int numPlatforms = LevelSettings.Instance.DistanceToPlatformsCount(m_lengthZ);
    Vector3 pos = new Vector3(m_xOffsetStart, 0, lastZOffs);
    // x advances after each spawn, so the last platform stops one step short of the end offset.
    // With 4 platforms going from 0 to 0.8 * SPAWNING_RANGE_X, x is 0, 0.2, 0.4 and 0.6 of that
    // range.
    float xOffsetDelta = (m_xOffsetEnd - m_xOffsetStart) / numPlatforms;
    for (int i = 0; i < numPlatforms; i++) {
      pos.z += LevelSettings.Instance.platformZDistance;
      float relativeDist = (pos.z - lastZOffs) / m_lengthZ;
      m_platformSpawner.Spawn(pos, relativeDist);
      pos.x += xOffsetDelta;
      yield return pos.z;
    }
  }
}
