/*
 * Builds a section where every row has a main platform at a random x between -2 and 2, spaced one
 * platformZDistance apart. A row may also get a sidekick or crocodile obstacle beside it, and z is
 * yielded after each row.
 */
using System.Collections;
using UnityEngine;

public class StaticSectionSpawner : ITrackSpawner {
  readonly float m_lengthZ;

  public StaticSectionSpawner(float lengthZ) {
    m_lengthZ = lengthZ;
  }

  public IEnumerator GenerateLevel(float lastZOffs) {
    // Both platform types are taken once from the section's start z. Whether a row gets a
    // sidekick, and whether that sidekick is a crocodile, is decided at the row's own z.
    Platform.Type mainPlatformType = LevelSettings.Instance.GetMainPlatformType(lastZOffs);
    IPlatformSpawner mainSpawner = new CommonPlatformSpawner(mainPlatformType, 0.1f);
    Platform.Type sidekickPlatformType = LevelSettings.Instance.GetSidekickRegularPlatformType(lastZOffs);
    IPlatformSpawner sidekickSpawner = new CommonPlatformSpawner(sidekickPlatformType, 0.15f);

    int numPlatforms = LevelSettings.Instance.DistanceToPlatformsCount(m_lengthZ);
    Vector3 pos = new Vector3(0, 0, lastZOffs);
    float spread = 2;
    for (int i = 0; i < numPlatforms; i++) {
      pos.x = Random.Range(-spread, spread);
      pos.z += LevelSettings.Instance.platformZDistance;
      float relativeDist = (pos.z - lastZOffs) / m_lengthZ;
      mainSpawner.Spawn(pos, relativeDist);
      if (LevelSettings.Instance.NeedSidekickOrObstacle(pos.z)) {
        if (LevelSettings.Instance.SidekickIsObstacle(pos.z)) {
          SpawnerHelper.SpawnSidekickPlatform(pos, CommonPlatformSpawner.crocodileSpawner, 1, relativeDist);
        }
        else {
          SpawnerHelper.SpawnSidekickPlatform(pos, sidekickSpawner, 1, relativeDist);
        }
      }
      yield return pos.z;
    }
  }
}
