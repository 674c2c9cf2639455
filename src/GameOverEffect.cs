/*
 * Plays the camera, hat and crocodile sequence after the frog hits an obstacle, then hands control
 * back to gameplay. Run picks the path from the game-over reason and whether the frog wears a hat
 * or is in grasshopper mode; if the game is paused it stores itself for RunAfterPauseIfNeeded to
 * replay. The camera is moved either by iTween tweens or by per-frame damping in LateUpdate,
 * chosen by interpolationMode. The sequence ends in BackToGameplay, reached through iTween
 * oncomplete from Finish or AutoFinish, or through Invoke in grasshopper mode.
 */
using System;
using UnityEngine;

public class GameOverEffect : MonoSingleton<GameOverEffect>
{
	/// <summary>
	/// Length in seconds of the camera LookTo and MoveTo tweens.
	/// </summary>
	private const float EFFECT_KICK_IN_DURATION = 2f;

	/// <summary>
	/// Per-frame blend factor is Time.deltaTime times this: at 60 fps, 3 / 60 = 0.05, so each frame
	/// closes 5% of the gap to the target.
	/// </summary>
	private const float DAMPING = 3f;

	/// <summary>
	/// Used for the return swing; 4 / 60 closes about 6.7% of the gap per frame at 60 fps.
	/// </summary>
	private const float DAMPING_FOR_RETURNING = 4f;

	private Frog frog;

	public Crocodile crocodile;

	private Transform obstacleTransform;

	private GameMenu gameMenu;

	[SerializeField]
	private GameObject sombreroHat;

	[SerializeField]
	private Transform sombreroHatTransform;

	[SerializeField]
	private Transform mainCameraTransform;

	/// <summary>
	/// Set to true when the frog is at x &gt; 0 in the big-crocodile case; it flips the camera's
	/// side offset and is passed to MoveIntoMouth.
	/// </summary>
	private bool onRightSide;

	private GameOverEffect.EInterpolationMode interpolationMode;

	/// <summary>
	/// Holds at most one deferred Run; a second Run while paused replaces the first.
	/// </summary>
	private Action runAfterPauseCallback;

	public GameOverEffect.EGameOverReasons GameOverReason
	{
		get;
		private set;
	}

	private void OnReset()
	{
		// None makes LateUpdate leave the camera alone.
		this.interpolationMode = GameOverEffect.EInterpolationMode.None;
		this.runAfterPauseCallback = null;
	}

	private void Start()
	{
		this.frog = MonoSingleton<Frog>.Instance;
		this.gameMenu = MonoSingleton<GameMenu>.Instance;
	}

	private void Update()
	{
		if (!this.sombreroHat.active)
		{
			return;
		}
		// Hides the hat once the camera has passed it by more than 3 units in z: hat at z 100,
		// camera at 103.1 hides it.
		if (this.mainCameraTransform.position.z > this.sombreroHatTransform.position.z + 3f)
		{
			this.sombreroHat.active = false;
		}
	}

	private void LateUpdate()
	{
		if (this.interpolationMode == GameOverEffect.EInterpolationMode.To)
		{
			// Target sits 2.5 units to the side, 1.5 up and 0.25 back from the frog, looking at a
			// point 0.25 back from it. Frog at (1, 0, 50) on the right side gives camera target
			// (-1.5, 1.5, 49.75).
			Vector3 lookTarget = this.frog.m_transform.position;
			lookTarget.z -= 0.25f;
			Vector3 position = this.frog.m_transform.position;
			float sideOffset = 2.5f;
			if (this.onRightSide)
			{
				sideOffset = -sideOffset;
			}
			position.x += sideOffset;
			position.y += 1.5f;
			position.z -= 0.25f;
			Quaternion lookRotation = Quaternion.LookRotation(lookTarget - this.mainCameraTransform.position);
			this.mainCameraTransform.rotation = Quaternion.Slerp(this.mainCameraTransform.rotation, lookRotation, Time.deltaTime * DAMPING);
			this.mainCameraTransform.position = Vector3.Lerp(this.mainCameraTransform.position, position, Time.deltaTime * DAMPING);
		}
		else if (this.interpolationMode == GameOverEffect.EInterpolationMode.From)
		{
			// Eases back to a 38 degree pitch at x 0, y 5, keeping the current z so the forward
			// position is not pulled back.
			this.mainCameraTransform.rotation = Quaternion.Slerp(this.mainCameraTransform.rotation, Quaternion.Euler(38f, 0f, 0f), Time.deltaTime * DAMPING_FOR_RETURNING);
			this.mainCameraTransform.position = Vector3.Lerp(this.mainCameraTransform.position, new Vector3(0f, 5f, this.mainCameraTransform.position.z), Time.deltaTime * DAMPING_FOR_RETURNING);
		}
	}

	public void Run(Transform obsTr, GameOverEffect.EGameOverReasons reason)
	{
		if (this.gameMenu.GameIsPaused)
		{
			// The captured obsTr and reason are replayed unchanged when RunAfterPauseIfNeeded is
			// called.
			this.runAfterPauseCallback = delegate
			{
				this.Run(obsTr, reason);
			};
			return;
		}
		// Drops any damping mode and running camera tween first so neither fights the new
		// sequence.
		this.interpolationMode = GameOverEffect.EInterpolationMode.None;
		iTween.Stop(this.mainCameraTransform.gameObject);
		this.obstacleTransform = obsTr;
		this.GameOverReason = reason;
		// Clears plants within 3 units and grass within 1.25 units of the frog; for a big
		// crocodile also platforms within 2 in z.
		MonoSingleton<ShoreSpawning>.Instance.DespawnAllPlantsAroundPoint(this.frog.m_transform.position, 3f);
		MonoSingleton<ShoreSpawning>.Instance.DespawnAllGrassAroundPoint(this.frog.m_transform.position, 1.25f);
		if (this.GameOverReason == GameOverEffect.EGameOverReasons.BigCrocodile)
		{
			MonoSingleton<SpawningElements>.Instance.DespawnAllPlatformsNearZ(this.frog.m_transform.position, 2f);
		}
		// Before the tutorial has been seen no camera effect runs: the continue countdown is
		// stopped and the wipe is closed quickly.
		if (!TutorialState.TutorialSeen)
		{
			MonoSingleton<GameMenu>.Instance.StopContinueCountdown();
			MonoSingleton<WipeEffect>.Instance.OpenOrCloseQuicklyInSaveMeEffect(false);
			return;
		}
		if (!this.frog.hasHat)
		{
			this.gameMenu.backgroundPlayer.PlaySound(BackgroundPlayer.EType.DeathByCrocodile);
		}
		switch (this.GameOverReason)
		{
		case GameOverEffect.EGameOverReasons.BigCrocodile:
			// Without a hat the big crocodile uses the damped LateUpdate path and the swallow
			// animation; with a hat it takes the simpler tweened path.
			if (!this.frog.hasHat)
			{
				this.onRightSide = (this.frog.m_transform.position.x > 0f);
				this.LookAtAndMove();
				this.frog.MoveIntoMouth(this.onRightSide);
				this.crocodile.AnimateStruggle();
				return;
			}
			this.RunWithSimplyLookAtAndHatEffectIfNeeded();
			return;
		case GameOverEffect.EGameOverReasons.SmallCrocodile:
			// In grasshopper mode the frog animation is skipped but the camera sequence still
			// runs.
			if (!this.frog.hasHat && !this.frog.grasshopperMode)
			{
				this.frog.MoveIntoSmallCroc(obsTr.gameObject.GetComponent<PlatformSmallCroc>());
			}
			this.RunWithSimplyLookAtAndHatEffectIfNeeded();
			return;
		case GameOverEffect.EGameOverReasons.Wood:
			if (!this.frog.hasHat && !this.frog.grasshopperMode)
			{
				this.frog.HitObstacleAnimation();
			}
			this.RunWithSimplyLookAtAndHatEffectIfNeeded();
			return;
		default:
			return;
		}
	}

	public void RunAfterPauseIfNeeded()
	{
		// Cleared after invoking so a later call does not replay the same Run.
		if (this.runAfterPauseCallback != null)
		{
			this.runAfterPauseCallback();
			this.runAfterPauseCallback = null;
		}
	}

	private void LookAtAndMove()
	{
		// Places the crocodile upright 2.9 units behind the frog and disables CameraFollow so
		// LateUpdate alone drives the camera.
		this.crocodile.m_cachedTransform.eulerAngles = Vector3.zero;
		this.crocodile.m_cachedTransform.position = new Vector3(this.frog.m_transform.position.x, -0.1f, this.frog.m_transform.position.z - 2.9f);
		this.mainCameraTransform.GetComponent<CameraFollow>().isEnabled = false;
		this.gameMenu.RunContinueCountdown();
		MonoSingleton<WipeEffect>.Instance.CloseSlowlyInSaveMeEffect(true);
		this.interpolationMode = GameOverEffect.EInterpolationMode.To;
	}

	private void RunWithSimplyLookAtAndHatEffectIfNeeded()
	{
		Vector3 position = this.frog.m_transform.position;
		this.mainCameraTransform.GetComponent<CameraFollow>().isEnabled = false;
		if (this.GameOverReason == GameOverEffect.EGameOverReasons.BigCrocodile)
		{
			this.crocodile.m_cachedTransform.eulerAngles = Vector3.zero;
			this.crocodile.m_cachedTransform.position = new Vector3(this.frog.m_transform.position.x, -1f, this.frog.m_transform.position.z - 4f);
			iTween.LookTo(this.mainCameraTransform.gameObject, position, EFFECT_KICK_IN_DURATION);
		}
		else if (this.GameOverReason == GameOverEffect.EGameOverReasons.SmallCrocodile || this.GameOverReason == GameOverEffect.EGameOverReasons.Wood)
		{
			// Small crocodile and wood rotate only about the y axis.
			iTween.LookTo(this.mainCameraTransform.gameObject, iTween.Hash(new object[]
			{
				"looktarget",
				position,
				"time",
				EFFECT_KICK_IN_DURATION,
				"axis",
				"y"
			}));
			if (!this.frog.hasHat && !this.frog.grasshopperMode)
			{
				Vector3 focusPoint = Vector3.zero;
				if (this.GameOverReason == GameOverEffect.EGameOverReasons.SmallCrocodile)
				{
					// The small-crocodile focus is shifted 1.1 units left and 0.1 up from the
					// frog.
					focusPoint = new Vector3(position.x - 1.1f, position.y + 0.1f, position.z);
				}
				else if (this.GameOverReason == GameOverEffect.EGameOverReasons.Wood)
				{
					focusPoint = position;
				}
				// Moves the camera to a point 3 units short of the focus along its current line of
				// sight. Camera (0, 5, 40), focus (0, 0, 50): direction (0, -0.447, 0.894), target
				// (0, 1.34, 47.32).
				Vector3 viewDirection = (focusPoint - this.mainCameraTransform.position).normalized;
				Vector3 cameraTarget = focusPoint - 3f * viewDirection;
				iTween.MoveTo(this.mainCameraTransform.gameObject, cameraTarget, EFFECT_KICK_IN_DURATION);
			}
		}
		// A hat or grasshopper mode ends the sequence at once without a continue countdown.
		if (this.frog.hasHat || this.frog.grasshopperMode)
		{
			this.AutoFinish();
		}
		else
		{
			this.gameMenu.RunContinueCountdown();
			MonoSingleton<WipeEffect>.Instance.CloseSlowlyInSaveMeEffect(false);
		}
	}

	/// <summary>
	/// Despawns obstacles, passing the current obstacle object when there is one, then drops the
	/// hat from above onto a reason-specific point in 0.2 s with ease-in; BackToGameplay runs when
	/// the drop completes.
	/// </summary>
	public void Finish()
	{
		Vector3 hatStart = Vector3.zero;
		Vector3 hatTarget = Vector3.zero;
		if (this.obstacleTransform != null)
		{
			MonoSingleton<SpawningElements>.Instance.DespawnAllObstacles(this.obstacleTransform.gameObject);
		}
		else
		{
			MonoSingleton<SpawningElements>.Instance.DespawnAllObstacles(null);
		}
		switch (this.GameOverReason)
		{
		case GameOverEffect.EGameOverReasons.BigCrocodile:
			// Both hat points are offsets from the crocodile, which Run placed relative to the
			// frog.
			hatStart = new Vector3(this.crocodile.m_cachedTransform.position.x, 1.5f, this.crocodile.m_cachedTransform.position.z + 4.8f);
			hatTarget = new Vector3(this.crocodile.m_cachedTransform.position.x, 0.15f, this.crocodile.m_cachedTransform.position.z + 3.72f);
			break;
		case GameOverEffect.EGameOverReasons.SmallCrocodile:
			hatStart = new Vector3(this.frog.m_transform.position.x, this.frog.m_transform.position.y + 4.5f, this.frog.m_transform.position.z + 3.5f);
			hatTarget = new Vector3(this.obstacleTransform.position.x, 0.3f, this.obstacleTransform.position.z - 1.8f);
			break;
		case GameOverEffect.EGameOverReasons.Wood:
			hatStart = new Vector3(this.frog.m_transform.position.x, this.frog.m_transform.position.y + 4.5f, this.frog.m_transform.position.z + 3.5f);
			hatTarget = this.frog.m_transform.position;
			break;
		}
		this.sombreroHat.active = true;
		this.sombreroHatTransform.eulerAngles = new Vector3(270f, 0f, 0f);
		this.sombreroHatTransform.position = hatStart;
		iTween.MoveTo(this.sombreroHat, iTween.Hash(new object[]
		{
			"position",
			hatTarget,
			"time",
			0.2f,
			"oncomplete",
			"BackToGameplay",
			"oncompletetarget",
			base.gameObject,
			"easetype",
			iTween.EaseType.easeInQuad
		}));
	}

	private void AutoFinish()
	{
		// Grasshopper mode has no hat to move, so it returns to gameplay after 0.1 s.
		if (this.frog.grasshopperMode)
		{
			base.Invoke("BackToGameplay", 0.1f);
			return;
		}
		// Unparents the hat so it can fly off the frog, clears hasHat and shows the regular
		// headgear again; the hat then moves linearly for 0.35 s before BackToGameplay.
		this.sombreroHatTransform.parent = null;
		this.frog.hasHat = false;
		this.frog.frogHeadGearController.SetCurrentHeaddressActive(true);
		Vector3 hatTarget = Vector3.zero;
		switch (this.GameOverReason)
		{
		case GameOverEffect.EGameOverReasons.BigCrocodile:
			hatTarget = new Vector3(this.frog.m_transform.position.x, 0f, this.frog.m_transform.position.z - 1f);
			break;
		case GameOverEffect.EGameOverReasons.SmallCrocodile:
			hatTarget = new Vector3(this.obstacleTransform.position.x, 0.5f, this.obstacleTransform.position.z - 2f);
			break;
		case GameOverEffect.EGameOverReasons.Wood:
			hatTarget = new Vector3(this.frog.m_transform.position.x, 0.5f, this.obstacleTransform.position.z - 2f);
			break;
		}
		iTween.MoveTo(this.sombreroHat, iTween.Hash(new object[]
		{
			"position",
			hatTarget,
			"time",
			0.35f,
			"oncomplete",
			"BackToGameplay",
			"oncompletetarget",
			base.gameObject,
			"easetype",
			iTween.EaseType.linear
		}));
	}

	private void BackToGameplay()
	{
		// Stops camera tweens, switches LateUpdate to the return swing and re-enables CameraFollow
		// before the frog resumes.
		iTween.Stop(this.mainCameraTransform.gameObject);
		this.interpolationMode = GameOverEffect.EInterpolationMode.From;
		this.mainCameraTransform.GetComponent<CameraFollow>().isEnabled = true;
		this.frog.ContinueMotion();
	}

	public void PutHatOnFrog()
	{
		this.sombreroHat.active = true;
		// Parents the hat to the frog model with a fixed local pose so it moves with the frog.
		this.sombreroHatTransform.parent = this.frog.m_frogPrefabTransform;
		this.sombreroHatTransform.localEulerAngles = new Vector3(300f, 0f, 180f);
		this.sombreroHatTransform.localPosition = new Vector3(0f, 0.48f, -0.12f);
	}

	public enum EGameOverReasons
	{
		BigCrocodile,
		SmallCrocodile,
		Wood
	}

	private enum EInterpolationMode
	{
		None,
		To,
		From
	}
}
