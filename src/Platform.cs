using UnityEngine;

public class Platform : MonoBehaviour
{
    public enum Type
    {
        Logo,
        Stone,
        Lily,
        Wood,
        Turtle,
        Bubble,
        SmallCroc,
        Empty
    }

    public Type type;
    /// <summary>
    /// Drift speed for Wood and Turtle; it is reset to zero in OnDespawn. Wood moves this many
    /// world units per second. Turtle moves at this speed along its own x axis, turns at 200 times
    /// it in degrees per second, and dives at double it.
    /// </summary>
    [HideInInspector]
    public float driftSpeed;
    [HideInInspector]
    public int driftDir;         // -1 or 1
    [HideInInspector]
    public Powerup powerup;
    [HideInInspector]
    public Coin coin;

    [SerializeField]
    private float diveSpeed;
    public Renderer mainRenderer;
    [SerializeField]
    private float pitchTime = 0.1f;
    [SerializeField]
    private float pitchRotationDegrees = 20;

    [SerializeField]
    private Transform shadow;
    [SerializeField]
    private Vector3 shadowOffset;

    public Material pitchMaterial;

    /// <summary>
    /// World y below which a diving Wood, Turtle or Lily is handed back to the pool by Update.
    /// </summary>
    const float DIVE_MODE_DEPTH = -7;
    const int COINS_FOR_SMALL_CROC_KILL = 10;

    public float animateSittingSpeed = 1.5f;

    public ParticleSystem JumpOutEffectPrefab;

    /// <summary>
    /// Turtle turning state. Each flag is set when the turtle reaches one river edge and cleared
    /// once its half-turn is done. The saved z and powerup angle are taken at the start of that
    /// turn.
    /// </summary>
    private bool m_rotationModeOnLeftSide;
    private bool m_rotationModeOnRightSide;
    private float m_normalPositionOfTurtle_z;
    private float m_previousAngleOfLivingPowerup_y;
    /// <summary>
    /// Set by DiveAway for Lily, Wood and Turtle, after which Update sinks the platform every
    /// frame. It is cleared in OnDespawn so a reused instance floats again.
    /// </summary>
    private bool m_diveMode;
    private float m_pitchEndTime;
    private bool m_pitchMode;
    protected Transform m_transform;
    private Material m_defaultMaterial;

    public float frogReturnToY;
    public float frogReturnToZOffs;

    TweenRotation m_tweenRotation;
    Quaternion m_tweenDefaultRotation;

    protected void Awake()
    {
        if (type == Type.Lily)
        {
            // The shared material is captured here, before any dive swaps it for pitchMaterial, so
            // OnDespawn can put it back.
            m_defaultMaterial = mainRenderer.sharedMaterial;
        }

        m_transform = transform;

        if (type == Type.SmallCroc)
        {
            animation[animation.clip.name].speed = 5;
        }

        // GetComponentInChildren also checks this object itself. The tween's starting world
        // rotation is stored so OnDespawn can undo any tilt left by OnFrogJumpedFrom.
        m_tweenRotation = GetComponentInChildren<TweenRotation>();
        if (m_tweenRotation != null) {
            m_tweenDefaultRotation = m_tweenRotation.transform.rotation;
        }
    }

    public Material getDefaultMaterial()
    {
        return m_defaultMaterial;
    }

    public bool canBeKilled
    {
        get { return (type == Type.Stone); }
    }

    void Update()
    {
        switch (type)
        {
            case Type.Wood:
                // Wood bounces between x = -2.7 and 2.7. Testing the direction as well means a log
                // past the edge flips only once. Example: at x = -2.75 moving left, driftDir
                // becomes 1; next frame it is still past -2.7, but driftDir is now 1, so nothing
                // changes.
                if (m_transform.position.x <= -2.7f && driftDir == -1)
                {
                    driftDir = 1;
                }
                else if (m_transform.position.x >= 2.7f && driftDir == 1)
                {
                    driftDir = -1;
                }

                m_transform.Translate(driftSpeed * driftDir * Time.deltaTime, 0f, 0f, Space.World);

                // The dive sinks straight down in world space while the sideways drift above keeps
                // going.
                if (m_diveMode)
                {
                    m_transform.Translate(0f, -diveSpeed * Time.deltaTime, 0f, Space.World);
                    if (m_transform.position.y < DIVE_MODE_DEPTH) {
                        Pool.DespawnOrDelete(gameObject);
                    }
                }
            break;

            case Type.Turtle:
                // Outside a dive the turtle swims along its own local x axis, so it reverses by
                // turning 180 degrees on y. At the left edge (x <= -2.1, facing near 0) it turns
                // up to 180; at the right edge (x >= 2.1, facing near 180) it turns back to 0. The
                // angle tests stop a finished turn from restarting while the turtle is still past
                // the edge.
                if (!m_diveMode)
                {
                    // normal mode:

                    if (!m_rotationModeOnLeftSide && m_transform.position.x <= -2.1f && m_transform.localEulerAngles.y < 9f)
                    {
                        m_rotationModeOnLeftSide = true;
                        m_normalPositionOfTurtle_z = m_transform.position.z;

                        // A living powerup's angle is saved so it can be snapped to exactly 180
                        // degrees off it when the turn ends.
                        if (powerup != null && powerup.isLiving)
                        {
                            m_previousAngleOfLivingPowerup_y = powerup.m_transform.localEulerAngles.y;
                        }
                    }

                    else if (!m_rotationModeOnRightSide && m_transform.position.x >= 2.1f && m_transform.localEulerAngles.y > 171f)
                    {
                        m_rotationModeOnRightSide = true;
                        m_normalPositionOfTurtle_z = m_transform.position.z;

                        if (powerup != null && powerup.isLiving)
                        {
                            m_previousAngleOfLivingPowerup_y = powerup.m_transform.localEulerAngles.y;
                        }
                    }

                    // With driftSpeed 1 the turtle turns 200 degrees per second, so a half-turn
                    // takes 0.9 s.
                    float angleRotation = 200.0f * driftSpeed * Time.deltaTime;

                    if (m_rotationModeOnLeftSide)
                    {
                        m_transform.Rotate(0f, angleRotation, 0f);
                        // The shadow offset depends on the current rotation, so it is reapplied on
                        // every turning frame.
                        ApplyShadowOffset();

                        if (powerup != null && powerup.isLiving)
                        {
                            // The living powerup is turned the other way by the same step, so it
                            // keeps facing one way in the world while the turtle turns under it.
                            powerup.m_transform.Rotate(0f, -angleRotation, 0f);
                        }

                        // A step that overshoots 180 is snapped back to exactly 180, which ends
                        // the turn.
                        if (m_transform.localEulerAngles.y >= 180f)
                        {
                            m_rotationModeOnLeftSide = false;
                            m_transform.localEulerAngles = new Vector3(0f, 180f, 0f);

                            if (powerup != null && powerup.isLiving) {
                                // Snapping removes the error left by the frame-sized
                                // counter-rotation steps and by the turtle's own overshoot.
                                powerup.m_transform.localEulerAngles = new Vector3(0f, m_previousAngleOfLivingPowerup_y + 180f, 0f);
                            }
                        }
                    }
                    else if (m_rotationModeOnRightSide)
                    {
                        // Local Euler y lies in [0, 360), so a step through 0 would wrap to about
                        // 359 and the turn would never end. The last step is therefore replaced by
                        // a snap to 0.
                        if (m_transform.localEulerAngles.y - angleRotation > 0f)
                        {
                            m_transform.Rotate(0f, - angleRotation, 0f);
                            ApplyShadowOffset();

                            if (powerup != null && powerup.isLiving)
                            {
                                powerup.m_transform.Rotate(0f, angleRotation, 0f);
                            }
                        }
                        else
                        {
                            m_rotationModeOnRightSide = false;
                            m_transform.localEulerAngles = Vector3.zero;

                            if (powerup != null && powerup.isLiving)
                            {
                                powerup.m_transform.localEulerAngles = new Vector3(0f, m_previousAngleOfLivingPowerup_y + 180f, 0f);
                            }
                        }
                    }

                    // The move is along local x, so after a half-turn the same call carries the
                    // turtle the other way in the world.
                    m_transform.Translate(-driftSpeed * Time.deltaTime, 0f, 0f);

                    // Mid-turn, local x has a z component, so the translation would push the
                    // turtle forward or back. Pinning z to the value saved at the turn's start
                    // prevents this.
                    if (m_rotationModeOnLeftSide || m_rotationModeOnRightSide)
                    {
                        m_transform.position = new Vector3(m_transform.position.x, m_transform.position.y, m_normalPositionOfTurtle_z);
                    }
                }
                else
                {
                    // The diving turtle moves down and back along local axes at twice the drift
                    // speed, giving a 45 degree slope in its own frame.
                    float moveDiveSpeed = 2f * driftSpeed * Time.deltaTime;
                    m_transform.Translate(-moveDiveSpeed, -moveDiveSpeed, 0f);

                    if (m_transform.position.y < DIVE_MODE_DEPTH) {
                        Pool.DespawnOrDelete(gameObject);
                    }
                }

            break;

            case Type.Lily:
                // Pitch mode lasts only pitchTime seconds after the frog jumps off.
                if (m_pitchMode && Time.time > m_pitchEndTime) {
                    m_pitchMode = false;
                }
                
                if (m_diveMode) {
                    // dive mode:
                    m_transform.Translate(0, -diveSpeed * Time.deltaTime, 0, Space.World);
                    if (m_transform.position.y < DIVE_MODE_DEPTH) {
                        Pool.DespawnOrDelete(gameObject);
                    }
                }
                
            break;

            case (Type.Bubble):
            {
                // A bubble grows from minScale toward 1 at m_upscaleSpeed, set in OnSpawn. It also
                // gets a floor based on how far ahead of the frog it lies in z.
                if (m_transform.localScale.x < 1.0f)
                {
                    // grow bubbles
                    float newScale = m_transform.localScale.x + m_upscaleSpeed * Time.deltaTime;

                    // past frog z position
                    float distInFrontZ = m_transform.position.z - Frog.Instance.transform.position.z;
                    if (distInFrontZ < 0.0f)
                    {
                        distInFrontZ = 0.0f;
                    }

                    // The floor falls linearly from 1 at the frog's z to 0.01 at minScaleDistance
                    // ahead. Example: 5.67 units ahead gives 5.67 / 11.33 * -0.99 + 1 ≈ 0.505.
                    // Bubbles level with or behind the frog are clamped to distance 0, so they
                    // jump to full size. Beyond 11.33 units the floor drops below minScale and has
                    // no effect.
                    float minFrogScaleRestrict = distInFrontZ/minScaleDistance * -0.99f + 1.0f;

                    if (newScale < minFrogScaleRestrict)
                    {
                        newScale = minFrogScaleRestrict;
                    }

                    if (newScale > 1.0f)
                    {
                        newScale = 1.0f;
                    }


                    m_transform.localScale = new Vector3(newScale, newScale, newScale);
                }
            }
            break;
        }
    }

    /// <summary>
    /// Scale gained per second by a bubble, chosen in OnSpawn.
    /// </summary>
    float m_upscaleSpeed = 0;

    const float minScale = 0.01f;
    const float minScaleDistance = 11.333333f;
    const float upscaleTimeMin = 10.0f;
    const float upscaleTimeMax = 15.0f;

    /// <summary>
    /// Applies the inverse of the platform's local rotation to the offset. The shadow's offset
    /// therefore stays fixed in the parent's space however the platform turns; for a turtle at 180
    /// degrees, it is mirrored in the turtle's own local space.
    /// </summary>
    public void ApplyShadowOffset()
    {
        if (shadow == null) return;
        shadow.localPosition = Quaternion.Inverse(m_transform.localRotation) * shadowOffset;
    }

    /// <summary>
    /// Ends the run. When the landing spot marker is shown, it fades out over 0.1 s. The
    /// small-crocodile game over effect starts at this platform, the frog is stopped, and the
    /// crocodile cross-fades to its closed idle clip.
    /// </summary>
    public void OnJumpedIntoCrocodile(Frog frog)
    {
        if (frog.landingSpotMode)
        {
            iTween.FadeTo(frog.landingSpotTransform.gameObject, 0f, 0.1f);
        }

        GameOverEffect.Instance.Run(m_transform, GameOverEffect.EGameOverReasons.SmallCrocodile);

        frog.StopMotion(true);

        animation.CrossFade("idle_closed");
    }

    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so it returns -1 or 0. Mapping 0 to 1
    /// gives each direction an even chance.
    /// </summary>
    private int PlusOrMinus()
    {
        if (UnityEngine.Random.Range(-1, 1) == -1)
        {
            return -1;
        }
        else
        {
            return 1;
        }
    }

    public void RefreshDriftDir()
    {
        driftDir = PlusOrMinus();
    }

    /// <summary>
    /// Places a pooled coin above the platform and parents it here so it rides along. For most
    /// types the height is an absolute y; for Empty it is relative to the platform. A turtle's coin
    /// is moved 0.4 units against its local right. A platform already carrying a powerup throws, as
    /// do Logo, Bubble and SmallCroc.
    /// </summary>
    public void AddCoin(GameObject coinPrefab)
    {
        if (powerup != null)
        {
            throw new System.ApplicationException("Cannot add a coin to platform with powerup!");
        }

        Vector3 coinPos = Vector3.zero;

        switch (type)
        {
            case Type.Stone:
                coinPos = new Vector3(m_transform.position.x, 0.9f, m_transform.position.z + 0.15f);
                break;
            case Type.Lily:
                coinPos = new Vector3(m_transform.position.x, 0.7f, m_transform.position.z);
                break;
            case Type.Wood:
                coinPos = new Vector3(m_transform.position.x, 0.7f, m_transform.position.z + 0.1f);
                break;
            case Type.Turtle:
                coinPos = new Vector3(m_transform.position.x, 0.7f, m_transform.position.z);
                coinPos -= 0.4f * m_transform.right;
                break;
            case Type.Empty:
                coinPos = new Vector3(m_transform.position.x, m_transform.position.y + 0.7f, m_transform.position.z);
                break;
            default:
               throw new System.ApplicationException("Unsupported platform type for coins: " + type);
        }

        GameObject newCoin = PoolManager.poolCollections["Coins"].Spawn(coinPrefab, coinPos, coinPrefab.transform.rotation);
        // Scale is set to one before parenting. Assigning a parent keeps the world transform, so
        // the coin stays unit-sized in the world whatever the platform's scale.
        newCoin.transform.localScale = Vector3.one;
        newCoin.transform.parent = m_transform;
        coin = newCoin.GetComponent<Coin>();
        coin.parentPlatformScript = this;
        coin.SetRandomPositionAndRotation();
    }

    /// <summary>
    /// Lily and Wood tilt, while Bubble and SmallCroc are killed. Turtle does nothing here;
    /// PlatformTurtle's override handles it.
    /// </summary>
    public virtual void OnFrogJumpedFrom()
    {
        switch (type)
        {
            case Type.Lily:
                m_pitchMode = true;
                m_pitchEndTime = Time.time + pitchTime;

                if (m_tweenRotation != null) {
                    // The tilt axis is perpendicular both to up and to the frog's position in
                    // platform space. Turning the mesh by -pitchRotationDegrees about it tips the
                    // platform along the line toward the frog. The tween runs forward over half of
                    // pitchTime, starting from the mesh's current local rotation.
                    Transform meshTransform = mainRenderer.transform;
                    var frogLocalPosition = m_transform.InverseTransformPoint(Frog.Instance.transform.position);   // Direction of frog jump
                    var rotationAxis = Vector3.Cross(frogLocalPosition, Vector3.up);  // Cross dir & up => we have vector, which will be pointed arounded
                    var rotation = Quaternion.AngleAxis(-pitchRotationDegrees, rotationAxis);   // Angle, which is required to turn

                    m_tweenRotation.from = meshTransform.localRotation.eulerAngles;
                    m_tweenRotation.duration = pitchTime / 2;
                    m_tweenRotation.to = (rotation * meshTransform.localRotation).eulerAngles;

                    m_tweenRotation.Play(true);
                }
            break;

            case Type.Wood:
                if (m_tweenRotation != null) {
                    Transform meshTransform = mainRenderer.transform;
                    var frogLocalPosition = m_transform.InverseTransformPoint(Frog.Instance.transform.position);
                    var rotationAxis = Vector3.Cross(frogLocalPosition, Vector3.up);
                    var rotation = Quaternion.AngleAxis(-pitchRotationDegrees, rotationAxis);

                    m_tweenRotation.from = meshTransform.localRotation.eulerAngles;
                    m_tweenRotation.duration = pitchTime / 2;
                    m_tweenRotation.to = (rotation * meshTransform.localRotation).eulerAngles;

                    m_tweenRotation.Play(true);
                }
            break;

            case Type.Turtle:
            break;

            case Type.Bubble:
                OnBeingKilled();
            break;

            case Type.SmallCroc:
                OnBeingKilled();
            break;
        }
    }

    /// <summary>
    /// Lily, Wood, Turtle and SmallCroc dive away. A Bubble plays its burst effect and returns to
    /// the pool at once, and Stone is left unchanged. A small croc kill is also counted in the
    /// statistics, plays its sound and awards COINS_FOR_SMALL_CROC_KILL coins with a fly-away
    /// effect.
    /// </summary>
    public void OnBeingKilled()
    {
        switch (type)
        {
            case Type.Lily:
                DiveAway();
            break;

            case Type.Wood:
                DiveAway();
            break;

            case Type.Turtle:
                DiveAway();
            break;

            case Type.Bubble:
                ActivateJumpOutEffect();
                Pool.DespawnOrDelete(gameObject);
            break;

            case Type.SmallCroc:
                DiveAway();
                GameMenu.Instance.statistic.killedCrocs++;
                GameMenu.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.JumpFromCroc);
                GameMenu.Instance.AdjustCoinsCountIngame(COINS_FOR_SMALL_CROC_KILL);
                CoinFlyawaySpawner.Instance.Spawn(COINS_FOR_SMALL_CROC_KILL, m_transform.position);
            break;

            case Type.Stone:
            break;
        }
    }

    /// <summary>
    /// The effect is spawned 0.4 units above the platform from the Effects pool. Calling Clear
    /// before Play drops particles left from an earlier use of the pooled instance.
    /// </summary>
    void ActivateJumpOutEffect()
    {
        if (JumpOutEffectPrefab != null)
        {
            Vector3 effectPosition = m_transform.position;
            effectPosition.y += 0.4f;

            GameObject newEffectObject = PoolManager.poolCollections["Effects"].Spawn(JumpOutEffectPrefab.gameObject, effectPosition, Quaternion.identity);

            ParticleSystem newParticleSystem = newEffectObject.GetComponent<ParticleSystem>();
            newParticleSystem.Clear();
            newParticleSystem.Play();
        }
    }

    /// <summary>
    /// A small croc disables its collider and sinks to y -12 over 3 s by iTween. The other types
    /// only set m_diveMode and leave the sinking to Update. Lily also swaps its shared material,
    /// which OnDespawn restores.
    /// </summary>
    protected void DiveAway()
    {
        switch (type)
        {
            case Type.SmallCroc:
                collider.enabled = false;

                iTween.MoveTo(gameObject, iTween.Hash(
                    "y", -12.0f
                ,   "time", 3f
                ,   "easetype", iTween.EaseType.linear));

            break;

            case Type.Turtle:
                m_diveMode = true;
            break;

            case Type.Lily:
                m_diveMode = true;
                mainRenderer.sharedMaterial = pitchMaterial;    // dirty!!!
            break;

            case Type.Wood:
                m_diveMode = true;
            break;
        }
    }

    /// <summary>
    /// Runs when the platform is taken from the pool. A bubble restarts at minScale with a random
    /// 10 to 15 s growth time. Example: 0.99 / 12 ≈ 0.0825 per second, so it reaches 1 after 12 s
    /// unless the frog-distance floor lifts it sooner.
    /// </summary>
    protected void OnSpawn()
    {
        switch (type)
        {
            case Type.Bubble:
            {
                m_transform.localScale = new Vector3(minScale, minScale, minScale);
                float upscaleTime = UnityEngine.Random.Range(upscaleTimeMin, upscaleTimeMax);
                m_upscaleSpeed = 0.99f / upscaleTime;
            }

            break;
        }

        // Every auto-playing animation in the hierarchy starts at a random point, so platforms
        // don't animate in step.
        var animationsIncluded = GetComponentsInChildren<Animation>();
        foreach (var animation in animationsIncluded) {
            if (animation.playAutomatically) {
                animation[animation.clip.name].normalizedTime = UnityEngine.Random.value;
            }
        }
    }

    /// <summary>
    /// Undoes what a spawn cycle can change so a pooled instance comes back fresh. That covers
    /// turning and dive state, drift speed, child powerups and the coin, and the frog's
    /// lastPlatform reference. It also resets the croc's tween and collider, the lily's material
    /// and the tilt tween.
    /// </summary>
    protected virtual void OnDespawn()
    {
        powerup = null;

        m_rotationModeOnLeftSide = false;
        m_rotationModeOnRightSide = false;
        m_normalPositionOfTurtle_z = 0f;
        m_previousAngleOfLivingPowerup_y = 0f;

        m_diveMode = false;
        driftSpeed = 0;

        // Every child with a Powerup component is despawned; the powerup field was already cleared
        // above.
        RemovePowerups();
        RemoveCoin();

        Frog frog = Frog.Instance;
        if (frog.lastPlatform == this)
        {
            frog.lastPlatform = null;
        }

        if (type == Type.SmallCroc)
        {
            // Stops the sinking tween begun in DiveAway and turns back on the collider it
            // disabled.
            iTween.Stop(gameObject);
            collider.enabled = true;
        }

        if (type == Type.Lily)
        {
            m_pitchMode = false;
            mainRenderer.sharedMaterial = m_defaultMaterial;
        }

        if (m_tweenRotation != null) {
            m_tweenRotation.Reset();
            m_tweenRotation.enabled = false;
            m_tweenRotation.transform.rotation = m_tweenDefaultRotation;
        }
    }

    void Deactivate()
    {
        if (!gameObject.active) return;
        gameObject.SetActiveRecursively(false);
    }

    public void RemoveCoin()
    {
        if (coin != null)
        {
            Pool.DespawnOrDelete(coin.gameObject);
            coin = null;
        }
    }

    void RemovePowerups()
    {
        foreach (Transform child in m_transform)
        {
            Powerup childPowerup = child.GetComponent<Powerup>();

            if (childPowerup != null)
            {
                Pool.DespawnOrDelete(child.gameObject);
            }
        }
    }

    public void BigSplash()
    {
        Water.Instance.BigSplash(m_transform.position);
        FishSpawner.Instance.ScareFishesFrom(m_transform.position, true);
    }
}

public class PlatformSmallCroc : Platform
{
    [SerializeField]
    private Transform frogAttachBone;
    [SerializeField]
    private SmallCrocodileTrigger trigger;

    private Transform frogBoneTransform;

    /// <summary>
    /// Uses the frog's right leg bone when the frog is left of the croc, otherwise its left. The
    /// trigger stays off while the frog is held. The first alignment runs at once rather than
    /// waiting for LateUpdate.
    /// </summary>
    public void AttachFrog(Frog frog)
    {
        frogBoneTransform = (frog.m_transform.position.x < m_transform.position.x) ? frog.rightLegForSmallCroc : frog.leftLegForSmallCroc;
        trigger.enabled = false;

        UpdateFrogPosition();
    }

    public void DetachFrog()
    {
        frogBoneTransform = null;
        trigger.enabled = true;
    }

    protected override void OnDespawn()
    {
        base.OnDespawn();
        DetachFrog();
    }

    /// <summary>
    /// Moves the frog so its chosen leg bone sits on frogAttachBone. It then rotates the frog about
    /// that point twice: first to line up the forward axes, then the right axes. Rotating by minus
    /// the angle about Cross(a, b) turns b onto a.
    /// </summary>
    private void UpdateFrogPosition()
    {
        Transform frog = Frog.Instance.m_transform;
        Vector3 offset = frog.position - frogBoneTransform.position;

        Vector3 frogPosition = frogAttachBone.position + offset;
        frog.position = frogPosition;

        // 2nd Axis
        Vector3 axis = Vector3.Cross(frogAttachBone.forward, frogBoneTransform.forward);
        float angle = -Vector3.Angle(frogAttachBone.forward, frogBoneTransform.forward);
        frog.RotateAround(frogAttachBone.position, axis, angle);

        // 3rd Axis
        axis = Vector3.Cross(frogAttachBone.right, frogBoneTransform.right);
        angle = -Vector3.Angle(frogAttachBone.right, frogBoneTransform.right);
        frog.RotateAround(frogAttachBone.position, axis, angle);
    }

    /// <summary>
    /// Running in LateUpdate, after animation has posed the bones, keeps the frog on the moving
    /// attach bone every frame while it is held.
    /// </summary>
    void LateUpdate()
    {
        if (frogBoneTransform == null) {
            return;
        }
        
        UpdateFrogPosition();
    }
}

public class PlatformTurtle : Platform
{
    [SerializeField]
    private Material[] liveMaterials;

    /// <summary>
    /// Lives are drawn evenly from 1 to liveMaterials.Length. With three materials, Range(0, 3)
    /// gives 0 to 2, and adding one gives 1 to 3.
    /// </summary>
    public void SetRandomLives()
    {
        int lives = Random.Range(0, liveMaterials.Length) + 1;

        SetLives(lives);
    }

    /// <summary>
    /// Lives index liveMaterials from 1, so they must lie between 1 and the array length.
    /// Renderer.material gives this renderer its own material instance.
    /// </summary>
    public void SetLives(int lives)
    {
        m_lives = lives;

        mainRenderer.material = liveMaterials[lives-1];
    }

    protected override void OnDespawn()
    {
        SetLives(1);

        base.OnDespawn();
    }

    /// <summary>
    /// Each jump-off costs one life and shows the matching material. With one life left, the turtle
    /// dives instead.
    /// </summary>
    public override void OnFrogJumpedFrom()
    {
        if (m_lives > 1)
        {
            m_lives--;
            SetLives(m_lives);
        }
        else
        {
            DiveAway();
        }

        base.OnFrogJumpedFrom();
    }

    private int m_lives = 1;
}
