/*
 * Holds the level's tuning constants and inspector-editable curves, and turns them into random
 * decisions for generators given a z position. Most getters roll Random.value against a curve
 * evaluated at z. It also keeps two pieces of state. The first is the current platform z spacing,
 * set by UpdatePlatformZDistance or OnPaidSombreroUsed. The second is a sombrero window during
 * which sidekicks are never obstacles.
 */
using UnityEngine;

public class LevelSettings : MonoSingleton<LevelSettings> {
	public const float START_SPAWNING_Z = -10.4f;
	public const float MIN_PLATFORM_DISTANCE_Z = 2.2f;
	public const float MAX_PLATFORM_DISTANCE_Z = 4.4f;
	public const float MIN_WOOD_OBSTACLE_DISTANCE_Z = 22f;
	
	public const int MOVING_MAX_LIVES = 4;
	public const int MOVING_MIN_LIVES = 1;
	
	public const float NORMAL_WOOD_SPEED = 0.75f;
	public const float NORMAL_TURTLE_SPEED = 1f;
	
	/// <summary>
	/// LevelGenerator keeps spawning until its last z is this far beyond the camera.
	/// </summary>
	public const float MAX_SPAWN_DISTANCE_Z = 34;
	public const float SPAWNING_RANGE_X = 2;
	/// <summary>
	/// SpawnLandingLine divides its row width by this size to get how many landings fit.
	/// </summary>
	public const float PLATFORM_MAX_SIZE = 1.3f;
	public const float PLATFORM_HALF_SIZE = 0.65f;
	
	public const float COIN_PROBABILITY_INCREASE_AFTER_MAGNET_LENGTH = 30;
	public const float COIN_PROBABILITY_INCREASE_AFTER_MAGNET = 0.6f;
	
	//platform distance = z-distance between centers of platforms
	[SerializeField]
	private AnimationCurve m_zPlatformDistanceCurve = new AnimationCurve(
		new Keyframe(500, 0, 0, 90),		//from 500 meters platform distance becomes
		new Keyframe(500, 1, -90, 0) //increased.
	);
		
	/// <summary>
	/// Keyframe(time, value) gives zero tangents, so these curves ease between keys rather than run
	/// straight; halfway between two keys the value is still the midpoint, e.g. stone probability
	/// 0.5 at z=100.
	/// </summary>
	[SerializeField]
	private AnimationCurve m_stoneProbability = new AnimationCurve(
		new Keyframe(0, 0f),
		new Keyframe(200, 1f)
	);
	
	[SerializeField]
	private AnimationCurve m_bubbleProbability = new AnimationCurve(
		new Keyframe(0, 0.0f),
		new Keyframe(300, 0),
		new Keyframe(600, 1));
		
	[SerializeField]
	private AnimationCurve m_sidekickProbability = new AnimationCurve(
		new Keyframe(0, 1f),
		new Keyframe(150, 0)
	);
		
	[SerializeField]
	private AnimationCurve m_sidekickIsObstacleProb = new AnimationCurve(
		new Keyframe(0, 0f),		//no obstacles at start
		new Keyframe(500, 1)	//100 percent at 500 meters
	);

	[SerializeField] 
	private AnimationCurve m_obstacleIsWoodProb = new AnimationCurve(
		new Keyframe(0, 0.3f),
		new Keyframe(1, 0.3f)
	);

	[SerializeField]
	private AnimationCurve m_staticLineInMovingSectionProb = new AnimationCurve(
		new Keyframe(0, 0.75f),
		new Keyframe(600, 0.01f)
	);
	
	//min (max) number of lives, that moving lines have
	//the probability distribution is uniform
	[SerializeField]
	private AnimationCurve m_movingLineMinLives = new AnimationCurve(
		new Keyframe(0, MOVING_MAX_LIVES),
		new Keyframe(600, MOVING_MIN_LIVES)
	);

	[SerializeField]
	private AnimationCurve m_movingLineMaxLives = new AnimationCurve(
		new Keyframe(0, MOVING_MAX_LIVES),
		new Keyframe(800, MOVING_MIN_LIVES)
	);	
	
	
	
	/// <summary>
	/// Length in z, measured from the frog's position, of the window OnPaidSombreroUsed opens.
	/// </summary>
	[SerializeField] private float m_sombreroEffectLength = 60;
	
	private bool m_sombreroEffectStarted = false;
	private float m_sombreroEffectEndZ;
	
	
	#region COINS

	[SerializeField]
	private AnimationCurve m_supercoinProbability = new AnimationCurve(
			new Keyframe(0f, 0.05f),
			new Keyframe(1, 0.05f)
		);
			
	[SerializeField]
	private AnimationCurve m_trampolineCoinTrackProb = new AnimationCurve(
			new Keyframe(0f, 0.3f),
			new Keyframe(1, 0.3f)
		);
	
	#endregion // coins
	
	
	#region POWERUPS

	[SerializeField]
	private AnimationCurve m_powerupProbability = new AnimationCurve(
			new Keyframe(0f, 0.05f),
			new Keyframe(500, 0.1f)
		);

	[SerializeField]
	private AnimationCurve m_powerupSearoseFrequency = new AnimationCurve(
			new Keyframe(10, 0f),
			new Keyframe(300, 100)
		);
		
	[SerializeField]
	private AnimationCurve m_powerupTrampolineFrequency = new AnimationCurve(
			new Keyframe(10, 0f),
			new Keyframe(400, 80)
		);

	[SerializeField]
	private AnimationCurve m_powerupDragonflyFrequency = new AnimationCurve(
			new Keyframe(10, 0f),
			new Keyframe(300, 75)
		);

	[SerializeField]
	private AnimationCurve m_powerupDuckFrequency = new AnimationCurve(
			new Keyframe(10, 0f),
			new Keyframe(500, 65)
		);

	[SerializeField]
	private AnimationCurve m_powerupGrasshopperFrequency = new AnimationCurve(
			new Keyframe(10, 0f),
			new Keyframe(200, 80)
		);

	[SerializeField]
	private AnimationCurve m_powerupHatFrequency = new AnimationCurve(
			new Keyframe(15, 0f),
			new Keyframe(500, 80)
		);

	[SerializeField]
	private AnimationCurve m_powerupMagnetFrequency = new AnimationCurve(
			new Keyframe(10, 0f),
			new Keyframe(200, 50)
		);

	#endregion // Powerups
	
	
	#region GETTERS
	
	public Platform.Type GetMainPlatformType(float zPos) {
		// Each type gets its own roll, in order: bubble first, then stone, and Lily otherwise. At
		// z=100 the stone curve is 0.5, so whatever misses the bubble roll becomes Stone about
		// half the time.
		if(Random.value <= m_bubbleProbability.Evaluate(zPos)) {
			return Platform.Type.Bubble;
		} else if(Random.value <= m_stoneProbability.Evaluate(zPos)){
			return Platform.Type.Stone;
		} else {
			return Platform.Type.Lily;
		}
	}	
	
	public Platform.Type GetSidekickRegularPlatformType(float zPos) {
		// Sidekicks use the mix 75 units further along, so they show later platform types earlier
		// than the main line.
		return GetMainPlatformType(zPos + 75);
	}

	public bool NeedSidekickOrObstacle(float zPos) {
		return Random.value <= m_sidekickProbability.Evaluate(zPos);
	}

	
	public bool SidekickIsObstacle(float zPos){
		// This also clears the sombrero window once zPos reaches its end, so this getter has a
		// side effect.
		if (CheckSombreroEffectActive(zPos)){  // adds sombrero effect here
			return false;
		}
		return Random.value <= m_sidekickIsObstacleProb.Evaluate(zPos);
	}
	
	public bool ObstacleIsWood(float zPos) {
		return Random.value <= m_obstacleIsWoodProb.Evaluate(zPos);
	}
	
	public bool StaticLineForMovingSection(float zPos) {
		return Random.value <= m_staticLineInMovingSectionProb.Evaluate(zPos);
	}
	
	public int MovingLineLives(float zPos) {
		// Both bounds are rounded from curves, and Random.Range with ints excludes its upper
		// bound, hence cur_max + 1. At z=0 both curves give 4, so a line gets 4 lives; the result
		// is always clamped to 1..4.
		int cur_min = Mathf.RoundToInt(m_movingLineMinLives.Evaluate(zPos));
		int cur_max = Mathf.RoundToInt(m_movingLineMaxLives.Evaluate(zPos));
		if (cur_min > cur_max) cur_min = cur_max;
		
		int value = Random.Range(cur_min, cur_max + 1);
		if (value < MOVING_MIN_LIVES) return MOVING_MIN_LIVES;
		if (value > MOVING_MAX_LIVES) return MOVING_MAX_LIVES;
		return value;
	}
	
	public bool SpawnSupercoinInsteadOfCoin(float zPos) {
		return Random.value < m_supercoinProbability.Evaluate(zPos);
	}

	public bool SpawnTrampolineCoinTrack(float zPos) {
		return Random.value < m_trampolineCoinTrackProb.Evaluate(zPos);
	}
	
	public bool SpawnAnyPowerup(float zPos) {
		return Random.value < m_powerupProbability.Evaluate(zPos);
	}

	/// <summary>
	/// Evaluates the curve for the given type at z; each curve is 0 at its first key (z=10, or z=15
	/// for Hat), and an unlisted type throws.
	/// </summary>
	public float GetPowerupFrequency(Powerup.Type powerupType, float z) {
		AnimationCurve func;
		switch (powerupType) {
			case Powerup.Type.Searose:
				func = m_powerupSearoseFrequency;
				break;
			case Powerup.Type.Dragonfly:
				func = m_powerupDragonflyFrequency;
				break;
			case Powerup.Type.Duck:
				func = m_powerupDuckFrequency;
				break;
			case Powerup.Type.Trampoline:
				func = m_powerupTrampolineFrequency;
				break;
			case Powerup.Type.Grasshopper:
				func = m_powerupGrasshopperFrequency;
				break;
			case Powerup.Type.Hat:
				func = m_powerupHatFrequency;
				break;
			case Powerup.Type.Magnet:
				func = m_powerupMagnetFrequency;
				break;
			default:
				throw new System.ApplicationException("Unknown powerup type " + powerupType);
		}
		return func.Evaluate(z);
	}

	#endregion // Getters


	
	
	// START LEVEL DATA TWEAKS CODE
	private bool CheckSombreroEffectActive(float zPos){
		if (m_sombreroEffectStarted){
			if (zPos < m_sombreroEffectEndZ){
				return true;  // frog coming to sombrero blue light
			}else{
				m_sombreroEffectStarted = false;  // frog exited from sombrero blue light
			}
		}
		return false;
	}
		
	
	// Triggered whenever a user starts the sombrero animation by clicking to start using the paid sombrero powerup
	public void OnPaidSombreroUsed(){
		// Forces the short spacing right away; a later UpdatePlatformZDistance can change it back.
		platformZDistance = MIN_PLATFORM_DISTANCE_Z;
		m_sombreroEffectStarted = true;
		// E.g. a frog at z=120 with the default length of 60 gives an end at z=180.
		m_sombreroEffectEndZ = MonoSingleton<Frog>.Instance.transform.position.z + m_sombreroEffectLength;
	}
	// END LEVEL DATA TWEAKS CODE

	
	#region PLATFORMS
	
	#region PLATFORM DISTANCE
	public float platformZDistance { get; private set; }
	
	/// <summary>
	/// Rounds to the nearest whole count, e.g. 22 / 2.2 = 10 platforms; platformZDistance must have
	/// been set first.
	/// </summary>
	public int DistanceToPlatformsCount(float zDistance) {
		return Mathf.RoundToInt(zDistance / platformZDistance);
	}
	
	public void UpdatePlatformZDistance() {
		// The curve is evaluated at the last spawned z, not the frog's; any value over 0.5 selects
		// MAX_PLATFORM_DISTANCE_Z (4.4), otherwise MIN_PLATFORM_DISTANCE_Z (2.2).
		var zValue = m_zPlatformDistanceCurve.Evaluate(MonoSingleton<LevelGenerator>.Instance.lastPositionZ);
		platformZDistance = zValue > .5 ? MAX_PLATFORM_DISTANCE_Z : MIN_PLATFORM_DISTANCE_Z;
	}
	#endregion // PLATFORM DISTANCE
	
	/// <summary>
	/// Only ends the sombrero window; platformZDistance keeps its last value.
	/// </summary>
	public void OnReset() {
		m_sombreroEffectStarted = false;
	}
	#endregion // PLATFORMS
}
