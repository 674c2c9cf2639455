/*
 * Spawns nothing; yields the incoming z pushed forward by the configured distance, leaving an
 * empty gap.
 */
using System.Collections;

public class EmptySpaceSpawner : ITrackSpawner {
  readonly float m_emptySpaceDistance;

  public EmptySpaceSpawner(float emptySpaceDistance) {
    m_emptySpaceDistance = emptySpaceDistance;
  }

  public IEnumerator GenerateLevel(float lastZOffs) {
    yield return lastZOffs + m_emptySpaceDistance;
  }
}
