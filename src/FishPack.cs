/*
 * Spawns 3 to 6 Fish children at the pack's origin, and registers the pack with FishSpawner while
 * it is enabled so that scare calls reach it. Awake runs once per instance, so a pooled pack that
 * is reused keeps the same fish, while enabling and disabling add it to and remove it from the
 * spawner's list.
 */
using UnityEngine;

public class FishPack : MonoBehaviour
{
    private const int SPAWN_FISHES_MIN = 3;
    private const int SPAWN_FISHES_MAX = 6;

    public Fish fishPrefab;

    private Fish[] m_spawnedFishes;

    void Awake()
    {
        SpawnFishes();
    }

    void OnEnable()
    {
        MonoSingleton<FishSpawner>.Instance.ScareFishesAddPack(this);
    }

    void OnDisable()
    {
        // Skips removal when HasInstance reports no spawner.
        if (MonoSingleton<FishSpawner>.HasInstance)
        {
            MonoSingleton<FishSpawner>.Instance.ScareFishesRemovePack(this);
        }
    }

    private void SpawnFishes()
    {
        Transform parent = transform;
        // The int version of Random.Range leaves out its maximum, hence the +1, giving 3 to 6.
        int fishCount = Random.Range(SPAWN_FISHES_MIN, SPAWN_FISHES_MAX + 1);

        m_spawnedFishes = new Fish[fishCount];
        for (int i = 0; i < fishCount; i++)
        {
            GameObject newFish = Instantiate(fishPrefab.gameObject) as GameObject;
            Transform t = newFish.transform;
            t.parent = parent;
            // Every fish starts at the pack's origin; Fish.Start then moves it onto its ring.
            t.localPosition = Vector3.zero;
            t.localEulerAngles = Vector3.zero;
            t.localScale = Vector3.one;
            m_spawnedFishes[i] = newFish.GetComponent<Fish>();
        }
    }

    public void ScareFishesFrom(Ray ray, Vector3 point)
    {
        for (int i = 0; i < m_spawnedFishes.Length; i++ )
        {
            m_spawnedFishes[i].ScareFishFrom(ray, point);
        }
    }

    public void ScareFishesFrom(Vector3 point, bool bigRadius)
    {
        for (int i = 0; i < m_spawnedFishes.Length; i++)
        {
            m_spawnedFishes[i].ScareFishFrom(point, bigRadius);
        }
    }
}
