/*
 * Holds reusable instances of one prefab in active and inactive linked lists, with a counter kept
 * beside each list. Each instance is created inactive under the container and tagged with a fresh
 * PoolDetector that points back to this pool. Activate takes the last inactive instance, creating
 * one if none are left, then positions it, activates it and broadcasts OnSpawn. Deactivate
 * broadcasts OnDespawn, deactivates the instance and puts it back under the container.
 * DespawnOrDelete returns any object through its detector, or destroys it if it has none.
 */
using System.Collections.Generic;
using UnityEngine;

// This is not a MonoBehaviour!
[System.Serializable]
public class Pool 
{
    public GameObject prefab;

    public int preloadCount;
    /// <summary>
    /// Objects that contain Animation components are switched on and off through ObjectUtils
    /// instead of SetActiveRecursively.
    /// </summary>
    public bool prefabHasAnimations;

    [HideInInspector]
    public Transform container;
    public PoolCollection collection;

    /// <summary>
    /// These counts match the list lengths; every list change updates its counter in step.
    /// </summary>
    private int m_activeObjectsCount;
    private int m_inactiveObjectsCount;
    private LinkedList<PoolDetector> m_activeObjects = new LinkedList<PoolDetector>();
    private LinkedList<PoolDetector> m_inactiveObjects = new LinkedList<PoolDetector>();

    public Pool()
    {
        
    }

    public Pool(GameObject prefab, int preloadCount)
    {
        this.prefab = prefab;
        this.preloadCount = preloadCount;
        this.prefabHasAnimations = prefab.GetComponentsInChildren<Animation>(true).Length > 0;
    }

    public void PreloadObjects()
    {
        for (int i = 0; i < preloadCount; ++i)
        {
            CreateObjectInactive();
        }
    }
    
    // we should use another activation/deactivation, if object has an animation
    private void SetObjectActiveRecursively(GameObject obj, bool active)
    {
        if (!prefabHasAnimations)
        {
            obj.SetActiveRecursively(active);
        }
        else
        {
            ObjectUtils.SetAnimatedObjectActive(obj, active);
        }
    }

    public GameObject Activate(Vector3 position, Quaternion rotation)
    {
        // The pool grows by one when empty, so preloadCount is a starting size, not a limit.
        if (m_inactiveObjectsCount == 0)
        {
            CreateObjectInactive();
        }

        PoolDetector poolDetector = m_inactiveObjects.Last.Value;
        m_inactiveObjects.RemoveLast();
        m_inactiveObjectsCount--;
        // PoolDetector throws if the instance is already marked as spawned.
        poolDetector.SetSpawned();

        m_activeObjects.AddLast(poolDetector);
        m_activeObjectsCount++;

        GameObject obj = poolDetector.gameObject;
        
        Transform objTr = obj.transform;
        objTr.position = position;
        objTr.rotation = rotation;

        // Position and rotation are set before activation so OnSpawn handlers, such as Coin's,
        // read the new pose.
        SetObjectActiveRecursively(obj, true);
        
        obj.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);

        return obj;
    }

    public void Deactivate(PoolDetector poolDetector)
    {
        // An object that is already inactive returns here without effect.
        if (!poolDetector.spawned)
        {
            return;
        }

        GameObject obj = poolDetector.gameObject;

        obj.BroadcastMessage("OnDespawn", SendMessageOptions.DontRequireReceiver);

        SetObjectActiveRecursively(obj, false);

        // LinkedList.Remove searches the list linearly.
        m_activeObjects.Remove(poolDetector);
        m_activeObjectsCount--;
        poolDetector.SetDespawned();

        m_inactiveObjects.AddLast(poolDetector);
        m_inactiveObjectsCount++;

        // Objects reparented while active, such as coins on platforms, are moved back under the
        // container.
        if (obj.transform.parent != container)
        {
            obj.transform.parent = container;
        }
    }

    public int GetActiveCount()
    {
        return m_activeObjectsCount;
    }

    private void CreateObjectInactive()
    {
        GameObject newObj = (GameObject)Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        if (prefabHasAnimations)
        {
            ObjectUtils.InitAnimatedObject(newObj);
        }
        newObj.transform.parent = container;

        // Remove PoolDetector if cloned object had it
        if (newObj.GetComponent<PoolDetector>() != null)
        {
            Object.Destroy(newObj.GetComponent<PoolDetector>());
        }

        // DespawnOrDelete finds the owning pool through this detector.
        PoolDetector newDetector = newObj.AddComponent<PoolDetector>();
        newDetector.Init(this);
        m_inactiveObjects.AddLast(newDetector);
        m_inactiveObjectsCount++;

        SetObjectActiveRecursively(newObj, false);
    }

    /// <summary>
    /// Returns obj to its pool or destroys it if it is not a part of a pool. 
    /// </summary>
    /// <param name="obj"></param>
    public static void DespawnOrDelete(GameObject obj)
    {
        PoolDetector poolDetector = obj.GetComponent<PoolDetector>();
        if (poolDetector != null)
        {
            poolDetector.pool.Deactivate(poolDetector);
        }
        else
        {
            Object.Destroy(obj);
        }
    }

    /// <summary>
    /// Returns obj to its pool or destroys it if it is not a part of a pool. 
    /// </summary>
    /// <param name="script"></param>
    public static void DespawnOrDelete(MonoBehaviour script)
    {
        DespawnOrDelete(script.gameObject);
    }

    public void DeactivateAll()
    {
        // Works from a copy because Deactivate removes entries from m_activeObjects during the
        // loop.
        List<PoolDetector> activeObjects = new List<PoolDetector>(m_activeObjects);
        foreach (var poolDetector in activeObjects)
        {
            Deactivate(poolDetector);
        }
    }

    public ICollection<PoolDetector> GetActiveObjects()
    {
        // Returns the live list, not a copy.
        return m_activeObjects;
    }
}
