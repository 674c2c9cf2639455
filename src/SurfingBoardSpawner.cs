/*
 * Places a single surfing board centred 4.4 past the incoming z and yields that z.
 */
using System.Collections;
using UnityEngine;

public class SurfingBoardSpawner : ITrackSpawner
{
  public IEnumerator GenerateLevel(float lastZOffs)
  {
    Vector3 pos = new Vector3(0, 0, lastZOffs + 4.4f);
    SpawningElements.Instance.SpawnSurfingBoard(pos);
    yield return pos.z; 
  }
}
