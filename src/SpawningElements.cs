/*
 * Registers pools for platforms, coins, obstacles, powerups and effects, then spawns those objects
 * at requested positions. Init must run before any spawn call, because it loads the pool
 * collections into fields. Platform spawns other than empty ones snap y to the prefab's height.
 * Every platform and small crocodile spawn is recorded in m_platformsCache, which
 * SpawnWoodObstacle queries to place a bubble beside a log when none is near. m_lastMagnetZ is set
 * by magnet spawns and rewound by Reset; GetCoinProbabilityIncrease reads it to boost coins after
 * a magnet.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawningElements : MonoSingleton <SpawningElements>
{
	public const float COIN_STANDALONE_PROBABILITY = 0.1f;

	public GameObject	stonePrefab,		//prefabs references
						bubblePrefab,
						emptyPlatformPrefab,
						woodPrefab,
						turtlePrefab,
						coinPrefab,
						superCoinPrefab,
						smallCrocodilePrefab,
						woodObstaclePrefab;
	/// <summary>
	/// One of these is picked at random for each lily spawn, and the lily pool size is split among
	/// them.
	/// </summary>
	public GameObject[] lilypadPrefabs;
	public GameObject searosePrefab,
					trampolinePrefab,
					duckPrefab,
					dragonflyPrefab,
					grasshopperPrefab,
					magnetPrefab,
					hatPrefab;

	[SerializeField]
	private SurfingBoard m_surfingBoardPrefab;

	private PoolCollection m_platformsCollection;
	private PoolCollection m_coinsCollection;
	private PoolCollection m_obstaclesCollection;
	private PoolCollection m_powerupsCollection;
	private PoolCollection m_effectsCollection;

	/// <summary>
	/// z of the last wood log; SpawnObstacle places a new log only this far or more past it.
	/// </summary>
	private float m_lastWoodObstacleDistance_z;

	/// <summary>
	/// Filled by every platform spawn and emptied by Reset.
	/// </summary>
	private LastPlatformsCache m_platformsCache = new LastPlatformsCache();

	/// <summary>
	/// Reset puts this at -300, so a new run only gets the boost for z below -300 plus the boost
	/// length.
	/// </summary>
	private float m_lastMagnetZ;

	/// <summary>
	/// Coin-track tuning for SpawnCoinTrackOnTrampoline: coins cover the first 70% of the jump,
	/// 2.64 apart. Each is kept with probability 0.8 and lowered 0.8 below the arc.
	/// </summary>
	const float TRAMPOLINE_COIN_TO_Z = 0.7f;
	const float TRAMPOLINE_COIN_BETWEEN_Z = 2.64f;

	const float TRAMPOLINE_COIN_PROBABILLITY = 0.8f;

	const float TRAMPOLINE_COIN_Y_OFFSET = -0.8f;

	/// <summary>
	/// Returns the LevelSettings increase while z is less than the last magnet's z plus the boost
	/// length, and 0 at or beyond that point.
	/// </summary>
	public float GetCoinProbabilityIncrease(float z)
	{
		if (z < m_lastMagnetZ + LevelSettings.COIN_PROBABILITY_INCREASE_AFTER_MAGNET_LENGTH)
			return LevelSettings.COIN_PROBABILITY_INCREASE_AFTER_MAGNET;
		else
			return 0;
	}

	public override void Init()
	{
		base.Init();

		// Base size for every pool; the others derive from it. That gives 27 small crocodiles, 6
		// wood logs, 18 per powerup, 81 empty platforms and 108 supercoins.
		int count = 54;
        
        m_platformsCollection = PoolManager.poolCollections["Platforms"];
		// Integer division splits 54 among the lily prefabs, for example 13 each for 4 prefabs.
		foreach (GameObject lilypadPrefab in lilypadPrefabs)
			m_platformsCollection.AddPool(lilypadPrefab, count / lilypadPrefabs.Length);
		m_platformsCollection.AddPool(stonePrefab, count);
		m_platformsCollection.AddPool(bubblePrefab, count);
		m_platformsCollection.AddPool(woodPrefab, count);
		m_platformsCollection.AddPool(turtlePrefab, count);
        // Empty platforms get 27 + 54 = 81 slots; coin tracks also place them.
        m_platformsCollection.AddPool(emptyPlatformPrefab, Mathf.RoundToInt(count / 2f) + count);

		int coinCountInPool = count;

        m_coinsCollection = PoolManager.poolCollections["Coins"];
        m_coinsCollection.AddPool(coinPrefab, coinCountInPool);
        m_coinsCollection.AddPool(superCoinPrefab, coinCountInPool + count);

        int obstaclesCount = (int)(count / 2f);

        m_obstaclesCollection = PoolManager.poolCollections["Obstacles"];
        m_obstaclesCollection.AddPool(smallCrocodilePrefab, obstaclesCount);
		m_obstaclesCollection.AddPool(woodObstaclePrefab, (int)(obstaclesCount / 4f));

        int powerupsCount = (int)(count / 3f);

        m_powerupsCollection = PoolManager.poolCollections["Powerups"];
		m_powerupsCollection.AddPool(searosePrefab, powerupsCount);
		m_powerupsCollection.AddPool(trampolinePrefab, powerupsCount);
		m_powerupsCollection.AddPool(duckPrefab, powerupsCount);
		m_powerupsCollection.AddPool(dragonflyPrefab, powerupsCount);
		m_powerupsCollection.AddPool(grasshopperPrefab, powerupsCount);
		m_powerupsCollection.AddPool(hatPrefab, powerupsCount);
		m_powerupsCollection.AddPool(magnetPrefab, powerupsCount);
		m_powerupsCollection.AddPool(m_surfingBoardPrefab, 2);

        // Adds effect pools of 5 for the active effects of the duck, searose and trampoline and
        // for the bubble's jump-out effect. Each is added only when the prefab has such an effect.
        m_effectsCollection = PoolManager.poolCollections["Effects"];
        //For every active powerup effect pool set up subid effect
        InitActiveEffectPowerupPool(duckPrefab);
        InitActiveEffectPowerupPool(searosePrefab);
        InitActiveEffectPowerupPool(trampolinePrefab); InitActiveEffectPlatformPool(bubblePrefab);

        // Init ends with Reset, so a fresh run starts with an empty cache and no magnet boost.
        Reset();
	}

	public void Reset()
	{
		m_platformsCache.Clear();
		m_lastMagnetZ = -300;
	}

    /// <summary>
    /// Both helpers need the prefab to carry a Powerup or Platform component; a missing effect
    /// prefab adds no pool.
    /// </summary>
    private void InitActiveEffectPowerupPool(GameObject powerupGameObject)
    {
        ParticleSystem particle = powerupGameObject.GetComponent<Powerup>().ActiveEffectPrefab;
        if (particle != null) m_effectsCollection.AddPool(particle.gameObject, 5);
    }
    private void InitActiveEffectPlatformPool(GameObject platformGameObject)
    {
        ParticleSystem particle = platformGameObject.GetComponent<Platform>().JumpOutEffectPrefab;
        if (particle != null) m_effectsCollection.AddPool(particle.gameObject, 5);
    }

	public Platform SpawnPlatformStone(Vector3 pos, bool randomRotation)
	{
        // y comes from the prefab, so only x and z of pos are used.
        pos.y = stonePrefab.transform.position.y;
		GameObject go = m_platformsCollection.Spawn(stonePrefab, pos, Quaternion.identity);

		// Rotates by 0 to 360 degrees about the vertical axis through the spawn point, so the
		// position stays where it was.
		if (randomRotation)
			go.transform.RotateAround(pos, Vector3.up, Random.Range(0f, 360f));

		Platform result = go.GetComponent<Platform>();
		result.ApplyShadowOffset();

		m_platformsCache.AddPlatform(result);
		return result;
	}

	public Platform SpawnPlatformLilypad(Vector3 pos, bool randomRotation)
	{
		// Random.Range with ints excludes the upper bound, so each index in the array can be
		// picked.
		GameObject lilypadPrefab = lilypadPrefabs[Random.Range(0, lilypadPrefabs.Length)];
        pos.y = lilypadPrefab.transform.position.y;
        GameObject go = m_platformsCollection.Spawn(lilypadPrefab, pos, Quaternion.identity);

		if (randomRotation)
			go.transform.RotateAround(pos, Vector3.up, Random.Range(0f, 360f));

		Platform result = go.GetComponent<Platform>();
		result.ApplyShadowOffset();

		m_platformsCache.AddPlatform(result);
		return result;
	}

	public Platform SpawnPlatformWood(Vector3 pos, float driftSpeed)
	{
        pos.y = woodPrefab.transform.position.y;
        GameObject go = m_platformsCollection.Spawn(woodPrefab, pos, woodPrefab.transform.rotation);
		// Half of the logs are turned 180 degrees about the vertical axis through pos.
		if (Random.value >= .5f)
			go.transform.RotateAround(pos, Vector3.up, 180f);

		Platform result = go.GetComponent<Platform>();
		result.driftSpeed = driftSpeed;
		result.RefreshDriftDir();
		result.ApplyShadowOffset();

		m_platformsCache.AddPlatform(result);
		return result;
	}

	public PlatformTurtle SpawnPlatformTurtle(Vector3 pos, float driftSpeed)
	{
		pos.y = turtlePrefab.transform.position.y;
        GameObject go = m_platformsCollection.Spawn(turtlePrefab, pos, Quaternion.identity);
		
		PlatformTurtle result = go.GetComponent<PlatformTurtle>();
		
		result.driftSpeed = driftSpeed;
		result.RefreshDriftDir();

		// A turtle whose refreshed direction is 1 is turned 180 degrees and given -1 instead, so a
		// direction of 1 does not leave this method.
		if (result.driftDir == 1)
		{
			result.transform.Rotate (0f, 180f, 0f);
			result.driftDir = -1;
		}

		result.SetRandomLives ();
		result.ApplyShadowOffset();
		m_platformsCache.AddPlatform(result);
		return result;
	}

    public Platform SpawnPlatformBubble(Vector3 pos)
    {
        pos.y = bubblePrefab.transform.position.y;
        GameObject go = m_platformsCollection.Spawn(bubblePrefab, pos, Quaternion.identity);

        Platform result = go.GetComponent<Platform>();
        result.ApplyShadowOffset();

        m_platformsCache.AddPlatform(result);
        return result;
    }

	/// <summary>
	/// Dispatches on type. Lilies and stones get a random rotation, and movementSpeed only reaches
	/// wood and turtles. SmallCroc returns null when SpawnObstacle places a wood log instead.
	/// </summary>
	public Platform SpawnPlatform(Platform.Type type, Vector3 pos, float movementSpeed = 0f)
	{
		switch(type)
		{
			case Platform.Type.Lily:
				return SpawnPlatformLilypad(pos, true);
	    
			case Platform.Type.Stone:
                return SpawnPlatformStone(pos, true);

			case Platform.Type.Bubble:
                return SpawnPlatformBubble(pos);
			
			case Platform.Type.Wood:
                return SpawnPlatformWood(pos, movementSpeed);
			
			case Platform.Type.Turtle:
                return SpawnPlatformTurtle(pos, movementSpeed);
			
			case Platform.Type.SmallCroc:
				return SpawnObstacle(pos);

            case Platform.Type.Empty:
                return SpawnPlatformEmpty(pos);

            default:
                throw new System.ApplicationException("Unexpected platform " + type);
		}
	}

	public void AddSmallCoin(Platform platform)
	{
		platform.AddCoin(coinPrefab);
	}

	/// <summary>
	/// Does not record the coin in the platform cache. localScale is set to one before parenting;
	/// the parent setter keeps world scale, so the coin keeps roughly unit size in the world
	/// whatever the parent's scale.
	/// </summary>
	public Coin SpawnAndGetCoin(Vector3 pos, Transform parent)
	{
        GameObject go = PoolManager.poolCollections["Coins"].Spawn(coinPrefab, pos);
		Transform tr = go.transform;
        tr.localScale = Vector3.one;
        tr.parent = parent;
		return go.GetComponent<Coin>();
	}

	public void AddBigCoin(Platform platform)
	{
		platform.AddCoin(superCoinPrefab);
	}

	/// <summary>
	/// LevelSettings decides from the platform's z whether a supercoin replaces the small coin.
	/// </summary>
	public void AddCoin(Platform platform)
	{
		if (MonoSingleton<LevelSettings>.Instance.SpawnSupercoinInsteadOfCoin(platform.transform.position.z))
		{
			AddBigCoin(platform);
		}
		else
		{
			AddSmallCoin(platform);
		}
	}

    /// <summary>
    /// Unlike the other platform spawns, y is kept as passed, which lets coin tracks place empty
    /// platforms along a jump arc.
    /// </summary>
    public Platform SpawnPlatformEmpty(Vector3 pos)
	{
        GameObject go = m_platformsCollection.Spawn(emptyPlatformPrefab, pos, Quaternion.identity);

        Platform result = go.GetComponent<Platform>();
	
		m_platformsCache.AddPlatform(result);

		return result;
	}

	public Platform SpawnObstacle(Vector3 pos)
	{
		// Obstacles sit 1 unit further along z than requested, and the gap check and log placement
		// both use the shifted z.
		pos.z += 1;

		// A wood log needs both the minimum gap since the last log and LevelSettings' choice for
		// this z; when one is placed, the method returns null.
		if(pos.z - m_lastWoodObstacleDistance_z >= LevelSettings.MIN_WOOD_OBSTACLE_DISTANCE_Z && MonoSingleton<LevelSettings>.Instance.ObstacleIsWood(pos.z))
		{
			SpawnWoodObstacle(pos);
			return null;
		}

		return SpawnSmallCrocodile(pos);

	}

	private Platform SpawnSmallCrocodile(Vector3 pos)
	{
		// Small crocodiles use a fixed y of -1.3 and are turned 180 degrees about y.
		pos.y = -1.3f;

        GameObject go = m_obstaclesCollection.Spawn(smallCrocodilePrefab, pos, Quaternion.Euler(0, 180, 0));
		Platform result = go.GetComponent<Platform>();

		result.ApplyShadowOffset();

		m_platformsCache.AddPlatform(result);
		return result;
	}

	private void SpawnWoodObstacle(Vector3 pos)
	{
		// The z is recorded before pos changes, so the next gap check in SpawnObstacle measures
		// from this log.
		m_lastWoodObstacleDistance_z = pos.z;

		// The log is placed 4.1 to 5.2 units out on the side of pos.x. Mathf.Sign returns 1 for 0,
		// so x = 0 goes to the positive side, where the log is turned 180 degrees.
		pos.x = Random.Range(4.1f, 5.2f) * Mathf.Sign(pos.x);
		pos.y = 0.5f;

		float yAngle = 0;

		if(pos.x > 0)
			yAngle = 180;

        m_obstaclesCollection.Spawn(woodObstaclePrefab, pos, Quaternion.Euler(0, yAngle, 0));
		
		#region check if platform exists around

		// Checks z from pos.z - 2 to pos.z - 1, between x = 0 and 2 units toward the log's side.
		// If no non-empty platform is there, a bubble goes in the middle. Example: a log at z 50
		// and x 4.6 gives the area z 48 to 49, x 0 to 2, and a bubble at (1, 0, 48.5), whose y is
		// then replaced by the bubble prefab's.
		float centreX = 0;
		float logSideX = pos.x > 0 ? 2 : -2;

		float neededPlatformPosCehckerEndZ = pos.z - 1;
		float neededPlatformPosCehckerStratZ = neededPlatformPosCehckerEndZ - 1f;

		if(!m_platformsCache.hasNotEmptyPlatformInArea(neededPlatformPosCehckerStratZ, neededPlatformPosCehckerEndZ, centreX, logSideX))
		{
            SpawnPlatformBubble(new Vector3((centreX + logSideX) / 2, 0, (neededPlatformPosCehckerEndZ + neededPlatformPosCehckerStratZ) / 2));
		}
		#endregion
	}

	/// <summary>
	/// Places a log at the given x and z with y 0.5 and a random 0 or 180 degree turn. It skips the
	/// gap check and the bubble check but still updates the last log z.
	/// </summary>
	public void SpawnWoodObstacleOverRiver(Vector3 pos)
	{
		m_lastWoodObstacleDistance_z = pos.z;
		
		pos.y = 0.5f;
		
		float yAngle = Random.value > 0.5f ? 0 : 180f;

    	m_obstaclesCollection.Spawn(woodObstaclePrefab, pos, Quaternion.Euler(0, yAngle, 0));
	}

	/// <summary>
	/// Returns the active-object collection of the wood log pool.
	/// </summary>
	public ICollection<PoolDetector> GetActiveWoodObstaclesList()
	{
		return m_obstaclesCollection.GetPool(woodObstaclePrefab).GetActiveObjects();
	}

	/// <summary>
	/// Height is an absolute world y. Platform types not listed keep height 0. Searose and lily
	/// trampolines sit at 0.1.
	/// </summary>
	public Powerup SpawnPowerup(Platform platformScript, Powerup.Type powerupType, bool allowAdditions)
	{
        // Each powerup type picks a prefab, a height per platform type and a facing. Duck,
        // dragonfly and grasshopper face 150 to 210 degrees about y, and the hat is tilted 270
        // degrees about x.
        GameObject prefab = null;
		float height = 0f, xAngle = 0f, yAngle = 0f;

		switch(powerupType)
		{
			case Powerup.Type.Searose:
				prefab = searosePrefab;
				height = 0.1f;
				break;
	        
			case Powerup.Type.Trampoline:
				prefab = trampolinePrefab;
				switch(platformScript.type)
				{
					case Platform.Type.Lily:
						height = 0.1f;
						break;
					case Platform.Type.Stone:
						height = 0.45f;
						break;
					case Platform.Type.Wood:
						height = 0.15f;
						break;
					case Platform.Type.Turtle:
						height = 0.17f;
						break;
					case Platform.Type.Bubble:
						height = 0.55f;
						break;
				}
				break;

			case Powerup.Type.Duck:
				prefab = duckPrefab;
				yAngle = Random.Range(150f, 210f);
				
				switch(platformScript.type)
				{
					case Platform.Type.Stone:
						height = 0.45f;
						break;
					case Platform.Type.Wood:
						height = 0.15f;
						break;
					case Platform.Type.Turtle:
						height = 0.2f;
						break;
					case Platform.Type.Bubble:
						height = 0.55f;
						break;
				}
				break;
	        
			case Powerup.Type.Dragonfly:
				prefab = dragonflyPrefab;
				yAngle = Random.Range(150f, 210f);    //180 +- 30
				
				switch(platformScript.type)
				{
					case Platform.Type.Stone:
						height = 0.23f;
						break;
					case Platform.Type.Wood:
						height = -0.06f;
						break;
					case Platform.Type.Turtle:
						height = 0f;
						break;
					case Platform.Type.Bubble:
						height = 0.32f;
						break;
				}
				break;
	        
			case Powerup.Type.Grasshopper:
				prefab = grasshopperPrefab;
				yAngle = Random.Range(150f, 210f);    //180 +- 30
				
				switch(platformScript.type)
				{
					case Platform.Type.Lily:
						height = 0.05f;
						break;
					case Platform.Type.Stone:
						height = 0.25f;
						break;
					case Platform.Type.Wood:
						height = -0.1f;
						break;
					case Platform.Type.Turtle:
						height = -0.07f;
						break;
					case Platform.Type.Bubble:
						height = 0.3f;
						break;
				}
				break;

			case Powerup.Type.Hat:
				prefab = hatPrefab;
				xAngle = 270f;
				
				switch(platformScript.type)
				{
					case Platform.Type.Lily:
						height = 0.15f;
						break;
					case Platform.Type.Stone:
						height = 0.55f;
						break;
					case Platform.Type.Wood:
						height = 0.35f;
						break;
					case Platform.Type.Turtle:
						height = 0.27f;
						break;
					case Platform.Type.Bubble:
						height = 0.65f;
						break;
				}
				break;
	        
			case Powerup.Type.Magnet:
				prefab = magnetPrefab;
				switch(platformScript.type)
				{
					case Platform.Type.Lily:
						height = 0.03f;
						break;
					case Platform.Type.Stone:
						height = 0.4f;
						break;
					case Platform.Type.Wood:
						height = 0.2f;
						break;
					case Platform.Type.Turtle:
						height = 0.08f;
						break;
					case Platform.Type.Bubble:
						height = 0.55f;
						break;
				}
				break;

			default:
				throw new System.ApplicationException("Unknown powerup type " + powerupType);
		}

		// The powerup takes the platform's x and z with the chosen height. It is then parented to
		// the platform; the parent setter keeps its world position, and from then on it moves with
		// the platform.
		Vector3 platformPos = platformScript.transform.position;
		Vector3 powerupPos = new Vector3(platformPos.x, height, platformPos.z);
		GameObject go = m_powerupsCollection.Spawn(prefab, powerupPos, Quaternion.Euler(xAngle, yAngle, 0));
		go.transform.parent = platformScript.transform;
		
		Powerup result = go.GetComponent<Powerup>();
		
		platformScript.powerup = result;

		// A magnet's z opens the coin boost window read by GetCoinProbabilityIncrease.
		if(powerupType == Powerup.Type.Magnet)
		{
			m_lastMagnetZ = platformPos.z;
		}

		// A coin track is tried only for searoses and trampolines on lily, stone or bubble
		// platforms, when allowAdditions is set and LevelSettings agrees for this z.
		if(allowAdditions)
		{
			if(platformScript.type == Platform.Type.Lily
				|| platformScript.type == Platform.Type.Stone || platformScript.type == Platform.Type.Bubble)
			{
				if(powerupType == Powerup.Type.Searose || powerupType == Powerup.Type.Trampoline)
				{
					if(MonoSingleton<LevelSettings>.Instance.SpawnTrampolineCoinTrack(powerupPos.z))
					{
						SpawnCoinTrackOnTrampoline(result, powerupPos);
					}
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Traces the trampoline jump from the powerup's launch velocities and lays coins on empty
	/// platforms along it.
	/// </summary>
	void SpawnCoinTrackOnTrampoline(Powerup powerup, Vector3 powerupPos)
	{
		float initialV, horizontalV;
		powerup.GetTrampolineVelocities(out initialV, out horizontalV);

		// Rise time is v / g. The peak is v * t - g * t² / 2 above the launch, plus the powerup's
		// y, and the fall time is sqrt(2h / g). Example with gravity -9.81, v = 9.81 and y = 0.1:
		// rise 1 s, peak 5.005 and fall about 1.01 s, so a horizontal speed of 5 gives a jump of
		// about 10.05.
		float timeToTopPoint = initialV / -Physics.gravity.y;
		float topHeight = (initialV * timeToTopPoint + 0.5f * Physics.gravity.y * Mathf.Pow(timeToTopPoint, 2));
		topHeight += powerupPos.y;
		
		float timeOfFall = Mathf.Sqrt(2 * topHeight / -Physics.gravity.y);
		
		float fullTime = timeToTopPoint + timeOfFall;

		float jumpDistance = horizontalV * fullTime;

		// Coins start one spacing ahead of the powerup and stop at 70% of the jump. In the example
		// above the limit is 7.035, which gives candidates at +2.64 and +5.28.
		for(float z = TRAMPOLINE_COIN_BETWEEN_Z; z <= jumpDistance * TRAMPOLINE_COIN_TO_Z; z += TRAMPOLINE_COIN_BETWEEN_Z)
		{
			// Random.value above 0.8 skips a coin, so about 80% are kept.
			if(Random.value > TRAMPOLINE_COIN_PROBABILLITY)
				continue;

			// The height at a forward distance comes from the time taken to cover it. At 2.64 with
			// speed 5, t is 0.528 and dY is about 3.81, so the coin sits near 0.1 + 3.81 - 0.8 =
			// 3.11.
			float time = z / horizontalV;
			float dY = (initialV * time + 0.5f * Physics.gravity.y * Mathf.Pow(time, 2));
			
			Vector3 pos = new Vector3(powerupPos.x, powerupPos.y + dY + TRAMPOLINE_COIN_Y_OFFSET, powerupPos.z + z);
			Platform newPlatform = SpawnPlatformEmpty(pos);
			AddCoin(newPlatform);
		}
	}

	/// <summary>
	/// Deactivates every active platform whose z lies within radius of point.z, bounds included,
	/// whatever its x or y.
	/// </summary>
	public void DespawnAllPlatformsNearZ(Vector3 point, float radius)
	{
        ICollection<PoolDetector> activePlatforms = m_platformsCollection.GetActiveObjects();
		
		float zMin = point.z - radius;
		float zMax = point.z + radius;

		foreach(PoolDetector platformDetector in activePlatforms)
		{
			float z = platformDetector.transform.position.z;
			if(z < zMin || z > zMax)
				continue;
			
			platformDetector.pool.Deactivate(platformDetector);
		}
	}

	/// <summary>
	/// Deactivates every active obstacle except the one whose PoolDetector sits on except. A null
	/// except, or one without a PoolDetector, spares none.
	/// </summary>
	public void DespawnAllObstacles(GameObject except)
	{
		PoolDetector exceptDetector = null;

		if (except != null)
			exceptDetector = except.GetComponent<PoolDetector>();

        ICollection<PoolDetector> activeObstacles = m_obstaclesCollection.GetActiveObjects();

		foreach(PoolDetector obstacleDetector in activeObstacles)
		{
			if (exceptDetector == obstacleDetector)
				continue;
			obstacleDetector.pool.Deactivate(obstacleDetector);
		}
	}

	/// <summary>
	/// Uses the prefab's y and rotation, keeps only x and z from pos, and draws from the pool of
	/// two boards made in Init.
	/// </summary>
	public SurfingBoard SpawnSurfingBoard(Vector3 pos)
	{
		pos.y = m_surfingBoardPrefab.transform.position.y;

		SurfingBoard surfingBoard = m_powerupsCollection.Spawn<SurfingBoard>(m_surfingBoardPrefab, pos, m_surfingBoardPrefab.transform.rotation);

		return surfingBoard;
	}
}
