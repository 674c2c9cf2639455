using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class RiverbedSpawning : MonoBehaviour {
    public float MaxZDistanceFromCam = 36;
    public Riverbed riverbedPrefabScript;
    
    private Transform m_cameraTransform;
    private float m_lastSpawnZ;
    private PoolCollection m_collection;
    
    void Awake() {
        m_collection = PoolManager.poolCollections["Riverbed"];
        m_collection.AddPool(riverbedPrefabScript.gameObject, Mathf.RoundToInt(MaxZDistanceFromCam 
            / riverbedPrefabScript.length * 2));
        m_cameraTransform = Camera.main.transform;
        OnReset();
    }
    
    void OnReset() {
        m_lastSpawnZ = -8; // because first spawn is second riverbed
        Update();
    }
    
    void Update() {
        float cameraMaxZ = m_cameraTransform.position.z + MaxZDistanceFromCam;
        while (cameraMaxZ - m_lastSpawnZ > 0) {
            m_lastSpawnZ += riverbedPrefabScript.length;
            SpawnRiverbed(m_lastSpawnZ);
        }
    }
    
    private void SpawnRiverbed(float posZ) {
        Transform riverbedPrefabTransform = riverbedPrefabScript.transform;
        Vector3 spawnPos = riverbedPrefabTransform.position;
        spawnPos.z = posZ;
        m_collection.Spawn(riverbedPrefabScript.gameObject, spawnPos, riverbedPrefabTransform.rotation);
    }
}
