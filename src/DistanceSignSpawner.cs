/*
 * Places pooled signs beside the track as the camera moves forward in z. One kind shows player
 * names at z equal to their scores, taken from local best runs and pages of leaderboard scores
 * that are merged and kept sorted. The other kind shows distance markers at 50, 100 and then every
 * 250. Awake clones the sign prefab; Start gives the clone its own copies of the font, atlas and
 * material with the bent shader, and registers the clone as a pool. Update pushes two separate
 * spawn frontiers ahead of the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DistanceSignSpawner : MonoBehaviour
{
    public float SpawnZAhead = 30f;
    public float SpawnZMin = 10f;

    public GameObject DistanceSignPrefab; // will be instantiated in Awake
    public Shader BendedUIShader;

    /// <summary>
    /// Kept sorted by ascending score, because SpawnSignsNames stops at the first entry past its
    /// window.
    /// </summary>
    private List<GameCenter.LeaderboardScore> m_distances = new List<GameCenter.LeaderboardScore>(LOAD_MAX_SCORES);

    private const int PREFAB_POOL_COUNT = 30;

    private const int LOAD_SCORES_COUNT_PACK = 100;
    private const float QUERY_SCORES_BETWEEN_SEC = 1f;
    private const int LOAD_MAX_SCORES = 20480;
    /// <summary>
    /// Paging stops once the cache holds more than this many scores.
    /// </summary>
    private const int MAX_SCORES_CACHE_SIZE = 20280;
    
    private Transform m_cameraTransform;

    private float m_lastSpawnedZDistanceNames;
    private float m_lastSpawnedZDistanceDist;
    private float m_lastQueriedLeaderboardsTime;

    private IEnumerator m_distSignEnum;

    private PoolCollection m_effectsCollection;

    void Awake()
    {
        if (DistanceSignPrefab == null)
        {
            throw new System.ArgumentNullException("DistanceSignPrefab");
        }

        if (BendedUIShader == null)
        {
            throw new System.ArgumentNullException("BendedUIShader");
        }

        // Advances once so Current already holds the first marker distance, 50, before
        // SpawnSignsDistances reads it.
        m_distSignEnum = SpawnSignDistancesEnum();
        m_distSignEnum.MoveNext();

        // Works on a scene copy of the prefab, so the font and material changes in Start do not
        // touch the asset.
        DistanceSignPrefab = Instantiate(DistanceSignPrefab) as GameObject;
    }

    void OnReset()
    {
        m_lastSpawnedZDistanceNames = 0f;
        m_lastSpawnedZDistanceDist = 0f;

        m_distSignEnum = SpawnSignDistancesEnum();
        m_distSignEnum.MoveNext();
    }

    void Start()
    {
        UILabel newLabel = DistanceSignPrefab.GetComponentInChildren<UILabel>();
                
        // Copies the font, atlas and material one after another, so that switching to the bent
        // shader only affects this sign's label.
        newLabel.font = Instantiate(newLabel.font.replacement) as UIFont;
        newLabel.font.atlas = Instantiate(newLabel.font.atlas) as UIAtlas;
        newLabel.font.atlas.spriteMaterial = new Material(newLabel.font.atlas.spriteMaterial);
        newLabel.font.atlas.spriteMaterial.shader = BendedUIShader;

        // The template itself stays inactive; only the copies spawned from the pool are shown.
        DistanceSignPrefab.SetActiveRecursively(false);

        m_cameraTransform = Camera.main.transform;
        m_lastSpawnedZDistanceNames = m_cameraTransform.position.z;
        m_lastSpawnedZDistanceDist = m_cameraTransform.position.z;
        
        m_effectsCollection = PoolManager.poolCollections["Effects"];
        m_effectsCollection.AddPool(DistanceSignPrefab, PREFAB_POOL_COUNT);
        
        foreach (var run in MonoSingleton<LocalRunsHistoryScript>.Instance.GetBestRuns())
        {
            var score = new GameCenter.LeaderboardScore() { userName = run.playerName, value = run.distance };
            m_distances.Add(score);            
        }
        // Scores fetched later are merged into this same list and it is re-sorted.
        m_distances.Sort(DistanceSortFunctionAsc);

        StartCoroutine(RequestScores());
    }

    /// <summary>
    /// Each kind of sign tracks its own spawn frontier. A name window of SpawnZMin starts at the
    /// names' frontier, so no score is skipped; a marker window starts at the camera's z plus
    /// SpawnZAhead.
    /// </summary>
    void Update()
    {
        float zDist = m_cameraTransform.position.z + SpawnZAhead;
        if (zDist > m_lastSpawnedZDistanceNames)
        {
            SpawnSignsNames(m_lastSpawnedZDistanceNames);
        }

        if (zDist > m_lastSpawnedZDistanceDist)
        {
            SpawnSignsDistances(zDist);
        }
    }

    private void SpawnSignsNames(float spawnFrom)
    {
        // One window of SpawnZMin per call. With a frontier of 40, scores from 40 to 50 (both ends
        // excluded) spawn, for example 45, and the frontier moves to 50.
        float spawnTo = spawnFrom + SpawnZMin;

        for (int i = 0; i < m_distances.Count; i++)
        {
            GameCenter.LeaderboardScore entry = m_distances[i];

            if (entry.value <= spawnFrom)
            {
                continue;
            }

            if (entry.value >= spawnTo)
            {
                break;
            }

            SpawnSign(entry.value, entry.userName, true);
        }

        m_lastSpawnedZDistanceNames = spawnTo;
    }

    private void SpawnSignsDistances(float spawnFrom)
    {
        float spawnTo = spawnFrom + SpawnZMin;

        // With the default SpawnZMin of 10 the loop runs once, and at most one marker spawns per
        // step. For example, a camera at z 25 gives a start of 55, which is past 50, so "50m"
        // spawns and the next marker becomes 100.
        for (float z = spawnFrom; z < spawnTo; z += 10)
        {
            int distance = (int) m_distSignEnum.Current;
            if (z > distance)
            {
                SpawnSign(distance, distance + "m", false);
                m_distSignEnum.MoveNext();
            }
        }

        m_lastSpawnedZDistanceDist = spawnTo;
    }

    private IEnumerator SpawnSignDistancesEnum()
    {
        // Yields 50, 100, then 250, 500, 750 and so on; the values are boxed ints that
        // SpawnSignsDistances casts back.
        yield return 50;       
        yield return 100;        

        int nextSpawnPoint = 0;
        while (true)
        {
            nextSpawnPoint += 250;
            yield return nextSpawnPoint;
        }
    }

    private IEnumerator RequestScores()
    {
        // Checks for authentication once a second before asking for any scores.
        while (!GameCenter.Instance.isAuthenticated)
        {
            yield return new WaitForSeconds(QUERY_SCORES_BETWEEN_SEC);
        }
        
        // Index of the first score to request; it goes up by 100 after each request, whether or
        // not that request's callback has run yet.
        int loadedCount = 1;
        bool stop = false;
        float lastQueriedTime = -1f;

        while (true)
        {
            // Waits 1.1 s if the last request was less than a second ago, to space out requests.
            if (Time.realtimeSinceStartup < lastQueriedTime + QUERY_SCORES_BETWEEN_SEC)
            {
                yield return new WaitForSeconds(QUERY_SCORES_BETWEEN_SEC + 0.1f);
            }
            // The callback sets this flag when a page comes back empty or the cache is too large;
            // it is read before each new request.
            if (stop)
            {
                break;
            }
            
            GameCenter.Instance.GetLeaderboardsScore(loadedCount, LOAD_SCORES_COUNT_PACK, (scores) =>
                                                     {
                                                         if (scores.Length == 0)
                                                         {
                                                             stop = true;
                                                             return;
                                                         }
                                                         m_distances.AddRange(scores);
                                                         m_distances.Sort(DistanceSortFunctionAsc);
                                                         if (m_distances.Count > MAX_SCORES_CACHE_SIZE)
                                                         {
                                                             stop = true;
                                                             return;
                                                         }
                                                     });

            loadedCount += LOAD_SCORES_COUNT_PACK;
            lastQueriedTime = Time.realtimeSinceStartup;
        }
    }

    private void SpawnSign(float zPos, string text, bool toLeft)
    {
        Transform template = DistanceSignPrefab.transform;
        Vector3 pos = template.localPosition;
        Quaternion rot = template.rotation;

        pos.z = zPos;
        // Name signs go on the mirrored side: x is flipped, and negating only the y part of a pure
        // yaw rotation turns an angle of θ into -θ, for example 90° into -90°.
        if (toLeft)
        {
            pos.x = -pos.x;
            rot.y = -rot.y; // rotate 180 deg
        }

        // Every sign is a pooled copy of the one template, placed at the score or marker z.
        GameObject newSign = m_effectsCollection.Spawn(DistanceSignPrefab, pos, rot);
        UILabel label = newSign.GetComponentInChildren<UILabel>();
        label.text = text;
    }

    private int DistanceSortFunctionAsc(GameCenter.LeaderboardScore a, GameCenter.LeaderboardScore b)
    {
        return a.value.CompareTo(b.value);
    }
}
