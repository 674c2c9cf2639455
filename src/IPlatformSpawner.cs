using UnityEngine;

/// <summary>
/// Places one pooled platform at pos and returns it; relativeDistanceFromSpawnerStart is the part
/// (0..1) of the current track already generated.
/// </summary>
public interface IPlatformSpawner
{
	Platform Spawn(Vector3 pos, float relativeDistanceFromSpawnerStart);
}
