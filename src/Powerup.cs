/*
 * Runs a pickup that either boosts a jump (trampoline, searose), carries the frog (duck,
 * dragonfly) or rides under it (grasshopper); magnet only gets a lifetime here. OnSpawn reads
 * store upgrade levels into lifetime, trampolineCoeff or grasshopperMaxCount. A Put method then
 * attaches the powerup and sets one mode flag, and Update acts on that flag each frame. Duck and
 * dragonfly detach themselves after lifetime seconds through Invoke, switch to flyaway and fade
 * the shared duck and dragonfly sound; a later Put on any instance stops that fade through the
 * static carrier. OnDespawn clears every mode so a pooled instance starts idle.
 */
using UnityEngine;
using System.Collections;

public class Powerup : MonoBehaviour {
	/// <summary>
	/// Started and stopped by this name so that ReestablishDuckOrDragonflySound can stop a fade
	/// that runs on another instance.
	/// </summary>
	private const string DUCK_AND_DRAGONFLY_SOUND_FADE_OUT_COROUTINE_NAME = "FadeOutDuckOrDragonflySound";
	private const float DUCK_AND_DRAGONFLY_SOUND_FADE_OUT_TIME = 2.5f;
	
	private Transform m_frogTransform;
	public float lifetime;
	public Vector3 positionCorrection = Vector3.zero;
	public Vector3 eulerAnglesCorrection = Vector3.zero;
	public ParticleSystem ActiveEffectPrefab;
	public Renderer mainRenderer;
	public enum Type{ Searose = 0, Trampoline = 1, Duck, Dragonfly, Grasshopper, Hat, Magnet };
	public Type type;
	
	/// <summary>
	/// Each table is indexed by the store upgrade level in OnSpawn, so only levels 0 to 6 have an
	/// entry and a higher level throws an index error; for example, magnet level 3 gives a 14
	/// second lifetime.
	/// </summary>
	private readonly float[] m_magnetUpgradeLevelToLifetimes = new float[] {5, 8, 11, 14, 17, 20, 25};
    private readonly float[] m_trampolineUpgradeLevelToCoeff = new float[] {0.8f, 0.84f, 0.88f, 0.92f, 0.96f, 1.02f, 1.06f};
    private readonly float[] m_dragonflyUpgradeLevelToLifetime = new float[] {3, 3.5f, 4, 4.5f, 5, 5.5f, 6};
	private readonly float[] m_duckUpgradeLevelToLifetime = new float[] {2, 2.15f, 2.25f, 2.5f, 2.7f, 2.85f, 3};
	private readonly int[] m_grasshopperUpgradeLevelToMaxCount = new int[] {4, 5, 6, 7, 8, 9, 10};
	
	[HideInInspector] private bool duckMode;
	private bool dragonflyMode;
	private bool flyawayMode;
	private bool grasshopperMode;
	
	public bool isLiving { get { return type == Type.Dragonfly || type == Type.Duck || type == Type.Grasshopper; } }
	
	private GameObject activeEffect;
	// The carrier whose fade-out is running on the shared duck and dragonfly sound source.
	private static Powerup s_soundFadingCarrier;
	[HideInInspector] public Transform m_transform;
	
	public float FlyawayAccelY = 10;
	private Vector3 flyawaySpeed;
	[HideInInspector] public float trampolineCoeff;
	[HideInInspector] public int grasshopperMaxCount;
	
	private void Awake() {
		m_transform = transform;
		if (type == Type.Grasshopper) {
			// Plays the grasshopper's default clip 1.3 times faster; other types keep the clip's
			// own speed.
			animation[animation.clip.name].speed = 1.3f;
		}
	}
	
	private void Update () {
		if (duckMode || dragonflyMode) {
			// The powerup follows the frog here because PutDuck and PutDragonfly clear the parent;
			// yaw is the frog's turned by 180 degrees, roll is mirrored, and then the inspector
			// corrections are added.
			m_transform.position = positionCorrection + m_frogTransform.position;
			m_transform.eulerAngles = eulerAnglesCorrection + new Vector3 (0,		m_frogTransform.eulerAngles.y - 180f,  - m_frogTransform.eulerAngles.z);
		} else if (flyawayMode) {
			// Flyaway ends once the main renderer is no longer visible, returning the object to
			// the pool.
			if (!mainRenderer.isVisible) {
				Pool.DespawnOrDelete(gameObject);
				return;
			}
			float dt = Time.deltaTime;
			// Only vertical speed grows, by FlyawayAccelY per second, so with the default 10 a
			// start of 2 becomes 12 after one second.
			flyawaySpeed.y += FlyawayAccelY * dt;
			m_transform.position += flyawaySpeed * dt;
		}
		
		if (grasshopperMode) {
			// While riding, the frog's pitch is forced to zero each frame and the grasshopper is
			// held 1.6 units below the frog's pivot.
			m_frogTransform.eulerAngles = new Vector3(0, m_frogTransform.eulerAngles.y, m_frogTransform.eulerAngles.z);
			m_transform.localPosition = new Vector3(0, -1.6f, 0);
		}
	}
	
	public void ExplodeEffectAndDespawn() {
		if (ActiveEffectPrefab != null) {
			Vector3 newPosition = m_transform.position;
			// The effect appears 0.4 units above the powerup and is cleared before playing, so a
			// reused pooled instance starts with no old particles.
			newPosition.y += 0.4f;
			GameObject newInstance = PoolManager.poolCollections["Effects"].Spawn(ActiveEffectPrefab.gameObject, newPosition,
				Quaternion.identity);
			ParticleSystem ps = newInstance.GetComponent<ParticleSystem>();
			ps.Clear();
			ps.Play();
		}
		Pool.DespawnOrDelete(gameObject);
	}
	
	public void PutDuck() {
		m_frogTransform = MonoSingleton<Frog>.Instance.transform;
		
		animation.CrossFade("Take 001");
        m_transform.parent = null;
		// Stops any running fade of the shared sound and restores its volume before this carrier
		// takes over.
		ReestablishDuckOrDragonflySound();
        duckMode = true;
		if (ActiveEffectPrefab!=null) {
			activeEffect = PoolManager.poolCollections["Effects"].Spawn(ActiveEffectPrefab.gameObject, Vector3.zero,
				Quaternion.identity);
			Transform newInstTransform = activeEffect.transform;
			Transform effectPrefTransform = ActiveEffectPrefab.transform;
			newInstTransform.parent = m_transform;
			// The prefab's own position and rotation serve as the effect's offset inside the duck.
			newInstTransform.localPosition = effectPrefTransform.position;
			newInstTransform.rotation = effectPrefTransform.rotation;
			ParticleSystem ps = activeEffect.GetComponent<ParticleSystem>();
			ps.Clear();
			ps.Play();
		}
        // Detaches automatically after lifetime seconds, a value set from the upgrade tables in
        // OnSpawn.
        Invoke("DetachDuckOrDragonfly", lifetime);
		IngameAchievementState.Instance.OnFlyStart();
	}
	
	public void PutDragonfly() {
		m_frogTransform = MonoSingleton<Frog>.Instance.transform;
		
        animation.Play();
        m_transform.parent = null;
		ReestablishDuckOrDragonflySound();
        dragonflyMode = true;
        Invoke("DetachDuckOrDragonfly", lifetime);
		IngameAchievementState.Instance.OnDragonflyEngaged();
		IngameAchievementState.Instance.OnFlyStart();
	}
	
	public void PutGrasshopper() {
		m_frogTransform = MonoSingleton<Frog>.Instance.transform;
		// The frog is moved onto the grasshopper, 0.64 units above it, and the grasshopper is then
		// parented to the frog facing backwards.
		m_frogTransform.position = new Vector3(m_transform.position.x, m_transform.position.y + 0.64f, m_transform.position.z);
		m_frogTransform.eulerAngles = new Vector3(0, m_frogTransform.eulerAngles.y, m_frogTransform.eulerAngles.z);
		m_transform.parent = m_frogTransform;
		m_transform.localEulerAngles = new Vector3(0, 180, 0);
		
		grasshopperMode = true;
	}
	
	public void DetachGrasshopper() {
		GrasshopperFlyaway();
	}
	
	// Grasshopper spring effect
	public void GrasshopperFlyaway() {
        grasshopperMode = false;
		m_transform.parent = null;
        flyawayMode = true;
		flyawaySpeed = Frog.GRASSHOPPER_JUMP_VELOCITY;
		// Horizontal speed takes the jump velocity's forward component with the sign of the
		// grasshopper's x position, so it springs away from x 0 on its own side; an x of exactly 0
		// counts as the positive side.
		flyawaySpeed.x = m_transform.position.x < 0 ? -Frog.GRASSHOPPER_JUMP_VELOCITY.z : Frog.GRASSHOPPER_JUMP_VELOCITY.z;
		MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.SpringShoes);
    }
	
	// Detached and put to flight
	public void DetachDuckOrDragonfly() {
		// Clears the pending timed detach so an early call is not followed by a second one.
		CancelInvoke();
		IngameAchievementState.Instance.OnFlyEnd();
		// Fades only if the sound is playing, and records this instance as the fade's owner so a
		// new carrier can stop it.
		if (MonoSingleton<GameMenu>.Instance.backgroundPlayer.duckAndDragonflySoundSourse.isPlaying) {
			s_soundFadingCarrier = this;
			StartCoroutine(DUCK_AND_DRAGONFLY_SOUND_FADE_OUT_COROUTINE_NAME);
		}
		MonoSingleton<Frog>.Instance.OnDuckOrDragonflyDetached();
        DuckOrDragonflyFlyaway();
	}
	
	public void DuckOrDragonflyFlyaway() {
        duckMode = false;
        dragonflyMode = false;
		m_transform.parent = null;
        flyawayMode = true;
		
		// Inherit velocity from frog
		flyawaySpeed = MonoSingleton<Frog>.Instance.rigidbody.velocity;
		// A falling or barely rising frog still gives a small upward start: velocity (0, -3, 5)
		// becomes (0, 2, 5).
		if (flyawaySpeed.y <= 1) {
			flyawaySpeed.y = 2;
		}
    }
	
	private IEnumerator FadeOutDuckOrDragonflySound() {
		GameMenu gameMenu = MonoSingleton<GameMenu>.Instance;
		AudioSource soundSource = gameMenu.backgroundPlayer.duckAndDragonflySoundSourse;
		// Original volume is kept and restored after Stop, so the next playback starts at its
		// former level.
		float volume = soundSource.volume;
		
		while (soundSource.volume > 0) {
			// Volume drops by 1/2.5 per second, so a volume of 1 fades in 2.5 seconds and 0.5
			// fades in 1.25 seconds.
			soundSource.volume -= Time.deltaTime / DUCK_AND_DRAGONFLY_SOUND_FADE_OUT_TIME;
			yield return null;
		}
		
		soundSource.Stop();
		soundSource.volume = volume;
	}
	
	private void ReestablishDuckOrDragonflySound() {
		GameMenu gameMenu = MonoSingleton<GameMenu>.Instance;
		if (s_soundFadingCarrier != null) {
			s_soundFadingCarrier.StopCoroutine(DUCK_AND_DRAGONFLY_SOUND_FADE_OUT_COROUTINE_NAME);
		}
		// Resets the volume from the player's setting because a stopped fade leaves it partly
		// lowered.
		gameMenu.backgroundPlayer.duckAndDragonflySoundSourse.volume = gameMenu.backgroundPlayer.GetSoundVolume();
	}
	
	void OnDespawn() {
        // The active effect is stopped, cleared and returned to its pool, so nothing of this use
        // carries into the next spawn.
        duckMode = false;
        dragonflyMode = false;
        flyawayMode = false;
        grasshopperMode = false;
        m_frogTransform = null;
        iTween.Stop(gameObject);
        CancelInvoke();
        if (activeEffect != null)
        {
            ParticleSystem ps = activeEffect.GetComponent<ParticleSystem>();
            ps.Stop();
            ps.Clear();
            Pool.DespawnOrDelete(activeEffect);
            activeEffect = null;
        }
    }
	
	void OnSpawn() {
		// Duck and dragonfly share the Flying upgrade level but read different tables; searose
		// shares the trampoline level; hat has no case and keeps its previous values.
		switch (type) {
		case Type.Magnet:
			int currentMagnetLevel = StoreInterface.instance.GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems.Magnet);
			lifetime = m_magnetUpgradeLevelToLifetimes[currentMagnetLevel];
			break;
		case Type.Trampoline:
		case Type.Searose:
			int currentTrampolineLevel = StoreInterface.instance.GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems.Trampoline);
			trampolineCoeff = m_trampolineUpgradeLevelToCoeff[currentTrampolineLevel];
			break;
		case Type.Dragonfly:
			int currentDragonflyLevel = StoreInterface.instance.GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems.Flying);
			lifetime = m_dragonflyUpgradeLevelToLifetime[currentDragonflyLevel];
			break;
		case Type.Duck:
			int currentDuckLevel = StoreInterface.instance.GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems.Flying);
			lifetime = m_duckUpgradeLevelToLifetime[currentDuckLevel];
			break;
		case Type.Grasshopper:
			int currentGrasshopperLevel = StoreInterface.instance.GetCurrentUpgradeLevel(StoreAssets.EVirtualUpgradableItems.Grasshopper);
			grasshopperMaxCount = m_grasshopperUpgradeLevelToMaxCount[currentGrasshopperLevel];
			break;
		}
	}
	
	/// <summary>
	/// Scales the trampoline or searose base jump velocity by trampolineCoeff; at upgrade level 0
	/// the coefficient 0.8 turns a y of 10 into 8. Any other type throws.
	/// </summary>
	public void GetTrampolineVelocities(out float vel_y, out float vel_z) {
		switch(type) {
		case Type.Trampoline:
			vel_y = Frog.TRAMPOLINE_JUMP_VELOCITY.y;
			vel_z = Frog.TRAMPOLINE_JUMP_VELOCITY.z;
			vel_y *= trampolineCoeff;
			vel_z *= trampolineCoeff;
			break;
		case Type.Searose:
			vel_y = Frog.SEAROSE_JUMP_VELOCITY.y;
			vel_z = Frog.SEAROSE_JUMP_VELOCITY.z;
			vel_y *= trampolineCoeff;
			vel_z *= trampolineCoeff;
			break;
		default:
			throw new System.ApplicationException("This functions can be called only for trampolines and searoses!");
		}
	}

	/// <summary>
	/// Stops and then plays the default animation so it starts again from the beginning.
	/// </summary>
	public void RestartGrasshopperAnim() {
		Animation animation = GetComponent<Animation>();
		animation.Stop();
		animation.Play();
	}
}
