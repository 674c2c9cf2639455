/*
 * Groups pools under one GameObject. In Awake it registers itself in PoolManager.poolCollections
 * under its object name, then wires up and preloads the inspector-set pools. Spawn finds the pool
 * whose prefab equals the given one by linear search and activates an instance from it. AddPool
 * creates and preloads a pool at runtime, and the count, deactivate-all and active-object queries
 * add up over all pools.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolCollection : MonoBehaviour 
{
	public List<Pool> pools = new List<Pool>(20);

	private void Awake()
	{
        // Dictionary Add throws if a collection with this name is already registered.
        PoolManager.poolCollections.Add(name, this);
	    foreach (var pool in pools)
	    {
            pool.container = transform;
            pool.collection = this;
	    }
        PreloadObjects();
	}
	
	private void OnEnable()
	{
	}
	
    public Pool GetPool(GameObject prefab)
    {
        foreach (Pool p in pools)
        {
            if (p.prefab.Equals(prefab))
            {
                return p;
            }
        }
        // pool not found
        return null;
    }

    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        Pool pool = GetPool(prefab);
        if (pool == null)
        {
            Debug.LogWarning(string.Format("Prefab to spawn not found: collection '{0}', prefab '{1}'", name, prefab.name));
            // An unknown prefab logs a warning and yields null.
            return null;
        }
        
        return pool.Activate(position, rotation);
    }

    public GameObject Spawn(GameObject prefab, Vector3 position)
    {
        // Uses the prefab's own rotation.
        return Spawn(prefab, position, prefab.transform.rotation);
    }
    
    public T Spawn<T>(T prefabScript, Vector3 position, Quaternion rotation)
        where T : MonoBehaviour
    {
        // Returns the matching script from the spawned instance, not from the prefab.
        return Spawn(prefabScript.gameObject, position, rotation).GetComponent<T>();
    }

    public T Spawn<T>(T prefabScript, Vector3 position)
        where T : MonoBehaviour
    {
        return Spawn(prefabScript, position, prefabScript.transform.rotation);
    }

    public int GetActiveCount()
    {
        int count = 0;
        foreach (var pool in pools)
        {
            count += pool.GetActiveCount();
        }
        return count;
    }

    public void AddPool(GameObject prefab, int preloadCount)
    {
        Pool newPool = new Pool(prefab, preloadCount);
        newPool.container = transform;
        newPool.collection = this;
        pools.Add(newPool);
        // AddPool does not check for an existing pool with the same prefab; AddPoolIfNotExist
        // does.
        newPool.PreloadObjects();
    }

    public void AddPool(MonoBehaviour prefabScript, int preloadCount)
    {
        AddPool(prefabScript.gameObject, preloadCount);
    }
    
    public void AddPoolIfNotExist(GameObject prefab, int preloadCount)
    {
        if (GetPool(prefab) != null)
        {
            return;
        }
        AddPool(prefab, preloadCount);
    }

    public void AddPoolIfNotExist(MonoBehaviour prefabScript, int preloadCount)
    {
        AddPoolIfNotExist(prefabScript.gameObject, preloadCount);
    }

    private void PreloadObjects()
    {
        foreach (Pool p in pools)
        {
            p.PreloadObjects();
        }
    }

    public void DeactivateAll()
    {
        foreach (var pool in pools)
        {
            pool.DeactivateAll();
        }
    }

    public ICollection<PoolDetector> GetActiveObjects()
    {
        // Capacity is preset from the total active count across the pools.
        List<PoolDetector> activeObjects = new List<PoolDetector>(GetActiveCount());
        foreach (var pool in pools)
        {
            activeObjects.AddRange(pool.GetActiveObjects());
        }
        return activeObjects;
    }
}
