/*
 * Marks a pooled instance with its owning pool and whether it is spawned. SetSpawned and
 * SetDespawned enforce strict alternation by throwing when either is called twice in a row.
 */
using UnityEngine;

public class PoolDetector : MonoBehaviour
{
    public Pool pool { get; private set; }

    public bool spawned { get; private set; }

    public void Init(Pool pool)
    {
        this.pool = pool;
        spawned = false;
    }

    public void SetSpawned()
    {
        if (spawned)
        {
            throw new System.ApplicationException("Trying to spawn same object second time! ('" + name + "')");
        }
        spawned = true;
    }

    public void SetDespawned()
    {
        if (!spawned)
        {
            throw new System.ApplicationException("Trying to despawn same object second time! ('" + name + "')");
        }
        spawned = false;
    }
}
