/*
 * Drives a collectable coin through three kinds of motion. Normally it bobs within ±0.2 of its
 * spawn height while spinning. If the frog has a magnet and comes within the magnet radius during
 * a level, the coin detaches from its platform and homes in on the frog. When picked up during a
 * level, it moves to world x 0, y 3.6 at its current z while shrinking, then returns to its pool.
 * OnTriggerEnter awards coins and reports them; OnSpawn records the bobbing centre, and OnDespawn
 * resets the state for reuse.
 */
using UnityEngine;

public class Coin : MonoBehaviour
{
    private const float FLY_TO_TOP_BORDER_X = 0f;
    private const float FLY_TO_TOP_BORDER_Y = 3.6f;

    private const float COINS_DOUBLED_FROM_DIST = 1500f;

    private const float MOVE_AMPLITUDE = 0.2f;

    private const float FLYAWAY_SPEED = 20f;
    private const float FLYAWAY_END_SCALE = 0.2f;
    private const float FLYAWAY_SCALEDOWN_FROM_DIST = 2f;

    [SerializeField]
    private int coinsValue = 1;

    [SerializeField]
    private float rotationSpeedModifier = 1f;
    
    /// <summary>
    /// Platform whose coin link is cleared when the coin detaches; flyaway coins have this set to
    /// null.
    /// </summary>
    [HideInInspector]
    public Platform parentPlatformScript;

    private Transform m_transform;
    
    private float m_initialY;
    private int m_moveDir = 1;

    private bool m_magneticMode;

    /// <summary>
    /// Setting it to true records the start position used to measure shrink progress.
    /// </summary>
    private bool m_flyToTopMode
    {
        get
        {
            return _flyToTopMode;
        }
        set
        {
            _flyToTopMode = value;
            if (value)
            {
                m_flyToTopStartPos = m_transform.position;
            }
        }
    }
    private bool _flyToTopMode;

    private Vector3 m_flyToTopStartPos;

    private void Awake()
    {
        m_transform = transform;
    }

    private void Update()
    {
        if (m_flyToTopMode)
        {
            // Unparenting stops the platform from carrying the coin, and the platform's link to
            // the coin is cleared.
            if (m_transform.parent != null)
            {
                m_transform.parent = null;
                parentPlatformScript.coin = null;
            }

            Vector3 targetPos = new Vector3(FLY_TO_TOP_BORDER_X, FLY_TO_TOP_BORDER_Y, m_transform.position.z);
            m_transform.position = Vector3.MoveTowards(m_transform.position, targetPos,
                                              FLYAWAY_SPEED * Time.deltaTime);

            // Ratio of squared distances, so shrinking starts slowly. Example: at the halfway
            // point the ratio is 0.25, which gives scale 0.8.
            float percentComplete = (m_flyToTopStartPos - m_transform.position).sqrMagnitude / (m_flyToTopStartPos - targetPos).sqrMagnitude;
            float scale = Mathf.Lerp(1f, FLYAWAY_END_SCALE, percentComplete);
            m_transform.localScale = new Vector3(scale, scale, scale);

            // MoveTowards lands exactly on the target, so on arrival x is 0 and y is 3.6, which
            // ends the flight.
            if (Mathf.Approximately(m_transform.position.x,  FLY_TO_TOP_BORDER_X))
            {
                if (m_transform.position.y >= FLY_TO_TOP_BORDER_Y)
                {
                    OnFlyToTopComplete();
                    m_flyToTopMode = false;
                }
            }
            return;
        }

        // Once magnetic mode is set it stays on, even without a magnet, until OnDespawn clears it.
        if (!MonoSingleton<Frog>.Instance.HasMagnet() && !m_magneticMode)
        {
            MoveAndRotate();
        }
        else
        {
            Vector3 dist = m_transform.position - MonoSingleton<Frog>.Instance.m_transform.position;
            float distance = dist.magnitude;
            // if it would have time to fly to frog, fly, if not, just move
            if (!m_magneticMode && distance < Frog.ACTIVE_MAGNET_RADIUS && MonoSingleton<Frog>.Instance.isLevelStarted)
            {
                m_magneticMode = true;
            }
            if (!m_magneticMode)
            {
                MoveAndRotate();
            }
            else
            {
                if (m_transform.parent != null)
                {
                    m_transform.parent = null;
                    parentPlatformScript.coin = null;
                }

                // Speed is inversely proportional to distance, so distance is floored at 0.1,
                // which caps speed at 147 units per second.
                if (distance < 0.1f)
                {
                    distance = 0.1f;
                }

                // To prevent coins from bouncing back and forth
                if (m_transform.position.z < MonoSingleton<Frog>.Instance.m_transform.position.z)
                {
                    // Behind the frog the coin moves at a fixed 14.7 units per second.
                    distance = 1f;
                }

                float speed = 14.7f * Time.deltaTime / distance;
                m_transform.position = Vector3.MoveTowards(m_transform.position,
                                            MonoSingleton<Frog>.Instance.m_transform.position, speed);
            }
        }
    }	

    private void OnTriggerEnter(Collider other)
    {
        // Only a collider whose object is named exactly Frog collects the coin.
        if (other.name != "Frog") return;

        GameMenu gameMenu = MonoSingleton<GameMenu>.Instance;
        gameMenu.backgroundPlayer.PlaySound(BackgroundPlayer.EType.CoinPick);

        // Example: value 5 with the doubler at z 1600 gives 5×2×2 = 20.
        int coins = (StoreInterface.instance.HasCoinDoubler() ? 2 : 1) * coinsValue;
        if (m_transform.position.z > COINS_DOUBLED_FROM_DIST)
        {
            coins *= 2;
        }
        gameMenu.AdjustCoinsCountIngame(coins);

        if (MonoSingleton<Frog>.Instance.isLevelStarted)
        {
            // During a level the coin stays alive for the flight to the top, and each unit of
            // value above 1 flies as a separate extra coin; outside a level it returns to the pool
            // at once.
            m_flyToTopMode = true;

            if (coinsValue > 1)
            {
                MonoSingleton<CoinFlyawaySpawner>.Instance.Spawn(coinsValue - 1, m_transform.position);
            }
        }
        else
        {
            Pool.DespawnOrDelete(gameObject);
        }

        IngameAchievementState.Instance.OnCoin(coins);
    }

    public void FlyToTop()
    {
        m_flyToTopMode = true;
    }

    private void MoveAndRotate()
    {
        if (m_moveDir == 1)
        {
            // Direction flips at the amplitude limits; movement is 0.2 units per second.
            if (m_transform.position.y - m_initialY >= MOVE_AMPLITUDE)
            {
                m_moveDir = -1;
            }
        }
        if (m_moveDir == -1)
        {
            if (m_initialY - m_transform.position.y >= MOVE_AMPLITUDE)
            {
                m_moveDir = 1;
            }
        }
        
        m_transform.Translate(0f, MOVE_AMPLITUDE * m_moveDir * Time.deltaTime, 0f);
        m_transform.Rotate(0f, 125 * Time.deltaTime * rotationSpeedModifier, 0f);
    }
    public void SetRandomPositionAndRotation()
    {
        float yOffsetToInitialPosition = Random.Range(-MOVE_AMPLITUDE, MOVE_AMPLITUDE);
        // Depends on m_initialY, which OnSpawn sets from the spawn position.
        m_transform.position = new Vector3(m_transform.position.x, m_initialY + yOffsetToInitialPosition, m_transform.position.z);
        // invert move direction if spawned above the center
        m_moveDir = yOffsetToInitialPosition > 0 ? -1 : 1;
        m_transform.Rotate(0f, Random.value * 360f, 0f);
    }

    private void OnFlyToTopComplete()
    {
        // Scale is restored so the pooled coin comes back at full size.
        m_transform.localScale = Vector3.one;
        Pool.DespawnOrDelete(gameObject);
    }

    private void OnSpawn()
    {
        m_initialY = m_transform.position.y;
    }

    private void OnDespawn()
    {
        // Clears every mode and restarts bobbing upward so that a reused coin starts fresh.
        m_magneticMode = false;
        m_flyToTopMode = false;
        m_moveDir = 1;
        StopAllCoroutines();
    }
}
