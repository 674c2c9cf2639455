/*
 * Spawns one wood obstacle over the river, centred 4.4 past the incoming z, then yields that z.
 */
using System.Collections;
using UnityEngine;

public class WoodObstacleSpawner : ITrackSpawner {
  public const float OBSTACLE_TO_PLATFORM_DISTANCE = 5.28f;

  public IEnumerator GenerateLevel(float lastZOffs) {
    Vector3 pos = new Vector3(0, 0, lastZOffs + 4.4f);
    SpawningElements.Instance.SpawnWoodObstacleOverRiver(pos);
    yield return pos.z;
  }
}
