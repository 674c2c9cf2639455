/*
 * Spawns platforms at fixed z steps with a random x. The allowed x range widens or narrows
 * linearly over the section, and z is yielded after each platform.
 */
using System.Collections;
using UnityEngine;

public class RandomizedTrackSpawner : ITrackSpawner {
  readonly float m_lengthZ;
  readonly IPlatformSpawner m_platformSpawner;
  readonly float m_initialSpreadX;
  readonly float m_finalSpreadX;

  public RandomizedTrackSpawner(float lengthZ, IPlatformSpawner platformSpawner, float initialSpreadX, float finalSpreadX) {
    m_platformSpawner = platformSpawner;
    m_lengthZ = lengthZ;
    m_initialSpreadX = initialSpreadX;
    m_finalSpreadX = finalSpreadX;
  }

  public IEnumerator GenerateLevel(float lastZOffs) {
    int numPlatforms = LevelSettings.Instance.DistanceToPlatformsCount(m_lengthZ);
    // Coefficients are doubled into half-widths, so 0 keeps x at 0 and 0.2 allows ±0.4. Going from
    // 0 to 0.2 over n platforms, the range grows by 0.4 / n each step. Each x is drawn before the
    // update, so the first platform uses the initial spread.
    float spread = m_initialSpreadX * 2;
    float finalSpread = m_finalSpreadX * 2;
    float spreadDelta = (finalSpread - spread) / numPlatforms;
    Vector3 pos = new Vector3(0, 0, lastZOffs);
    for (int i = 0; i < numPlatforms; i++) {
      pos.z += LevelSettings.Instance.platformZDistance;
      float relativeDist = (pos.z - lastZOffs) / m_lengthZ;
      pos.x = Random.Range(-spread, spread);
      spread += spreadDelta;
      m_platformSpawner.Spawn(pos, relativeDist);
     yield return pos.z;
    }
  }
}
