/*
 * Implements platform spawners that can be nested. A common spawner places one platform of a fixed
 * type, plus either a coin or a possible powerup. Wrappers add a nearby obstacle, pick one of two
 * spawners, or add a sidekick platform. Each Spawn receives the position and the relative distance
 * from the spawner start and passes them to what it wraps. Coins come in runs whose progress is
 * held per CommonPlatformSpawner instance, and the static instances are shared by every caller.
 */
using UnityEngine;

public class CommonPlatformSpawner : IPlatformSpawner {
	private static readonly int[] COIN_TRACK_LENGTHS = {1, 3, 5};
	private static readonly float[] COIN_TRACK_LENGTHS_FRQ = {25f, 50f, 25f};
	
	/// <summary>
	/// Run lengths of 1, 3 and 5 are drawn with weights 25, 50 and 25.
	/// </summary>
	private static readonly ProbabilityDistribution<int> m_lengthProbs = new ProbabilityDistribution<int>(COIN_TRACK_LENGTHS, COIN_TRACK_LENGTHS_FRQ);
	
	private readonly Platform.Type m_platformType;
	private readonly float m_spawnCoinProbability;
	private readonly float m_movementSpeed;
	
	private int m_currentCoinSequenceLengthWanted;
	private int m_currentCoinSequenceLengthGenerated;
	
	public CommonPlatformSpawner(Platform.Type type, float spawnCoinProbability) : this(type, spawnCoinProbability, 0) {}
	
	public CommonPlatformSpawner(Platform.Type type, float spawnCoinProbability, float movementSpeed) {
		m_platformType = type;
		m_spawnCoinProbability = spawnCoinProbability;
		m_movementSpeed = movementSpeed;
	}
	
	public static readonly CommonPlatformSpawner lilypadSpawner = new CommonPlatformSpawner(Platform.Type.Lily, 0);
	public static readonly CommonPlatformSpawner lilypadSpawner1C = new CommonPlatformSpawner(Platform.Type.Lily, 1);
	public static readonly CommonPlatformSpawner lilypadSpawner05C = new CommonPlatformSpawner(Platform.Type.Lily, 0.5f);
	public static readonly CommonPlatformSpawner stoneSpawner = new CommonPlatformSpawner(Platform.Type.Stone, 0);
	public static readonly CommonPlatformSpawner stoneSpawner1C = new CommonPlatformSpawner(Platform.Type.Stone, 1);
	public static readonly CommonPlatformSpawner bubbleSpawner = new CommonPlatformSpawner(Platform.Type.Bubble, 0);
	public static readonly CommonPlatformSpawner crocodileSpawner = new CommonPlatformSpawner(Platform.Type.SmallCroc, 0);
	public static readonly CommonPlatformSpawner emptyWithCoinPlatformSpawner = new CommonPlatformSpawner(Platform.Type.Empty, 1);
	
	public Platform Spawn(Vector3 pos, float relativeDistanceFromSpawnerStart) {
		Platform platform = MonoSingleton<SpawningElements>.Instance.SpawnPlatform(m_platformType, pos, m_movementSpeed);
		// A platform that gets a coin is never offered a powerup.
		if (ShouldSpawnCoin(pos)) {
			MonoSingleton<SpawningElements>.Instance.AddCoin(platform);
		} else {
			SpawnerHelper.SpawnApplicablePowerupIfNeeded(platform);
		}
		return platform;
	}
	
	private bool ShouldSpawnCoin(Vector3 pos) {
		// Bubble, SmallCroc and Logo platforms never carry coins and leave the run state
		// untouched.
		switch (m_platformType) {
			case Platform.Type.Bubble:
			case Platform.Type.SmallCroc:
			case Platform.Type.Logo:
				return false;
		}
		var realSpawnCoinProbability = m_spawnCoinProbability;
		realSpawnCoinProbability += MonoSingleton<SpawningElements>.Instance.GetCoinProbabilityIncrease(pos.z);
		if (realSpawnCoinProbability > 1) {
			realSpawnCoinProbability = 1;
		}
		// At a probability of 1 or more, every platform gets a coin and the run counters are not
		// changed.
		if (realSpawnCoinProbability == 1) {
			return true;
		}
		// A new run starts only when none is in progress. E.g. drawing 3 gives coins on this call
		// and the next two; the fourth call then ends the run and returns false without rolling.
		if ((m_currentCoinSequenceLengthGenerated == 0) && (Random.value < realSpawnCoinProbability)) {
			m_currentCoinSequenceLengthWanted = m_lengthProbs.calculateValue();
			m_currentCoinSequenceLengthGenerated = 1;
			return true;
		}
		if ((m_currentCoinSequenceLengthGenerated > 0) && (m_currentCoinSequenceLengthGenerated < m_currentCoinSequenceLengthWanted)) {
			m_currentCoinSequenceLengthGenerated++;
			return true;
		}
		m_currentCoinSequenceLengthGenerated = 0;
		m_currentCoinSequenceLengthWanted = 0;
		return false;
	}
}

public class OneAndMonsterPlatformSpawner : IPlatformSpawner {
	private IPlatformSpawner m_mainSpawner;
	private float m_monsterProbability;
	
	public OneAndMonsterPlatformSpawner(IPlatformSpawner mainSpawner, float monsterProbability) {
		m_mainSpawner = mainSpawner;
		m_monsterProbability = monsterProbability;
	}
	
	public Platform Spawn(Vector3 pos, float relativeDistanceFromSpawnerStart) {
		Platform res = m_mainSpawner.Spawn(pos, relativeDistanceFromSpawnerStart);
		// The obstacle goes at the sidekick x for the same z, in addition to the main platform.
		if (Random.value < m_monsterProbability) {
			pos.x = SpawnerHelper.SidekickPosition(pos.x);
			MonoSingleton<SpawningElements>.Instance.SpawnObstacle(pos);
		}
		return res;
	}
}

public class OneOfTwoPlatformSpawner : IPlatformSpawner {
	private IPlatformSpawner m_first;
	private IPlatformSpawner m_second;
	private float m_probabilityOfFirst;
	
	public OneOfTwoPlatformSpawner(IPlatformSpawner first, IPlatformSpawner second, float probabilityOfFirst) {
		m_first = first;
		m_second = second;
		m_probabilityOfFirst = probabilityOfFirst;
	}
	
	public Platform Spawn(Vector3 pos, float relativeDistanceFromSpawnerStart) {
		// E.g. a probabilityOfFirst of 0.33 uses the first spawner about one call in three.
		IPlatformSpawner usedSpawner = (Random.value < m_probabilityOfFirst ? m_first : m_second);
		return usedSpawner.Spawn(pos, relativeDistanceFromSpawnerStart);
	}
}

public class OneWithSidekickPlatformSpawner : IPlatformSpawner {
	private IPlatformSpawner m_mainSpawner;
	private IPlatformSpawner m_sidekickSpawner;
	private float m_sidekickProbability;
	private bool m_allowStandaloneCoins;
	
	public OneWithSidekickPlatformSpawner(IPlatformSpawner mainSpawner, IPlatformSpawner sidekickSpawner, float sidekickProbability, bool allowStandaloneCoins = true) {
		m_mainSpawner = mainSpawner;
		m_sidekickSpawner = sidekickSpawner;
		m_sidekickProbability = sidekickProbability;
		m_allowStandaloneCoins = allowStandaloneCoins;
	}
	
	public Platform Spawn(Vector3 pos, float relativeDistanceFromSpawnerStart) {
		Platform res = m_mainSpawner.Spawn(pos, relativeDistanceFromSpawnerStart);
		// One call in ten, when allowed, the sidekick is an Empty platform whose spawner always
		// adds a coin, giving a standalone coin instead of a regular sidekick.
		if (m_allowStandaloneCoins && Random.value <= 0.1f) {
			SpawnerHelper.SpawnSidekickPlatform(pos, CommonPlatformSpawner.emptyWithCoinPlatformSpawner, m_sidekickProbability, relativeDistanceFromSpawnerStart);
		} else {
			SpawnerHelper.SpawnSidekickPlatform(pos, m_sidekickSpawner, m_sidekickProbability, relativeDistanceFromSpawnerStart);
		}
		return res;
	}
}
