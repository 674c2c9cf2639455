/*
 * Builds a section of rows that LevelSettings marks, by z, as either static lines or moving lines.
 * A static line is a main platform with an optional sidekick or crocodile beside it, and a moving
 * line is a single wood platform or turtle. The main and sidekick types are picked once from the
 * section's start z. Row kind, sidekick choice and turtle lives are asked per row at that row's z.
 */
using System.Collections;
using UnityEngine;

public class MovingSectionSpawner : ITrackSpawner {
  readonly float m_lengthZ;

  public MovingSectionSpawner(float lengthZ) {
    m_lengthZ = lengthZ;
  }

  public IEnumerator GenerateLevel(float lastZOffs) {
    Platform.Type staticPlatformType = LevelSettings.Instance.GetMainPlatformType(lastZOffs);
    IPlatformSpawner staticSpawner = new CommonPlatformSpawner(staticPlatformType, 0.1f);
    Platform.Type sidekickPlatformType = LevelSettings.Instance.GetSidekickRegularPlatformType(lastZOffs);
    IPlatformSpawner sidekickSpawner = new CommonPlatformSpawner(sidekickPlatformType, 0.15f);

    int numPlatforms = LevelSettings.Instance.DistanceToPlatformsCount(m_lengthZ);
    Vector3 pos = new Vector3(0, 0, lastZOffs);
    float spread = 2;
    for (int i = 0; i < numPlatforms; i++) {
      // Each row's x is drawn fresh between -2 and 2, independent of the previous row.
      pos.x = Random.Range(-spread, spread);
      pos.z += LevelSettings.Instance.platformZDistance;
      float relativeDist = (pos.z - lastZOffs) / m_lengthZ;
      if (LevelSettings.Instance.StaticLineForMovingSection(pos.z)) {
        staticSpawner.Spawn(pos, relativeDist);
        if (LevelSettings.Instance.NeedSidekickOrObstacle(pos.z)) {
          if (LevelSettings.Instance.SidekickIsObstacle(pos.z)) {
            SpawnerHelper.SpawnSidekickPlatform(pos, CommonPlatformSpawner.crocodileSpawner, 1, relativeDist);
          }
          else {
            SpawnerHelper.SpawnSidekickPlatform(pos, sidekickSpawner, 1, relativeDist);
          }
        }
      }
      else {
        int lives = LevelSettings.Instance.MovingLineLives(pos.z);
        // Four or more lives gives a wood platform instead of a turtle; fewer gives a turtle set
        // to exactly that many lives.
        if (lives >= 4) {
          IPlatformSpawner spawner = new CommonPlatformSpawner(Platform.Type.Wood, 0.05f, 0.75f);
          spawner.Spawn(pos, relativeDist);
        }
        else {
          IPlatformSpawner spawner = new CommonPlatformSpawner(Platform.Type.Turtle, 0.05f, 1.0f * Random.Range(0.9f, 1.1f));
          // The cast relies on the Turtle-type spawner returning a PlatformTurtle.
          PlatformTurtle turtle = (PlatformTurtle)spawner.Spawn(pos, relativeDist);
          turtle.SetLives(lives);
        }
      }
      yield return pos.z;
    }
  }
}
