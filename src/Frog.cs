/*
 * Runs the player frog during a level. It applies jump velocities and a shared global gravity,
 * tracks a movement mode, detects landings on platforms or in the water, and steers sideways from
 * the accelerometer or touch input. It also places the predicted landing spot, the safe landing
 * line and the shadow. StartJumping begins a run, and FixedUpdate checks for a fall into the water
 * and applies steering on every physics step. OnTriggerEnter sends platform contacts into
 * AdjustAndJump, which picks the velocities for Jump, and swipes start boosts, dives or slams.
 * Init must run before the rest because it caches the transform, rigidbody and collider they all
 * use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public partial class Frog : MonoSingleton<Frog> {

    /// <summary>
    /// The current mode decides how FixedUpdate, OnTriggerEnter, ProcessControls and the swipe
    /// handlers react. For example, Swimming disables gravity, Spinning waits for its clip to end,
    /// and Surfing steers by force rather than by setting velocity.
    /// </summary>
    public enum Mode {
        Normal,
        Swimming,
        DuckOrDragonfly,
        Diving,
        Spinning,
        DroppingDown,
        Surfing
    }

    public const float ACTIVE_MAGNET_RADIUS = 3.5f;

    /// <summary>
    /// These are playback speeds for AnimateFrog. BOOST_JUMP_ANIMATION_SPEED and
    /// SOMBRERO_JUMP_ANIMATION_SPEED are also used as Invoke delays in seconds.
    /// </summary>
    const float
    SIMPLE_JUMP_ANIMATION_SPEED = 1.1f,
    START_JUMP_ANIMATION_SPEED = 0.7f,
    SEAROSE_JUMP_ANIMATION_SPEED = 0.95f,
    TRAMPOLINE_JUMP_ANIMATION_SPEED = 0.7f,
    DUCK_FLY_ANIMATION_SPEED = 0.4f,
    DRAGONFLY_FLY_ANIMATION_SPEED = 0.2f,
    GRASSHOPPER_JUMP_ANIMATION_SPEED = 0.9f,
    BOOST_JUMP_ANIMATION_SPEED = 0.7f,
    SOMBRERO_JUMP_ANIMATION_SPEED = 0.7f,
    DIVE_ANIMATION_SPEED = 0.7f,
    SPIN_ANIMATION_SPEED = 4f;

    /// <summary>
    /// Each vector is a launch velocity where y is up and z is forward along the river. x is always
    /// zero because ProcessControls supplies the sideways speed on the next physics step.
    /// </summary>
    static readonly Vector3 NORMAL_JUMP_VELOCITY = new Vector3(0, 4f, 4.9f);
    static readonly Vector3 SOMBRERO_JUMP_VELOCITY = new Vector3(0, 7f, 23f);
    static readonly Vector3 BOOST_JUMP_VELOCITY = new Vector3(0, 7f, 19.6f);
    public static readonly Vector3 GRASSHOPPER_JUMP_VELOCITY = new Vector3(0, 6f, 7.35f);
    static readonly Vector3 DRAGONFLY_JUMP_VELOCITY = new Vector3(0, 2f, 9.6f);
    static readonly Vector3 DUCK_JUMP_VELOCITY = new Vector3(0, 2.5f, 25);
    static readonly Vector3 START_JUMP_VELOCITY = new Vector3(0, 6.5f, 9);
    static readonly Vector3 DIVE_JUMP_VELOCITY = new Vector3(0, -5.5f, 5.5f);
    static readonly Vector3 DROP_DOWN_VELOCITY = new Vector3(0, -3f, 0f);
    static readonly Vector3 SWIM_BACK_VELOCITY = new Vector3(0, 0, -7.35f);
    static readonly Vector3 SURF_VELOCITY = new Vector3(0, 0, 10);
    public static readonly Vector3 TRAMPOLINE_JUMP_VELOCITY = new Vector3(0, 7f, 19.6f);
    public static readonly Vector3 SEAROSE_JUMP_VELOCITY = new Vector3(0, 6, 12.25f);

    /// <summary>
    /// TuneGravity writes these into the global Physics.gravity. DIVE_GRAVITY is positive, so a
    /// dive starting at -5.5 y velocity stops sinking after 5.5/6.5 ≈ 0.85 s, about 2.3 units down,
    /// and then rises back to the surface.
    /// </summary>
    const float
    NORMAL_GRAVITY = -9.81f,
    FLYING_GRAVITY = -0.7f,
    SOMBRERO_GRAVITY = -7.5f,
    DIVE_GRAVITY = 6.5f;

    const float
    MAX_Y_FOR_DIVING_START = 0.85f,
    MAX_Y_FOR_DIVING_END = 0f,
    MAX_DIVE_DISTANCE_TO_WOOD_PREFAB = 5.28f;

    /// <summary>
    /// FixedUpdate switches to Swimming once the rigidbody sinks to this y. Grasshopper mode uses 0
    /// instead, because its collider is lowered.
    /// </summary>
    const float WATER_FALL_Y = -0.3f;

    /// <summary>
    /// A touch at a screen edge maps to ±2.5 in x, and movement is blocked outward beyond ±2.5.
    /// </summary>
    const float
    RIVER_HALF_WIDTH_FOR_TOUCH_CONTROLS = 2.5f,
    RIVER_HALF_WIDTH_FOR_MOVEMENT = 2.5f;

    public const string
    ANIM_NAME_LOOK_AROUND = "idle_1",
    ANIM_NAME_PAW_FORWARD = "idle_2",
    ANIM_NAME_SLOWLY_IDLE = "idle_3",
    ANIM_NAME_BLINK = "idle_4";

    /// <summary>
    /// These are clip names looked up in frogAnimation, so they must match the clips on the
    /// Animation component.
    /// </summary>
    const string
    ANIM_NAME_JUMP = "default",
    ANIM_NAME_SWIM = "swimming",
    ANIM_NAME_BIG_CROCODILE_RIGHT = "struggle",
    ANIM_NAME_BIG_CROCODILE_LEFT = "struggle_mirror",
    ANIM_NAME_OBSTACLE_HIT = "hit",
    ANIM_NAME_SMALL_CROC = "smallCroc",
    ANIM_NAME_SPINNING = "slam",
    ANIM_NAME_SURFING = "surf";

    /// <summary>
    /// frogInMenu is prepared in Start and on reset, and it is switched off when a run starts.
    /// </summary>
    [SerializeField]
    FrogInMenu frogInMenu;
    public GameObject additionalFrog;

    /// <summary>
    /// mainCamera is cached in Init and used to test whether a swimming frog has drifted to the
    /// bottom of the view.
    /// </summary>
    Camera mainCamera;

    public Animation frogAnimation;
    public Transform shadowTransform;
    SphereCollider m_bodyCollider;

    /// <summary>
    /// This is the collider centre captured in Init. TuneBodyCollider(false) restores it after
    /// grasshopper mode has moved it.
    /// </summary>
    Vector3 m_normalCenterForBodyCollider;

    /// <summary>
    /// The skin is stored as a byte, and the values count up from SkinGreen = 0.
    /// </summary>
    public enum ESkin : byte {
        SkinGreen = 0,
        SkinBlue,
        SkinOrange,
        SkinRed,
        SkinGold,
        Skin6,
        Skin7,
        Skin8,
        Skin9,
        Skin10,
        Skin11
    }

    GameMenu gameMenu;
    /// <summary>
    /// mode is only written inside this class.
    /// </summary>
    public Mode mode { get; private set; }
    [HideInInspector]
    public bool isLevelStarted = false;
    /// <summary>
    /// Jump sets this flag, and FixedUpdate clears it once the frog is high enough. While it is
    /// set, the fall-into-water check and the swipe-down dive are skipped, so a jump starting at or
    /// below the water line is not treated as a fall.
    /// </summary>
    bool jumpWasJust = false;
    [HideInInspector]
    public bool gameOverEffectMode = false;
    public Platform lastPlatform { get; set; }
    [HideInInspector]
    public bool grasshopperMode = false;
    /// <summary>
    /// These count landings during grasshopper mode. AdjustAndJump increments the counter, and
    /// KillGrasshopper zeroes it. A value of 0 means no grasshopper is active.
    /// </summary>
    int m_grasshopperCounter = 0;
    int m_maxGrasshopperCounter = 0;
    [HideInInspector]
    public bool hasHat = false;
    [HideInInspector]
    public Powerup magnetPowerup = null;
    /// <summary>
    /// When set, this blocks OnSwipeUp. Powerup jumps and boosts set it, and a normal platform jump
    /// or a fall into the water clears it.
    /// </summary>
    bool isBoostBlocked = false;
    [HideInInspector]
    public bool landingSpotMode = false;
    /// <summary>
    /// These hold the predicted landing z as landingOrigin_z + landingOffset_z. TuneLandingSpot
    /// computes them, and they are applied either immediately or in OnFadingComplete.
    /// </summary>
    float
    landingOrigin_z = 0f,
    landingOffset_z = 0f;
    const float
    LANDING_SPOT_TRANSFORM_CALC_Z = 0f,
    LANDING_SPOT_FADE_IN_TIME = 0.25f;
    public const float LANDING_SPOT_FADE_OUT_TIME = 0.1f;
    [HideInInspector]
    public float powerupLifetime = 0f;
    public Legs legs;
    [SerializeField]
    Transform crocHeadBone001Transfrom;
    public Drops drops;
    bool dropsAllowed = false;
    public FrogHeadGearController frogHeadGearController;
    Powerup m_currentMovementPowerup;
    SurfingBoard m_currentSurfingBoard;
    [SerializeField]
    ParticleSystem eatedParticleSystem;
    public Transform leftLegForSmallCroc, rightLegForSmallCroc;
    [SerializeField]
    Transform rightLegTransform;
    /// <summary>
    /// This is the alpha the landing spot fades back in to, taken from its material in
    /// SetLandingSpotInstance.
    /// </summary>
    float m_landingSpotMaxAlpha = 0f;
    [HideInInspector]
    public Transform landingSpotTransform;
    /// <summary>
    /// True means tilt steering and false means touch steering. OnReset sets it back to true.
    /// </summary>
    public bool controlsModeAccelerometer;
    /// <summary>
    /// Jump clears this flag. FixedUpdate then lifts the frog each step until its right leg is
    /// above the platform's return height.
    /// </summary>
    bool tunedLegsPosition = true;

    [HideInInspector]
    public Transform m_transform;
    [HideInInspector]
    Rigidbody m_rigidbody;
    public Transform m_frogPrefabTransform;
    /// <summary>
    /// This remembers the small crocodile holding the frog so that ContinueMotion can detach it.
    /// </summary>
    PlatformSmallCroc m_lastSmallCroc;

    /// <summary>
    /// Init caches the components used everywhere else and records the collider centre. It must run
    /// before OnReset or any physics callback.
    /// </summary>
    public override void Init() {
        base.Init();
        mainCamera = Camera.main;
        m_transform = transform;
        m_rigidbody = rigidbody;
        m_bodyCollider = GetComponent<SphereCollider>();
        m_normalCenterForBodyCollider = m_bodyCollider.center;

        ObjectUtils.InitAnimatedObject(gameObject);
    }

    /// <summary>
    /// OnReset returns every run flag and powerup reference to its start value, so a new run begins
    /// in Normal mode with no powerups.
    /// </summary>
    void OnReset() {
        legs.OnReset();
        TuneBodyCollider(false);

        isLevelStarted = false;
        mode = Mode.Normal;
        jumpWasJust = false;
        isBoostBlocked = false;
        gameOverEffectMode = false;
        grasshopperMode = false;
        m_currentMovementPowerup = null;
        m_currentSurfingBoard = null;
        m_grasshopperCounter = 0;
        m_maxGrasshopperCounter = 0;
        hasHat = false;
        magnetPowerup = null;
        landingSpotMode = false;
        landingOrigin_z = 0f;
        landingOffset_z = 0f;
        powerupLifetime = 0f;
        dropsAllowed = false;
        tunedLegsPosition = true;
        m_landingSpotMaxAlpha = 0f;
        landingSpotTransform = null;
        controlsModeAccelerometer = true;
        m_lastSmallCroc = null;

        // Every clip is disabled and rewound so that no pose from the previous run carries over.
        foreach(AnimationState animState in frogAnimation) {
            animState.speed = 1f;
            animState.time = 0f;
            animState.enabled = false;
        }
        // The look-around clip is enabled just long enough for Sample to apply its first frame,
        // then stopped. This leaves the frog posed but not animating.
        AnimateFrog(ANIM_NAME_LOOK_AROUND, SIMPLE_JUMP_ANIMATION_SPEED);
        frogAnimation[ANIM_NAME_LOOK_AROUND].enabled = true;
        frogAnimation.Sample();
        frogAnimation[ANIM_NAME_LOOK_AROUND].enabled = false;
        frogAnimation.Stop();

        // CancelInvoke drops any pending DisableContinueEffectMode or OnBoostJumpEnding calls so
        // they cannot fire during the next run.
        CancelInvoke();
        eatedParticleSystem.Stop();
        PrepareBefroreStartup();
    }

    /// <summary>
    /// Start and OnReset both call PrepareBefroreStartup, so the menu frog is placed on its
    /// starting lilypad either way.
    /// </summary>
    void Start() {
        PrepareBefroreStartup();
        frogInMenu.PrepareBeforeStartup();
    }

    void Update() {
        if(isLevelStarted) {
            // The lean follows sideways speed. Atan keeps it within about ±1.57, so the yaw target
            // stays within about ±19 and the roll within about ±16. For example, vel_x = 1 gives
            // atan 0.785, a yaw target of 9.4 and a roll of -7.9, and each frame moves 30% of the
            // way toward it.
            float vel_x = m_rigidbody.velocity.x;
            float lean = Mathf.Atan(vel_x);
            Vector3 targetEulerAngles = new Vector3(m_transform.eulerAngles.x, lean * 12f, -lean * 10f);
            m_transform.eulerAngles = MathfUtils.LerpAngle(m_transform.eulerAngles, targetEulerAngles, 0.3f);
            // The landing spot tracks the frog's x while keeping its own predicted z.
            if(landingSpotMode) {
                landingSpotTransform.position = new Vector3(m_transform.position.x, landingSpotTransform.position.y, landingSpotTransform.position.z);
            }
        }
        UpdateFrogShadowPosition(m_transform, shadowTransform);
        // Spinning ends on the first frame the slam clip is no longer playing, so that clip must
        // not loop.
        if(mode == Mode.Spinning && !frogAnimation.IsPlaying(ANIM_NAME_SPINNING)) {
            OnSpinAnimationFinished();
        }
        // A swimming frog drifts backward at -7.35 z. Once it falls below 15% of the viewport
        // height, the big crocodile game over starts. gameOverEffectMode keeps this from firing
        // twice.
        if(mode == Mode.Swimming && !legs.isInterpolationMode) {
            if(mainCamera.WorldToViewportPoint(m_transform.position).y < 0.15f &&
              !gameOverEffectMode) {
                StopMotion(false);
                MonoSingleton<GameOverEffect>.Instance.crocodile.CancelChaseFromShore();
                MonoSingleton<GameOverEffect>.Instance.Run(null, GameOverEffect.EGameOverReasons.BigCrocodile);
                eatedParticleSystem.Play();
            }
        }
		
		MonoSingleton<TutorialController>.Instance.CheckMarkers(m_transform.position.z);
    }

    /// <summary>
    /// PrepareBefroreStartup re-acquires the GameMenu singleton and resets the menu store and
    /// selector before the frog is placed for the next start.
    /// </summary>
    void PrepareBefroreStartup() {
        gameMenu = MonoSingleton<GameMenu>.Instance;
        frogInMenu.clothingStore.OnReset();
        frogInMenu.frogSelector.OnReset();
        frogInMenu.JumpOrPlaceOnStartingLilypadAtStartup(4.65f, 4.65f);
    }

    /// <summary>
    /// SetVelocity is silently ignored while the rigidbody is kinematic. Callers that need the
    /// velocity applied clear isKinematic first, and StopMotion and StartSlam zero the velocity
    /// before making the body kinematic.
    /// </summary>
    public void SetVelocity(Vector3 velocity) {
        if(!m_rigidbody.isKinematic) {
            m_rigidbody.velocity = velocity;
        }
    }

    public void SetVelocity(float vel_x, float vel_y, float vel_z) {
        SetVelocity(new Vector3(vel_x, vel_y, vel_z));
    }

    /// <summary>
    /// ProcessTouchControls maps the touch x to a river position, blends that with the current x
    /// through Interpolation.WeightedAverage, and returns the velocity that covers the step in one
    /// fixed timestep. With no touch, it returns 0.
    /// </summary>
    void ProcessTouchControls(float sensitivity, out float xVelocity) {
        Vector2 tp;
        if (!getScreenTouchPos(out tp)) {
            xVelocity = 0f;
            return;
        }
        // Screen.width / 2 is integer division. On a 1000-pixel screen a touch at 750 gives
        // (250/500)·2.5 = 1.25 as the target x.
        float halfScreenWidth = Screen.width / 2;
        float frogTargetX = (tp.x - halfScreenWidth) / halfScreenWidth * RIVER_HALF_WIDTH_FOR_TOUCH_CONTROLS;
        // Higher sensitivity lowers the weight. The 0.5 that ProcessControls passes gives Lerp(3,
        // 15, 0.5) = 9.
        float interpolationWeight = Mathf.Lerp(3, 15, 1f - sensitivity);
        float heavyAverage = Interpolation.WeightedAverage(m_transform.position.x, frogTargetX, interpolationWeight);
        xVelocity = (heavyAverage - m_transform.position.x) / Time.fixedDeltaTime;
    }

    /// <summary>
    /// FixedUpdate does nothing while the body is kinematic, which covers the slam spin, being held
    /// by a crocodile, and game over.
    /// </summary>
    void FixedUpdate() {
        if(m_rigidbody.isKinematic) {
            return;
        }
        // While the frog rises through y -0.2 during a dive, the dive-end sound and fountain play
        // once, guarded by the water sound source already playing.
        if(mode == Mode.Diving) {
            if(m_rigidbody.velocity.y > 0) {
                if(m_transform.position.y >= -0.2f && !MonoSingleton<GameMenu>.Instance.backgroundPlayer.fallInWaterSoundSourse.isPlaying) {
                    MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.DiveEnd);
                    MonoSingleton<Water>.Instance.FountainSplash(m_transform.position);
                }
            }
            // The dive ends only when the frog is moving up and back at or above y 0. Normal
            // gravity must be restored here, or the positive dive gravity would keep pushing it
            // upward. Until then, each step adds a random big or small splash.
            if(m_rigidbody.velocity.y > 0 && m_transform.position.y >= 0) {
                mode = Mode.Normal;
                TuneGravity(true, 0);
            } else {
                if(UnityEngine.Random.value > 0.5f) {
                    MonoSingleton<Water>.Instance.BigSplash(m_transform.position);
                } else {
                    MonoSingleton<Water>.Instance.Splash(m_transform.position);
                }
            }
        }
        // A fall into the water only counts during Normal or DroppingDown flight after the takeoff
        // has cleared.
        if(isLevelStarted) {
            if(mode == Mode.Normal || mode == Mode.DroppingDown) {
                if(!jumpWasJust) {
                    // Once the frog falls below the water line it switches to swimming. Gravity is
                    // turned off, boost is unblocked, the score multiplier is reset and
                    // lastPlatform is cleared so the same platform can be landed on again.
                    float fallY = WATER_FALL_Y;
                    if(grasshopperMode) { fallY = 0f; }
                    if(m_rigidbody.position.y <= fallY) {
                        mode = Mode.Swimming;
                        m_rigidbody.useGravity = false;
                        AnimateFrog(ANIM_NAME_SWIM, DUCK_FLY_ANIMATION_SPEED);
                        MonoSingleton<SpeedRays>.Instance.Hide();
                        isBoostBlocked = false;
                        if(landingSpotMode) {
                            iTween.FadeTo(landingSpotTransform.gameObject, 0f, LANDING_SPOT_FADE_OUT_TIME);
                        }
                        MonoSingleton<Water>.Instance.Splash(m_transform.position);
                        MonoSingleton<FishSpawner>.Instance.ScareFishesFrom(m_transform.position, true);
                        if(dropsAllowed) {
                            drops.Show();
                        }
                        gameMenu.backgroundPlayer.PlayFallInWaterSoundIfNotPlaying();
                        PlayQuakSound();
                        IngameAchievementState.Instance.OnFrogLanded(m_transform.position.z, false, false);
                        gameMenu.OnScoreMultiplierReset();
                        legs.Enable();
                        lastPlatform = null;
                        // The frog keeps its sideways speed, sets vertical speed to 0 and drifts
                        // back at 7.35 units per second.
                        SetVelocity(m_rigidbody.velocity.x, SWIM_BACK_VELOCITY.y, SWIM_BACK_VELOCITY.z);
                    }
                }
            }
        }
        // jumpWasJust clears once the body reaches y 0.2 after a jump.
        if(m_rigidbody.position.y >= DRAGONFLY_FLY_ANIMATION_SPEED && jumpWasJust) {
            jumpWasJust = false;
        }
        // After each jump the frog is translated upward until its right leg is no lower than the
        // platform's frogReturnToY, or 0 without a platform. For example, a target of 0.2 with the
        // leg at 0.05 moves it up 0.15, and the next step sets tunedLegsPosition.
        if(!tunedLegsPosition && mode == Mode.Normal) {
            float minLegY = 0f;
            if(lastPlatform != null) { minLegY = lastPlatform.frogReturnToY; }
            if(rightLegTransform.position.y < minLegY) {
                m_transform.Translate(0, minLegY - rightLegTransform.position.y, 0);
            } else {
                tunedLegsPosition = true;
            }
        }
        // ProcessControls runs after mode changes have been applied, so steering uses this step's
        // mode.
        ProcessControls();
    }

    /// <summary>
    /// A powerup collider counts as its platform only when its direct parent is tagged Platform.
    /// Any other tag returns null.
    /// </summary>
    static Platform GetPlatformScriptFromPlatformOrPowerupCollider(Collider collider) {
        if(collider.tag == "Platform") {
            return collider.GetComponent<Platform>();
        } else if(collider.tag == "Powerup") {
            Transform platformTransform = collider.transform.parent;
            if(platformTransform == null || platformTransform.tag != "Platform") {
                return null;
            } else {
                return platformTransform.GetComponent<Platform>();
            }
        }
        return null;
    }

    /// <summary>
    /// Only colliders tagged SurfingBoard are searched upward for the SurfingBoard component.
    /// </summary>
    static SurfingBoard GetSurfingBoardForCollider(Collider collider) {
        if(collider.tag == "SurfingBoard") {
            return NGUITools.FindInParents<SurfingBoard>(collider.gameObject);
        }
        return null;
    }

    /// <summary>
    /// These strings are used with Invoke and IsInvoking, so they must match the method names
    /// exactly.
    /// </summary>
    const string DISABLE_CONTINUE_EFFECT_MODE_METHOD_NAME = "DisableContinueEffectMode";
    const string ON_BOOST_JUMP_ENDING_METHOD_NAME = "OnBoostJumpEnding";

    /// <summary>
    /// OnTriggerEnter handles the special tags first while a level is running, then surfing boards,
    /// then platform landings. Each branch returns once it has acted.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if(isLevelStarted) {
            // Hitting a wood obstacle disables its colliders even while diving, so the dive passes
            // through. In any other mode it drops the duck or dragonfly, starts the wood game over
            // and freezes the frog kinematically.
            if(other.tag == "Obstacle") {
                other.GetComponent<WoodObstacle>().SetCollidersState(false);
                if(mode == Mode.Diving) { return; }
                if(m_currentMovementPowerup != null) {
                    if(m_currentMovementPowerup.type == Powerup.Type.Duck ||
                        m_currentMovementPowerup.type == Powerup.Type.Dragonfly) {
                        m_currentMovementPowerup.DetachDuckOrDragonfly();
                    }
                }
                MonoSingleton<GameOverEffect>.Instance.Run(other.transform, GameOverEffect.EGameOverReasons.Wood);
                StopMotion(true);
                MonoSingleton<SpeedRays>.Instance.Hide();
                return;
            } else if(!gameOverEffectMode && other.tag == "TreeTrunkPlatform" && !IsInvoking(ON_BOOST_JUMP_ENDING_METHOD_NAME)) {
                other.transform.parent.GetComponent<WoodObstacle>().SetCollidersState(false);
                if(m_currentMovementPowerup != null) {
                    if(m_currentMovementPowerup.type == Powerup.Type.Duck ||
                        m_currentMovementPowerup.type == Powerup.Type.Dragonfly) {
                        m_currentMovementPowerup.DetachDuckOrDragonfly();
                    }
                }
                if(frogAnimation.IsPlaying(ANIM_NAME_SPINNING)) {
                    frogAnimation.Stop(ANIM_NAME_SPINNING);
                }
                mode = Mode.Normal;
                TuneGravity(true, 0);
                m_rigidbody.isKinematic = false;
                Jump(NORMAL_JUMP_VELOCITY.y, NORMAL_JUMP_VELOCITY.z, SIMPLE_JUMP_ANIMATION_SPEED, false);
                return;
            } else if(other.tag == "DivingZone") {
                if(mode == Mode.DroppingDown) {
                    if(other.transform.position.z > m_transform.position.z) {
                        SetDiveMode();
                        return;
                    }
                }
            }
        }

        // The surfing board check runs whether or not the level has started, and re-entering a
        // board while already surfing is ignored.
        SurfingBoard surfingBoard = GetSurfingBoardForCollider(other);
        if(surfingBoard != null && mode != Mode.Surfing) {
            StartSurfing(surfingBoard);
            return;
        }

        Platform platformScript = GetPlatformScriptFromPlatformOrPowerupCollider(other);
        if(platformScript == null) { return; }
        // The platform just jumped from is ignored, so staying inside its trigger does not cause
        // repeated landings.
        if(lastPlatform == platformScript) {
            return;
        }
        if(gameOverEffectMode) { return; }
        switch(mode) {
            case Mode.Normal:
            case Mode.DroppingDown:
                MonoSingleton<SpeedRays>.Instance.Hide();
                IngameAchievementState.Instance.OnFrogLanded(m_transform.position.z, true, platformScript.powerup != null && platformScript.powerup.type == Powerup.Type.Searose);
                gameMenu.OnScoreMultiplierIncrease();
                AdjustAndJump(platformScript);
                break;
            // While diving, the platform is pushed away from the frog by 20% of their horizontal
            // gap. For example, a platform 1 unit ahead moves 0.2 units further.
            case Mode.Diving:
                Transform bodyTransform = other.transform;
                Vector3 distance = bodyTransform.position - m_transform.position;
                distance.y = 0;
                distance *= 0.2f;
                bodyTransform.position += distance;
                break;
            // While surfing, a platform with canBeKilled ends surfing with a jump from it. Any
            // other platform is run through and destroyed by KillPlatform.
            case Mode.Surfing:
                if(platformScript.canBeKilled) {
                    QuitSurfingMode(platformScript);
                } else {
                    KillPlatform(platformScript);
                }
                break;
            default: break;
        }
    }

    /// <summary>
    /// ReplaceWithAdditionalFrogIfNeeded hides the extra menu frog, reactivates this frog's object
    /// if it was inactive, and turns off the menu behaviour so it does not fight the physics.
    /// </summary>
    void ReplaceWithAdditionalFrogIfNeeded() {
        if(additionalFrog.active) {
            additionalFrog.GetComponent<FrogInMenu>().SetActive(false);
        }
        if(!gameObject.active) {
            frogInMenu.SetActive(true);
            UpdateFrogShadowPosition(m_transform, shadowTransform);
        }
        if(frogInMenu.enabled) {
            frogInMenu.enabled = false;
        }
    }

    /// <summary>
    /// StartJumping begins a run. It shows this frog, resets the per-game jump count, enables
    /// physics and performs the start jump.
    /// </summary>
    public void StartJumping() {
        MonoSingleton<AnalyticsInterface>.Instance.OnLevelStarted();
        ReplaceWithAdditionalFrogIfNeeded();
        frogHeadGearController.OnFrogStartJumping();
        gameMenu.statistic.lastGameJumps = 0;
        // The frog is unparented from the menu lilypad so that the rigidbody moves in world space.
        if(m_transform.parent != null) {
            m_transform.parent = null;
        }
        isLevelStarted = true;
        // The collider becomes a trigger, so contacts arrive through OnTriggerEnter rather than as
        // physical collisions.
        collider.isTrigger = true;
        m_rigidbody.isKinematic = false;
        // renderQueue is set only when it differs from 2000.
        int renderQueueChangeForMinimap = 2000;
        if(frogInMenu.mainRenderer.material.renderQueue != renderQueueChangeForMinimap) {
            frogInMenu.mainRenderer.material.renderQueue = renderQueueChangeForMinimap;
        }
        Jump(START_JUMP_VELOCITY.y, START_JUMP_VELOCITY.z, START_JUMP_ANIMATION_SPEED, false);
        gameMenu.backgroundPlayer.PlaySound(BackgroundPlayer.EType.Jump);
        gameMenu.SetPauseIconAndScorebarAndDistbarAndBoostbarActive(true, false,true);
    }

    /// <summary>
    /// StopMotion freezes the frog for game over. It clears the grasshopper and surfboard and sets
    /// gameOverEffectMode, which makes OnTriggerEnter ignore platforms.
    /// </summary>
    public void StopMotion(bool doKinematic) {
        KillGrasshopper(true);
        // Velocity is zeroed before isKinematic is set, because SetVelocity does nothing on a
        // kinematic body.
        SetVelocity(Vector3.zero);
        DetachSurfBoard();
        if(doKinematic) {
            m_rigidbody.isKinematic = true;
        }
        legs.Disable();
        gameOverEffectMode = true;
        isLevelStarted = false;
    }

    /// <summary>
    /// MoveIntoMouth parents the frog to the crocodile head bone. The two sides use mirrored local
    /// z and rotation, and then the matching struggle clip plays.
    /// </summary>
    public void MoveIntoMouth(bool onRightSide) {
        m_transform.parent = crocHeadBone001Transfrom;
        if(!onRightSide) {
            m_transform.localPosition = new Vector3(-1.248279f, -0.1019072f, -0.06507484f);
            m_transform.localEulerAngles = new Vector3(2.25f, 179f, 161f);
        } else {
            m_transform.localPosition = new Vector3(-1.248279f, -0.1019072f, 0.06507484f);
            m_transform.localEulerAngles = new Vector3(2.25f, -1f, 199f);
        }
        StruggleAnimation(onRightSide, false);
    }

    /// <summary>
    /// Both struggle clips play at quarter speed. crossFade blends from the current clip instead of
    /// cutting to it.
    /// </summary>
    public void StruggleAnimation(bool onRightSide, bool crossFade) {
        string animName = onRightSide ? ANIM_NAME_BIG_CROCODILE_RIGHT : ANIM_NAME_BIG_CROCODILE_LEFT;
        frogAnimation[animName].speed = 0.25f;
        if(!crossFade) {
            frogAnimation.Play(animName);
        } else {
            frogAnimation.CrossFade(animName);
        }
    }

    public void HitObstacleAnimation() {
        string animName = ANIM_NAME_OBSTACLE_HIT;
        frogAnimation[animName].speed = 0.25f;
        frogAnimation.Play(animName);
    }

    /// <summary>
    /// The frog is handed to the small crocodile, and the reference is kept so that ContinueMotion
    /// can release it.
    /// </summary>
    public void MoveIntoSmallCroc(PlatformSmallCroc smallCroc) {
        string animName = ANIM_NAME_SMALL_CROC;
        frogAnimation[animName].speed = 0.25f;
        frogAnimation.Play(animName);
        m_lastSmallCroc = smallCroc;
        smallCroc.AttachFrog(this);
    }

    /// <summary>
    /// ContinueMotion resumes a run after game over. It releases the crocodile, unparents the frog,
    /// re-enables physics and launches the large sombrero jump under reduced gravity.
    /// </summary>
    public void ContinueMotion() {
        if(m_lastSmallCroc != null) {
            m_lastSmallCroc.DetachFrog();
            m_lastSmallCroc = null;
        }
        if(m_transform.parent != null) {
            m_transform.parent = null;
        }
        if(m_rigidbody.isKinematic) {
            m_rigidbody.isKinematic = false;
        }
        // Jump runs before isKinematic is cleared only when the body was not kinematic. Otherwise
        // the earlier check has already cleared it, so the velocity is applied.
        Jump(SOMBRERO_JUMP_VELOCITY.y, SOMBRERO_JUMP_VELOCITY.z, SOMBRERO_JUMP_ANIMATION_SPEED, false);
        gameMenu.backgroundPlayer.PlaySound(BackgroundPlayer.EType.Trampoline);
        mode = Mode.Normal;
        isLevelStarted = true;
        isBoostBlocked = true;
        TuneGravity(false, SOMBRERO_GRAVITY);
        // The landing line is predicted from the sombrero velocity scaled by 0.95 under sombrero
        // gravity.
        SpawnSafeLandingLine(SOMBRERO_JUMP_VELOCITY * SEAROSE_JUMP_ANIMATION_SPEED, SOMBRERO_GRAVITY);
        eatedParticleSystem.Stop();
        // gameOverEffectMode stays true for 0.7 s, so platforms are ignored during the launch.
        // DisableContinueEffectMode then clears it and restores normal gravity.
        Invoke(DISABLE_CONTINUE_EFFECT_MODE_METHOD_NAME, SOMBRERO_JUMP_ANIMATION_SPEED);
    }

    /// <summary>
    /// OnSwipeDown also calls DisableContinueEffectMode early when it cancels the pending invoke.
    /// </summary>
    void DisableContinueEffectMode() {
        gameOverEffectMode = false;
        TuneGravity(true, 0);
    }

    /// <summary>
    /// SetLandingSpotInstance stores the landing spot, records its full alpha and makes it
    /// invisible until TuneLandingSpot fades it in. Passing null turns the spot off.
    /// </summary>
    public void SetLandingSpotInstance(GameObject landingSpot) {
        if(landingSpot != null) {
            landingSpotTransform = landingSpot.transform;
            // Reading renderer.material gives this object its own material instance, so setting
            // alpha 0 affects only this spot.
            if(landingSpot.renderer != null) {
                m_landingSpotMaxAlpha = landingSpot.renderer.material.color.a;
                Color t_clr = landingSpot.renderer.material.color;
                landingSpot.renderer.material.color = new Color(t_clr.r, t_clr.g, t_clr.b, 0f);
            } else {
                // A projector's material is cloned before it is changed, so the alpha change stays
                // on this projector.
                Projector t_proj = landingSpot.GetComponent<Projector>();
                if(t_proj != null) {
                    m_landingSpotMaxAlpha = t_proj.material.color.a;
                    Color t_clr = t_proj.material.color;
                    t_proj.material = Instantiate(t_proj.material) as Material;
                    t_proj.material.color = new Color(t_clr.r, t_clr.g, t_clr.b, 0f);
                } else {
                    // With neither a renderer nor a projector, the fade-in target defaults to full
                    // opacity.
                    m_landingSpotMaxAlpha = 1f;
                }
            }
        } else {
            landingSpotTransform = null;
            m_landingSpotMaxAlpha = 0f;
        }
    }

    /// <summary>
    /// TuneLandingSpot predicts where the current jump lands using ballistic formulas under the
    /// current Physics.gravity. For a normal jump from y 0 (vy 4, g 9.81), the apex is after 0.41 s
    /// at 0.82 height and the fall takes another 0.41 s, giving an offset of 4.9·0.82 ≈ 4.0 in z.
    /// </summary>
    void TuneLandingSpot() {
        float timeToApex = m_rigidbody.velocity.y / -Physics.gravity.y;
        float height = m_rigidbody.velocity.y * timeToApex + 0.5f * Physics.gravity.y * Mathf.Pow(timeToApex, 2);
        height += m_transform.position.y;
        float totalJumpTime = 0;
        // For a duck or dragonfly, the frog first flies for powerupLifetime under the current
        // flying gravity. The remaining fall is then solved as a quadratic under normal gravity,
        // and its positive root is added.
        if(mode == Mode.DuckOrDragonfly) {
            float timeToFall = powerupLifetime;
            float heightOfFall = m_rigidbody.velocity.y * timeToFall + 0.5f * Physics.gravity.y * Mathf.Pow(timeToFall, 2);
            heightOfFall += m_transform.position.y;
            float velocityToGround = Mathf.Sqrt(2 * -Physics.gravity.y * (height - heightOfFall));
            float a = -NORMAL_GRAVITY;
            float b = 2 * velocityToGround;
            float c = -2 * heightOfFall;
            float D = Mathf.Pow(b, 2) - 4 * a * c;
            float timeToGround = (-b + Mathf.Sqrt(D)) / (2 * a);
            totalJumpTime = timeToFall + timeToGround;
        } else {
            float timeFromAirToGround = Mathf.Sqrt(2 * height / -Physics.gravity.y);
            totalJumpTime = timeToApex + timeFromAirToGround;
        }
        // The spot is moved to origin + offset. When not swimming, it first fades out and the move
        // happens in OnFadingComplete, so it does not visibly jump.
        landingOffset_z = m_rigidbody.velocity.z * totalJumpTime;
        landingOrigin_z = m_transform.position.z;
        if(mode != Mode.Swimming) {
            iTween.FadeTo(landingSpotTransform.gameObject, iTween.Hash("alpha", 0f, "time", LANDING_SPOT_FADE_OUT_TIME, "oncomplete", "OnFadingComplete", "oncompletetarget", gameObject));
        } else {
            landingSpotTransform.position = new Vector3(landingSpotTransform.position.x, landingSpotTransform.position.y, landingOrigin_z + landingOffset_z);
            iTween.FadeTo(landingSpotTransform.gameObject, m_landingSpotMaxAlpha, LANDING_SPOT_FADE_IN_TIME);
        }
    }

    /// <summary>
    /// SpawnSafeLandingLine solves s.y + v.y·t + ½g·t² = 0 for the later root, using negative g. A
    /// boost from y 0 (vy 7, g -9.81) lands after 14/9.81 ≈ 1.43 s, so the line spawns 19.6·1.43 ≈
    /// 28 units ahead.
    /// </summary>
    void SpawnSafeLandingLine(Vector3 velocity, float gravityY) {
        Vector3 s = m_rigidbody.position;
        Vector3 v = velocity;
        float g = gravityY;
        float discriminant = v.y * v.y - 2 * g * s.y;
        float totalTime = (-v.y-Mathf.Sqrt(discriminant)) / g;
        float landingSpot_z = s.z + v.z * totalTime;
        MonoSingleton<LevelGenerator>.Instance.SpawnLandingLine(landingSpot_z);
    }

    /// <summary>
    /// This overload uses the rigidbody's current velocity and the global gravity.
    /// </summary>
    void SpawnSafeLandingLine() {
        SpawnSafeLandingLine(m_rigidbody.velocity, Physics.gravity.y);
    }

    /// <summary>
    /// iTween calls OnFadingComplete by name through the oncomplete target set in TuneLandingSpot.
    /// </summary>
    void OnFadingComplete() {
        landingSpotTransform.position = new Vector3(landingSpotTransform.position.x, landingSpotTransform.position.y, landingOrigin_z + landingOffset_z);
        iTween.FadeTo(landingSpotTransform.gameObject, m_landingSpotMaxAlpha, LANDING_SPOT_FADE_IN_TIME);
    }

    /// <summary>
    /// Each platform type has its own landing sound, and any other type gets the plain jump sound.
    /// </summary>
    BackgroundPlayer.EType GetPlatformJumpSound(Platform.Type platformType) {
        switch(platformType) {
            case Platform.Type.Lily: return BackgroundPlayer.EType.JumpOnLily;
            case Platform.Type.Stone: return BackgroundPlayer.EType.JumpOnStone;
            case Platform.Type.Turtle: return BackgroundPlayer.EType.JumpOnTurtle;
            case Platform.Type.Bubble: return BackgroundPlayer.EType.BubbleBurst;
            case Platform.Type.Wood: return BackgroundPlayer.EType.JumpOnWood;
            default: return BackgroundPlayer.EType.Jump;
        }
    }

    /// <summary>
    /// AdjustAndJump is the landing handler. It starts from normal jump values, lets a platform
    /// powerup or an active grasshopper replace them, scales plain jumps by the distance to the
    /// platform, and then jumps, plays the sound and notifies the platform.
    /// </summary>
    public void AdjustAndJump(Platform platformScript) {
        Mode originalMode = mode;
        mode = Mode.Normal;
        // A small crocodile is only jumped on when the frog arrives from swimming or a slam drop.
        // Otherwise the crocodile takes over and lastPlatform is left unchanged.
        if(platformScript.type == Platform.Type.SmallCroc && originalMode != Mode.Swimming && originalMode != Mode.DroppingDown) {
            platformScript.OnJumpedIntoCrocodile(this);
            return;
        } else {
            lastPlatform = platformScript;
        }
        float jumpInitialYVelocity = NORMAL_JUMP_VELOCITY.y;
        float jumpInitialZVelocity = NORMAL_JUMP_VELOCITY.z;
        float animationSpeed = SIMPLE_JUMP_ANIMATION_SPEED;
        // Each landing first unblocks boost and drops. The powerup branches below block or allow
        // them again.
        isBoostBlocked = false;
        dropsAllowed = false;

        BackgroundPlayer.EType sound = GetPlatformJumpSound(platformScript.type);

        // Every picked-up powerup is detached from the platform, so the next landing on it is a
        // plain jump. The one exception is a hat when the frog already has one.
        if(platformScript.powerup != null) {
            Powerup powerupScript = platformScript.powerup;
            switch(powerupScript.type) {
                // The searose and trampoline both take their velocities from the powerup, scale
                // the animation by its trampolineCoeff, end any grasshopper and block boost. Only
                // the trampoline shows speed rays and spawns a safe landing line under normal
                // gravity.
                case Powerup.Type.Searose:
                    IngameAchievementState.Instance.OnSearoseEngaged();
                    powerupScript.ExplodeEffectAndDespawn();
                    platformScript.powerup = null;
                    if(m_grasshopperCounter != 0) {
                        KillGrasshopper(true);
                    }
                    animationSpeed = SEAROSE_JUMP_ANIMATION_SPEED;
                    animationSpeed *= powerupScript.trampolineCoeff;
                    powerupScript.GetTrampolineVelocities(out jumpInitialYVelocity, out jumpInitialZVelocity);
                    sound = BackgroundPlayer.EType.LillyFlower;
                    isBoostBlocked = true;
                    dropsAllowed = true;
                    gameMenu.statistic.flowerJumps++;
                    break;
                case Powerup.Type.Trampoline:
                    IngameAchievementState.Instance.OnTrampolineEngaged();
                    powerupScript.ExplodeEffectAndDespawn();
                    platformScript.powerup = null;
                    MonoSingleton<SpeedRays>.Instance.Show();
                    if(m_grasshopperCounter != 0) {
                        KillGrasshopper(true);
                    }
                    animationSpeed = TRAMPOLINE_JUMP_ANIMATION_SPEED;
                    animationSpeed *= powerupScript.trampolineCoeff;
                    powerupScript.GetTrampolineVelocities(out jumpInitialYVelocity, out jumpInitialZVelocity);
                    sound = BackgroundPlayer.EType.Trampoline;
                    isBoostBlocked = true;
                    dropsAllowed = true;
                    gameMenu.statistic.trampolineJumps++;
                    SpawnSafeLandingLine(new Vector3(0, jumpInitialYVelocity, jumpInitialZVelocity), NORMAL_GRAVITY);
                    break;
                // The duck and dragonfly switch to flying mode with low gravity. powerupLifetime
                // is kept for the landing spot prediction in TuneLandingSpot.
                case Powerup.Type.Duck:
                    platformScript.powerup = null;
                    if(m_grasshopperCounter != 0) {
                        KillGrasshopper(true);
                    }
                    m_currentMovementPowerup = powerupScript;
                    powerupScript.PutDuck();
                    powerupLifetime = powerupScript.lifetime;
                    MonoSingleton<SpeedRays>.Instance.Show();
                    mode = Mode.DuckOrDragonfly;
                    jumpInitialYVelocity = DUCK_JUMP_VELOCITY.y;
                    jumpInitialZVelocity = DUCK_JUMP_VELOCITY.z;
                    animationSpeed = DUCK_FLY_ANIMATION_SPEED;
                    sound = BackgroundPlayer.EType.DuckTakeoff;
                    isBoostBlocked = true;
                    dropsAllowed = true;
                    TuneGravity(false, FLYING_GRAVITY);
                    gameMenu.statistic.rocketFlights++;
                    break;
                case Powerup.Type.Dragonfly:
                    platformScript.powerup = null;
                    if(m_grasshopperCounter != 0) {
                        KillGrasshopper(true);
                    }
                    m_currentMovementPowerup = powerupScript;
                    powerupScript.PutDragonfly();
                    powerupLifetime = powerupScript.lifetime;
                    mode = Mode.DuckOrDragonfly;
                    jumpInitialYVelocity = DRAGONFLY_JUMP_VELOCITY.y;
                    jumpInitialZVelocity = DRAGONFLY_JUMP_VELOCITY.z;
                    animationSpeed = DRAGONFLY_FLY_ANIMATION_SPEED;
                    sound = BackgroundPlayer.EType.DragonflyTakeoff;
                    isBoostBlocked = true;
                    dropsAllowed = true;
                    TuneGravity(false, FLYING_GRAVITY);
                    gameMenu.statistic.propellerhatFlights++;
                    break;
                // The grasshopper does not set velocities here. Its counter starts at 1, and the
                // block below immediately raises it to 2 on this same landing.
                case Powerup.Type.Grasshopper:
                    platformScript.powerup = null;
                    if(m_grasshopperCounter != 0) {
                        KillGrasshopper(true);
                    }
                    m_currentMovementPowerup = powerupScript;
                    powerupScript.PutGrasshopper();
                    grasshopperMode = true;
                    m_maxGrasshopperCounter = powerupScript.grasshopperMaxCount;
                    m_grasshopperCounter = 1;
                    TuneBodyCollider(true);
                    break;
                // A second hat is left on the platform.
                case Powerup.Type.Hat:
                    if(!hasHat) {
                        platformScript.powerup = null;
                        Pool.DespawnOrDelete(powerupScript.gameObject);
                        MonoSingleton<GameOverEffect>.Instance.PutHatOnFrog();
                        hasHat = true;
                        frogHeadGearController.SetCurrentHeaddressActive(false);
                    }
                    break;
                // The magnet object is despawned, but magnetPowerup keeps its reference, and
                // HasMagnet reports that reference.
                case Powerup.Type.Magnet:
                    platformScript.powerup = null;
                    Pool.DespawnOrDelete(powerupScript.gameObject);
                    magnetPowerup = powerupScript;
                    sound = BackgroundPlayer.EType.MagnetPickup;
                    gameMenu.RunMagnetCountdown();
                    break;
                default: break;
            }
        }
        // With a grasshopper maximum of 4, the pickup landing makes the counter 2, then 3, then 4.
        // The third landing kills the grasshopper but still gives a grasshopper jump, because the
        // velocities are assigned afterwards.
        if(m_grasshopperCounter != 0) {
            m_grasshopperCounter++;
            if(m_grasshopperCounter >= m_maxGrasshopperCounter) {
                KillGrasshopper(true);
            } else {
                m_currentMovementPowerup.RestartGrasshopperAnim();
            }
            jumpInitialYVelocity = GRASSHOPPER_JUMP_VELOCITY.y;
            jumpInitialZVelocity = GRASSHOPPER_JUMP_VELOCITY.z;
            animationSpeed = GRASSHOPPER_JUMP_ANIMATION_SPEED;
            sound = BackgroundPlayer.EType.SpringShoes;
            dropsAllowed = true;
            isBoostBlocked = true;
            gameMenu.statistic.springShoesJumps++;
        }
        // This applies only to an unchanged normal jump. The forward speed grows by 20% for every
        // 0.65 units the platform lies ahead, so a platform 0.65 ahead gives 1.2 · 4.9 = 5.88,
        // while one behind the frog shortens the jump.
        if(jumpInitialZVelocity == NORMAL_JUMP_VELOCITY.z) {
            float lilyTranslationZ = platformScript.transform.position.z - m_transform.position.z;
            float lilyCoef = 1 + lilyTranslationZ / 0.65f * 0.2f;
            jumpInitialZVelocity *= lilyCoef;
        }
        Jump(jumpInitialYVelocity, jumpInitialZVelocity, animationSpeed, false);
        gameMenu.backgroundPlayer.PlaySound(sound);
        // Stone platforms land without a splash.
        if(platformScript.type != Platform.Type.Stone) {
            platformScript.BigSplash();
        }
        platformScript.OnFrogJumpedFrom();
        MonoSingleton<DangerSignController>.Instance.JumpOccured(platformScript);
    }

    /// <summary>
    /// Jump is the shared launch step. It must re-enable gravity, which swimming and surfing turn
    /// off, before setting the velocity that the landing spot prediction reads.
    /// </summary>
    void Jump(float vel_y, float vel_z, float animSpeed, bool needSplash) {
        if(!m_rigidbody.useGravity) {
            m_rigidbody.useGravity = true;
        }
        // Sideways speed is zeroed here and restored by ProcessControls on the next physics step.
        SetVelocity(0, vel_y, vel_z);
        jumpWasJust = true;
        tunedLegsPosition = false;
        if(landingSpotMode) {
            TuneLandingSpot();
        }
        if(needSplash) {
            MonoSingleton<Water>.Instance.Splash(m_transform.position);
            MonoSingleton<FishSpawner>.Instance.ScareFishesFrom(m_transform.position, true);
        }
        AnimateFrog(ANIM_NAME_JUMP, animSpeed);
        gameMenu.statistic.totalJumps++;
        gameMenu.statistic.lastGameJumps++;
    }

    void AnimateFrog(string current, float speed) {
        // In grasshopper mode every clip is frozen at speed 0.
        if(grasshopperMode) { speed = 0f; }
        frogAnimation.Stop();
        frogAnimation[current].speed = speed;
        frogAnimation.Play(current);
    }

    /// <summary>
    /// UpdateFrogShadowPosition places the shadow under the frog at its own height, then fades and
    /// grows it with the frog's height above it. For example, 2 units up gives alpha 0.5 and scale
    /// 1.94. At or below the shadow, alpha is 0.
    /// </summary>
    public void UpdateFrogShadowPosition(Transform frogTr, Transform shadowTr) {
        Vector3 frogPos = frogTr.position;
        Vector3 shadowPos = shadowTr.position;
        shadowPos = new Vector3(frogPos.x, shadowPos.y, frogPos.z);
        shadowTr.position = shadowPos;
        float delta = frogPos.y - shadowPos.y;
        float alpha;
        if(delta > 0) {
            alpha = 1f - delta * 0.25f;
        } else {
            alpha = 0;
        }
        float scale = 1f + delta * 0.47f;
        shadowTr.renderer.material.color = new Color(1f, 1f, 1f, alpha);
        shadowTr.localScale = new Vector3(scale, scale, scale);
    }

    public void PlayQuakSound() {
        gameMenu.backgroundPlayer.PlayQuakSound();
    }

    /// <summary>
    /// The grasshopper lowers the collider centre to y -1 so that landings register from the
    /// grasshopper's feet.
    /// </summary>
    void TuneBodyCollider(bool onGrasshopper) {
        if(onGrasshopper) {
            m_bodyCollider.center = new Vector3(0, -1,0);
        } else {
            m_bodyCollider.center = m_normalCenterForBodyCollider;
        }
    }

    /// <summary>
    /// KillGrasshopper does nothing outside grasshopper mode. Passing true lets the grasshopper
    /// play its detach, and false removes it at once.
    /// </summary>
    void KillGrasshopper(bool animateGrasshopper) {
        if(!grasshopperMode) { return; }
        m_grasshopperCounter = 0;
        if(animateGrasshopper) {
            m_currentMovementPowerup.DetachGrasshopper();
        } else {
            Pool.DespawnOrDelete(m_currentMovementPowerup.gameObject);
        }
        grasshopperMode = false;
        m_currentMovementPowerup = null;
        TuneBodyCollider(false);
    }

    public void KillMagnet() {
        magnetPowerup = null;
    }

    /// <summary>
    /// Physics.gravity is global, so this changes gravity for every rigidbody in the scene. grav_y
    /// is ignored when normal is true.
    /// </summary>
    public void TuneGravity(bool normal, float grav_y) {
        if(normal) {
            Physics.gravity = new Vector3(0, NORMAL_GRAVITY, 0);
        } else {
            Physics.gravity = new Vector3(0, grav_y, 0);
        }
    }

    public bool HasMagnet() {
        return magnetPowerup != null;
    }

    /// <summary>
    /// KillAllPowerups clears the magnet, stops its countdown and removes the grasshopper without
    /// its detach animation.
    /// </summary>
    public void KillAllPowerups() {
        KillMagnet();
        gameMenu.StopMagnet();
        KillGrasshopper(false);
    }

    /// <summary>
    /// A boost needs a charged meter, a running unpaused level, no boost block and a Normal,
    /// DroppingDown or Swimming mode. It then jumps high, predicts the landing line and discharges
    /// the meter.
    /// </summary>
    public void OnSwipeUp() {
		if (gameMenu.boostEffect.isCharged) {
			if(isLevelStarted && !isBoostBlocked && !MonoSingleton<GameMenu>.Instance.GameIsPaused) {
				if(mode == Mode.DroppingDown || mode == Mode.Normal || mode == Mode.Swimming) {
					isBoostBlocked = true;
					legs.Disable();
					mode = Mode.Normal;
					Jump(BOOST_JUMP_VELOCITY.y, BOOST_JUMP_VELOCITY.z, BOOST_JUMP_ANIMATION_SPEED, false);
					SpawnSafeLandingLine(BOOST_JUMP_VELOCITY, Physics.gravity.y);
					gameMenu.boostEffect.Discharge();
					MonoSingleton<SpeedRays>.Instance.Show();
					gameMenu.backgroundPlayer.PlaySound(BackgroundPlayer.EType.Trampoline);
					// OnBoostJumpEnding runs 0.7 s later. Until then, IsInvoking keeps tree trunks
					// from interrupting the boost.
					Invoke(ON_BOOST_JUMP_ENDING_METHOD_NAME, BOOST_JUMP_ANIMATION_SPEED);
				}
			}
		}
    }

    /// <summary>
    /// A swipe down cancels the continue grace period, removes a grasshopper and drops a duck or
    /// dragonfly. From Normal flight it then dives or slams.
    /// </summary>
    public void OnSwipeDown() {
        if(!isLevelStarted) { return; }
        // Swipes are ignored while the frog is still behind z -10.4.
        if(m_transform.position.z < -10.4f) { return; }
        if(IsInvoking(DISABLE_CONTINUE_EFFECT_MODE_METHOD_NAME)) {
            CancelInvoke(DISABLE_CONTINUE_EFFECT_MODE_METHOD_NAME);
            DisableContinueEffectMode();
        }
        if(grasshopperMode) {
            KillGrasshopper(true);
        }
        if(mode == Mode.DuckOrDragonfly) {
            m_currentMovementPowerup.DetachDuckOrDragonfly();
        }
        // No dive or slam starts until jumpWasJust clears after takeoff.
        if(mode == Mode.Normal) {
            if(!jumpWasJust) {
                DiveOrSlam();
            }
        }
    }

    void OnBoostJumpEnding() {
        mode = Mode.Normal;
    }

    /// <summary>
    /// OnDuckOrDragonflyDetached returns the frog to normal flight under normal gravity and
    /// predicts where it will now land.
    /// </summary>
    public void OnDuckOrDragonflyDetached() {
        mode = Mode.Normal;
        TuneGravity(true, 0);
        PlayQuakSound();
        m_currentMovementPowerup = null;
        SpawnSafeLandingLine();
    }

    /// <summary>
    /// FindWoodObstacleForDivingUnder returns the first active wood ahead of the frog whose dive
    /// bounds overlap the frog's collider, or null if none does. A wood without a WoodObstacle
    /// throws.
    /// </summary>
    WoodObstacle FindWoodObstacleForDivingUnder() {
        ICollection<PoolDetector> activeWoods = MonoSingleton<SpawningElements>.Instance.GetActiveWoodObstaclesList();
        Bounds frogBounds = m_bodyCollider.bounds;
        foreach(PoolDetector wood in activeWoods) {
            if(m_transform.position.z < wood.transform.position.z) {
                WoodObstacle woodObstacle =  wood.GetComponent<WoodObstacle>();
                if(woodObstacle == null) {
                    throw new System.ApplicationException(wood.name + " prefab is missing a WoodObstacle script!");
                }
                Bounds divingZone = woodObstacle.GetDiveBoundsWorldSpace();
                if(divingZone.Intersects(frogBounds)) {
                    return woodObstacle;
                }
            }
        }
        return null;
    }

    void DiveOrSlam() {
        // A swipe down dives only when a wood obstacle's dive zone is already around the frog.
        // Otherwise it slams.
        WoodObstacle woodObstacleForDiving = FindWoodObstacleForDivingUnder();
        if(woodObstacleForDiving != null) {
            SetDiveMode();
        } else {
            StartSlam();
        }
    }

    /// <summary>
    /// SetDiveMode sends the frog down and forward under positive gravity. FixedUpdate ends the
    /// dive when it resurfaces.
    /// </summary>
    void SetDiveMode() {
        mode = Mode.Diving;
        if(!m_rigidbody.useGravity) {
            m_rigidbody.useGravity = true;
        }
        // isKinematic is cleared before SetVelocity so that the dive velocity takes effect.
        m_rigidbody.isKinematic = false;
        SetVelocity(DIVE_JUMP_VELOCITY);
        AnimateFrog(ANIM_NAME_JUMP, DIVE_ANIMATION_SPEED);
        TuneGravity(false, DIVE_GRAVITY);
        MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.Dive);
        MonoSingleton<Water>.Instance.FountainSplash(m_transform.position);
    }

    /// <summary>
    /// StartSlam freezes the frog in the air while the fast spin clip plays. Update calls
    /// OnSpinAnimationFinished when the clip stops.
    /// </summary>
    void StartSlam() {
        MonoSingleton<SpeedRays>.Instance.Hide();
        SetVelocity(Vector3.zero);
        m_rigidbody.isKinematic = true;
        frogAnimation[ANIM_NAME_SPINNING].speed = SPIN_ANIMATION_SPEED;
        frogAnimation.Play(ANIM_NAME_SPINNING);
        mode = Mode.Spinning;
    }

    /// <summary>
    /// The drop is a steady 3 units per second downward under gravity, and DroppingDown then lands
    /// like Normal flight.
    /// </summary>
    void OnSpinAnimationFinished() {
        m_rigidbody.isKinematic = false;
        SetVelocity(DROP_DOWN_VELOCITY);
        mode = Mode.DroppingDown;
    }

    /// <summary>
    /// StartSurfing briefly makes the body kinematic so the frog can be snapped to y 0. It then
    /// restores physics with gravity off and a constant 10 units per second forward.
    /// </summary>
    void StartSurfing(SurfingBoard surfingBoard) {
        frogAnimation.Play(ANIM_NAME_SURFING);
        MonoSingleton<SpeedRays>.Instance.Hide();
        mode = Mode.Surfing;
        m_rigidbody.useGravity = false;
        m_rigidbody.isKinematic = true;
        m_transform.position = new Vector3(m_transform.position.x, 0, m_transform.position.z);
        m_rigidbody.isKinematic = false;
        SetVelocity(SURF_VELOCITY);
        m_currentSurfingBoard = surfingBoard;
        m_currentSurfingBoard.AttachToFrog();
    }

    /// <summary>
    /// ProcessControls turns input into sideways motion on every physics step during a level.
    /// Outward motion is blocked at ±2.5 in x, while inward motion is still allowed.
    /// </summary>
    void ProcessControls() {
        if(!isLevelStarted) { return; }
        float vel_x;
        if(controlsModeAccelerometer) {
            // Tilt steering uses the negated device acceleration y scaled by the menu's control
            // coefficient.
            vel_x = -Input.acceleration.y * gameMenu.controlCoefVelX;
        } else {
            ProcessTouchControls(0.5f, out vel_x);
        }
        if(mode != Mode.Surfing) {
            // Outside surfing, the x velocity is set directly and y and z are kept.
            if((m_transform.position.x <= -RIVER_HALF_WIDTH_FOR_MOVEMENT && vel_x < 0) ||
              (m_transform.position.x >= RIVER_HALF_WIDTH_FOR_MOVEMENT && vel_x > 0)) {
                vel_x = 0;
            }
            SetVelocity(vel_x, m_rigidbody.velocity.y, m_rigidbody.velocity.z);
        } else {
            // While surfing, the input adds acceleration, so sideways speed builds up over time,
            // and it is zeroed at the edges when heading outward.
            m_rigidbody.AddForce(vel_x, 0, 0, ForceMode.Acceleration);
            if(     (m_transform.position.x <= -RIVER_HALF_WIDTH_FOR_MOVEMENT && m_rigidbody.velocity.x < 0) ||
               (m_transform.position.x >= RIVER_HALF_WIDTH_FOR_MOVEMENT  && m_rigidbody.velocity.x > 0)) {
                SetVelocity(0, m_rigidbody.velocity.y, m_rigidbody.velocity.z);
            }
        }
    }

    /// <summary>
    /// DetachSurfBoard does nothing when no board is attached.
    /// </summary>
    void DetachSurfBoard() {
        if(m_currentSurfingBoard != null) {
            frogAnimation.Stop(ANIM_NAME_SURFING);
            m_currentSurfingBoard.Detach();
            m_currentSurfingBoard = null;
        }
    }

    /// <summary>
    /// QuitSurfingMode restores gravity before AdjustAndJump so that the jump follows a normal arc.
    /// </summary>
    void QuitSurfingMode(Platform platformScript) {
        DetachSurfBoard();
        m_rigidbody.useGravity = true;
        TuneGravity(true, 0);
        AdjustAndJump(platformScript);
    }

    /// <summary>
    /// KillPlatform runs while surfing through a platform. It destroys or releases the platform's
    /// powerup, still awarding a hat or magnet, and then tells the platform it was destroyed.
    /// </summary>
    void KillPlatform(Platform platformScript) {
        if(platformScript.powerup != null) {
            Powerup powerupScript = platformScript.powerup;
            switch(powerupScript.type) {
                case Powerup.Type.Searose:
                case Powerup.Type.Trampoline:
                    powerupScript.ExplodeEffectAndDespawn();
                    platformScript.powerup = null;
                    break;
                case Powerup.Type.Duck:
                case Powerup.Type.Dragonfly:
                    platformScript.powerup = null;
                    powerupScript.DuckOrDragonflyFlyaway();
                    break;
                case Powerup.Type.Grasshopper:
                    platformScript.powerup = null;
                    powerupScript.GrasshopperFlyaway();
                    break;
                case Powerup.Type.Hat:
                    if(!hasHat) {
                        MonoSingleton<GameOverEffect>.Instance.PutHatOnFrog();
                        hasHat = true;
                        frogHeadGearController.SetCurrentHeaddressActive(false);
                    }
                    platformScript.powerup = null;
                    Pool.DespawnOrDelete(powerupScript.gameObject);
                    break;
                case Powerup.Type.Magnet:
                    platformScript.powerup = null;
                    Pool.DespawnOrDelete(powerupScript.gameObject);
                    magnetPowerup = powerupScript;
                    MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.MagnetPickup);
                    gameMenu.RunMagnetCountdown();
                    break;
                default: break;
            }
        }
        platformScript.OnBeingKilled();
    }
}
