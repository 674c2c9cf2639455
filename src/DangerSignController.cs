/*
 * Shows a warning sign and fill bar when the player keeps jumping from the same platform, and ends
 * the game with the crocodile once the jump count goes over the limit. The limit is 3 jumps, or 2
 * once the frog's z is past 1000. JumpOccured is the entry point: it counts repeat jumps by
 * platform instance id, calls Show or Hide, and moves the indicator. Show and Hide only set
 * m_fadingTo and start one fade coroutine, which reads that target every frame, so a later call
 * reverses a running fade without starting a second coroutine. Update hides the elements while the
 * game is paused and restores them afterwards.
 */
using UnityEngine;
using System.Collections;

public class DangerSignController : MonoSingleton<DangerSignController>
{
    private const float FADING_SPEED = 3f; // per second

    /// <summary>
    /// Jump limits by distance: 3 jumps before the frog passes z 1000, then 2.
    /// </summary>
    private const int GAMEOVER_AFTER_SAME_JUMPS_3 = 3;
    private const int GAMEOVER_AFTER_SAME_DIST = 1000;
    private const int GAMEOVER_AFTER_SAME_DIST_JUMPS_2 = 2;

    private const string BACKGROUND_2 = "indicator_eaten2_off";
    private const string FOREGROUND_2 = "indicator_eaten2_full";
    private const string BACKGROUND_3 = "indicator_eaten3_off";
    private const string FOREGROUND_3 = "indicator_eaten3_full";

    [SerializeField] private UISprite dangerSign;
    [SerializeField] private UISprite fillBackground;
    [SerializeField] private UISprite fillForeground;

    /// <summary>
    /// Fade target read by FadeInOutAllElements on every frame, so changing it mid-fade turns the
    /// fade around.
    /// </summary>
    private float m_fadingTo; // 0 - fading out, 1 - fading in
    /// <summary>
    /// Guards against a second fade coroutine; OnReset clears it by hand because stopping the
    /// coroutine skips its final line.
    /// </summary>
    private bool m_coroutineRunning;
    private bool m_effectRunning;
    private int m_lastPlatformInstanceId;
    /// <summary>
    /// How many times in a row the player has jumped from the platform with
    /// m_lastPlatformInstanceId; 1 after the first jump.
    /// </summary>
    private int m_lastPlatformJumpsCount;

    public override void Init()
    {
        base.Init();
    
        // All three sprites are needed by every later method, so a missing reference fails here
        // instead of on the first jump.
        if (dangerSign == null || fillForeground == null || fillBackground == null)
        {
            throw new System.ApplicationException("Something is null in DangerSignController");
        }

        dangerSign.alpha = 0;
        dangerSign.MakePixelPerfect();

        var tweenScale = dangerSign.GetComponent<TweenScale>();
        if (tweenScale == null)
        {
            throw new System.ApplicationException("dangerSign has no TweenScale component!");
        }

        // The pulse tween runs from the sign's current scale to 10% larger, with z held at 1; for
        // example, (2,2,1) pulses to (2.2,2.2,1).
        var outScale = dangerSign.transform.localScale;
        tweenScale.from = outScale;
        outScale *= 1.1f;
        outScale.z = 1;
        tweenScale.to = outScale;
    }

    private new void OnReset()
    {
        m_lastPlatformInstanceId = 0;
        m_lastPlatformJumpsCount = 0;
        dangerSign.alpha = 0;
        // StopAllCoroutines ends the fade before its last line runs, so the running flag must be
        // cleared here or Show and Hide would never start a new fade.
        if (m_coroutineRunning)
        {
            m_coroutineRunning = false;
            StopAllCoroutines();
        }
        SetDangerSignElementsActive(false);
        m_effectRunning = false;
    }
    void Update()
    {
        // Pausing deactivates the elements but keeps m_effectRunning, so the next unpaused frame
        // brings the sign back.
        if (MonoSingleton<GameMenu>.Instance.GameIsPaused && dangerSign.gameObject.active)
        {
            SetDangerSignElementsActive(false);
        }
        else if (!MonoSingleton<GameMenu>.Instance.GameIsPaused && m_effectRunning && !dangerSign.gameObject.active)
        {
            SetDangerSignElementsActive(true);
        }
    }

    public void JumpOccured(Platform fromPlatformScript)
    {
        if (fromPlatformScript == null)
        {
            return;
        }

        int instanceId = fromPlatformScript.GetInstanceID();
        // A repeat jump from the same platform: the first repeat shows the sign. For example, with
        // a limit of 3, the count is 2 and the sign shows; at 3 the warning sound plays; at 4 the
        // game ends.
        if (m_lastPlatformInstanceId == instanceId)
        {
            if (!m_effectRunning)
            {
                Show();
            }

            m_lastPlatformJumpsCount++;
            
            AdjustJumpsLeftIndicator();

            if (m_lastPlatformJumpsCount == GetAllowedJumpCount())
            {
                MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.DangerCroco);
            }
            else if (m_lastPlatformJumpsCount > GetAllowedJumpCount())
            {
                // Over the limit: the sign fades out, the frog stops, the shore chase is
                // cancelled, the crocodile game-over effect runs and the platform is removed.
                Hide();

                MonoSingleton<Frog>.Instance.StopMotion(true);
                MonoSingleton<GameOverEffect>.Instance.crocodile.CancelChaseFromShore();
                MonoSingleton<GameOverEffect>.Instance.Run(null, GameOverEffect.EGameOverReasons.BigCrocodile);
                Pool.DespawnOrDelete(fromPlatformScript.gameObject);
            }
        }
        else
        {
            // A jump from a different platform fades out any running warning and starts a new
            // count of 1 for that platform.
            if (m_effectRunning)
            {
                Hide();
            }

            m_lastPlatformInstanceId = instanceId;
            m_lastPlatformJumpsCount = 1;
        }
    }

    private void Show()
    {
        m_fadingTo = 1;
        SetDangerSignElementsActive(true);

        m_effectRunning = true;
        if (!m_coroutineRunning)
        {
            StartCoroutine(FadeInOutAllElements());
        }
    }

    private void Hide()
    {
        m_fadingTo = 0;
        if (!m_coroutineRunning)
        {
            StartCoroutine(FadeInOutAllElements());
        }
    }

    private void AdjustJumpsLeftIndicator()
    {
        int allowedCount = GetAllowedJumpCount();

        // The first jump is not counted as used. With a limit of 3 and a count of 2, the fraction
        // is 1/3; for a bar of width w, the sign moves to x = -w/2 + w/3 = -w/6.
        float usedFraction = (float)(m_lastPlatformJumpsCount - 1) / allowedCount;

        fillForeground.fillAmount = usedFraction;
        float width = fillForeground.cachedTransform.localScale.x;
        dangerSign.cachedTransform.localPosition = new Vector3(-width / 2f + width * usedFraction, dangerSign.cachedTransform.localPosition.y, dangerSign.cachedTransform.localPosition.z);
    }

    private static int GetAllowedJumpCount()
    {
        // The limit is computed each time from the frog's current z, so it can drop from 3 to 2
        // while the player is still on the same platform.
        float currentZ = MonoSingleton<Frog>.Instance.m_transform.position.z;
        if (currentZ > GAMEOVER_AFTER_SAME_DIST)
        {
            return GAMEOVER_AFTER_SAME_DIST_JUMPS_2;
        }
        else
        {
            return GAMEOVER_AFTER_SAME_JUMPS_3;
        }
    }

    private void SetDangerSignElementsActive(bool state)
    {
        // Checks the active state first so the object tree is only toggled when it actually
        // changes.
        if (dangerSign.gameObject.active != state)
        {
            dangerSign.gameObject.SetActiveRecursively(state);
        }

        // Picks the bar art for the current limit, so the 2-segment sprites appear once the frog
        // is past z 1000.
        int allowedCount = GetAllowedJumpCount();
        if (allowedCount == GAMEOVER_AFTER_SAME_JUMPS_3)
        {
            fillForeground.spriteName = FOREGROUND_3;
            fillBackground.spriteName = BACKGROUND_3;
        }
        else
        {
            fillForeground.spriteName = FOREGROUND_2;
            fillBackground.spriteName = BACKGROUND_2;
        }

        fillForeground.MakePixelPerfect();
        fillBackground.MakePixelPerfect();

        fillForeground.gameObject.SetActiveRecursively(state);
        fillBackground.gameObject.SetActiveRecursively(state);
    }

    private IEnumerator FadeInOutAllElements()
    {
        m_coroutineRunning = true;

        while (true)
        {
            float alpha = dangerSign.alpha;
            bool increasing = m_fadingTo > alpha;

            // Moves alpha by 3 per second, so a full fade from 0 to 1 takes about a third of a
            // second.
            alpha += (increasing ? 1 : -1) * Time.deltaTime * FADING_SPEED;

            // The step went past the target: on fade-out the elements are deactivated and the
            // effect is marked finished; on fade-in the loop just stops.
            if (!increasing && alpha < m_fadingTo) // fading out is completed
            {
                SetDangerSignElementsActive(false);
                m_effectRunning = false;
                break;
            }
            else if (increasing && alpha > m_fadingTo) // fading in is completed
            {
                break;
            }

            dangerSign.alpha = alpha;
            fillBackground.alpha = alpha;
            fillForeground.alpha = alpha;

            yield return null;
        }

        m_coroutineRunning = false;
    }
}
