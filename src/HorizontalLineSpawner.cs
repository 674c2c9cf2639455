/*
 * Spawns one row of platforms across the river at a single z, 2.2 past the incoming offset,
 * mirrored around x = 0, then yields that z once.
 */
using System.Collections;
using UnityEngine;

public class HorizontalLineSpawner : ITrackSpawner {
  readonly IPlatformSpawner m_platformSpawner;
  readonly float m_relativeDensity;

  public HorizontalLineSpawner(IPlatformSpawner platformSpawner, float relativeDensity = 1.0f) {
    m_platformSpawner = platformSpawner;
    m_relativeDensity = relativeDensity;
  }

  public IEnumerator GenerateLevel(float lastZOffs) {
    float fullRiverWidth = 5.3f;
    int numPlatforms = Mathf.RoundToInt(fullRiverWidth / 1.3f * m_relativeDensity);
    float dx = fullRiverWidth / numPlatforms;
    Vector3 pos = new Vector3(0, 0, lastZOffs + 2.2f);
    m_platformSpawner.Spawn(pos, 1);
    // Each pass adds a mirrored pair after the centre platform. At density 0.85, 5.3 / 1.3 * 0.85
    // ≈ 3.47 rounds to 3, giving x = 0 and ±1.77. An even count gives one extra: density 1 rounds
    // to 4 and spawns five, at 0, ±1.33 and ±2.65.
    for (int i = 0; i < numPlatforms / 2; i++) {
      pos.x += dx;
      m_platformSpawner.Spawn(pos, 1);
      pos.x *= -1;
      m_platformSpawner.Spawn(pos, 1);
      pos.x *= -1;
    }
    yield return pos.z;
  }
}
