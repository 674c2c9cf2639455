/*
 * Counts per-level events and reports achievements to GameCenter as milestones are reached.
 * OnLevelStart resets the counters and the no-miss start, but the distance flags are never cleared
 * here, so each distance achievement is reported at most once per app session of this static
 * instance. Timed and cumulative achievements are fed as fractional progress from OnFlyEnd and
 * OnLevelEnd.
 */
using UnityEngine;

public class IngameAchievementState
{
    public static readonly IngameAchievementState Instance = new IngameAchievementState();

    private int m_dragonflyEngageCount = 0;
    private int m_trampolineEngageCount = 0;
    private int m_searoseEngageCount = 0;
    private int m_coinsCollected = 0;
    private int m_consequentSearoses = 0;
    
    private float m_flyStartTime = 0;
    private float m_levelStartTime = 0;
    
    private float m_frogNoMissStartZPos = 0;
    private float m_frogLastZPos = 0;

    private bool m_reportedJump100m = false;
    private bool m_reportedJump500m = false;
    private bool m_reportedJump1000m = false;
    private bool m_reportedJump10_000m = false;
    private bool m_reportedJump100_000m = false;

    private bool m_reportedJump100mNoMiss = false;
    private bool m_reportedJump200mNoMiss = false;
    private bool m_reportedJump500mNoMiss = false;

    public void OnDragonflyEngaged()
    {
        m_dragonflyEngageCount++;
        // Reports only on exact hits of 1, 2, 5 and 10 engagements within one level.
        switch (m_dragonflyEngageCount)
        {
            case 10:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageDragonfly10x);
                break;
            case 5:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageDragonfly5x);
                break;
            case 2:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageDragonfly2x);
                break;
            case 1:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageDragonfly);
                break;
        }
    }

    public void OnTrampolineEngaged()
    {
        m_trampolineEngageCount++;
        switch (m_trampolineEngageCount)
        {
            case 50:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageTrampoline50x);
                break;
            case 10:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageTrampoline10x);
                break;
            case 5:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageTrampoline5x);
                break;
            case 1:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageTrampoline);
                break;
        }
    }

    public void OnSearoseEngaged()
    {
        m_searoseEngageCount++;
        switch (m_searoseEngageCount)
        {
            case 50:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageSearose50x);
                break;
            case 10:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageSearose10x);
                break;
            case 5:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageSearose5x);
                break;
            case 1:
                GameCenter.Instance.SetAchievementCompleted(Achievement.EngageSearose);
                break;
        }
    }

    public void OnFlyStart()
    {
        m_flyStartTime = Time.time;
    }

    public void OnFlyEnd()
    {
        var flyTime = Time.time - m_flyStartTime;
        // Progress is the fraction of the target flight time: a 30 s flight adds 0.5, 0.1 and
        // 0.05.
        GameCenter.Instance.AddAchievementProgress(Achievement.Fly1Min, flyTime / 60);
        GameCenter.Instance.AddAchievementProgress(Achievement.Fly5Min, flyTime / 300);
        GameCenter.Instance.AddAchievementProgress(Achievement.Fly10Min, flyTime / 600);
    }

    public void OnCoin(int addCoins)
    {
        m_coinsCollected += addCoins;
        // Fires only on the call that crosses 100: 95 plus 10 gives 105, which is below 110, so it
        // fires; a later 5 gives 110, not below 115, so it does not.
        if (m_coinsCollected >= 100 && m_coinsCollected < 100 + addCoins)
        {
            GameCenter.Instance.SetAchievementCompleted(Achievement.Collect100CoinsInOneGame);
        }
    }

    public void OnFrogLanded(float frogZPos, bool onPlatform, bool isSearose)
    {
        // Keeps the furthest z reached; backward landings do not lower it.
        if (m_frogLastZPos < frogZPos)
        {
            m_frogLastZPos = frogZPos;
        }

        // A landing off a platform restarts the no-miss run from that z.
        if (!onPlatform)
        {
            m_frogNoMissStartZPos = frogZPos;
        }
        // Distance is the furthest z itself, not measured from the level's start position.
        var traveledDistance = m_frogLastZPos;
        if (traveledDistance > 100 && !m_reportedJump100m)
        {
            m_reportedJump100m = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump100m);
        }
        if (traveledDistance > 500 && !m_reportedJump500m)
        {
            m_reportedJump500m = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump500m);
        }
        if (traveledDistance > 1000 && !m_reportedJump1000m)
        {
            m_reportedJump1000m = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump1000m);
        }
        if (traveledDistance > 10000 && !m_reportedJump10_000m)
        {
            m_reportedJump10_000m = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump10000m);
        }
        if (traveledDistance > 100000 && !m_reportedJump100_000m)
        {
            m_reportedJump100_000m = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump100000m);
        }

        var noMissDistance = (m_frogLastZPos - m_frogNoMissStartZPos);
        if (noMissDistance > 100 && !m_reportedJump100mNoMiss)
        {
            m_reportedJump100mNoMiss = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump100mNoMiss);
        }
        if (noMissDistance > 200 && !m_reportedJump200mNoMiss)
        {
            m_reportedJump200mNoMiss = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump200mNoMiss);
        }
        if (noMissDistance > 500 && !m_reportedJump500mNoMiss)
        {
            m_reportedJump500mNoMiss = true;
            GameCenter.Instance.SetAchievementCompleted(Achievement.Jump500mNoMiss);
        }

        // Any landing that is not a searose breaks the streak; 3, 5 and 10 in a row each report
        // once per streak.
        if (!isSearose)
        {
            m_consequentSearoses = 0;
        }
        else
        {
            m_consequentSearoses++;
            switch (m_consequentSearoses)
            {
                case 3:
                    GameCenter.Instance.SetAchievementCompleted(Achievement.Jump3SearosesInRow);
                    break;
                case 5:
                    GameCenter.Instance.SetAchievementCompleted(Achievement.Jump5SearosesInRow);
                    break;
                case 10:
                    GameCenter.Instance.SetAchievementCompleted(Achievement.Jump10SearosesInRow);
                    break;
            }
        }
    }

    public void OnLevelStart(float frogZPos)
    {
        m_dragonflyEngageCount = 0;
        m_trampolineEngageCount = 0;
        m_searoseEngageCount = 0;
        m_coinsCollected = 0;
        m_consequentSearoses = 0;
        
        // Uses realtimeSinceStartup, so play time is not stretched by the speed-up that changes
        // timeScale, unlike the Time.time used for flights.
        m_levelStartTime = Time.realtimeSinceStartup;
        // The no-miss streak and the furthest-Z record start at the spawn position.
        m_frogNoMissStartZPos = frogZPos;
        m_frogLastZPos = frogZPos;
    }

    public void OnLevelEnd()
    {
        var levelTime = Time.realtimeSinceStartup - m_levelStartTime;
        // A 5 minute level adds 0.5 to the 10 minute achievement and 5/60 to the 1 hour one.
        GameCenter.Instance.AddAchievementProgress(Achievement.Play10Min, levelTime / 600.0);
        GameCenter.Instance.AddAchievementProgress(Achievement.Play1Hour, levelTime / 3600.0);
        GameCenter.Instance.AddAchievementProgress(Achievement.Play12Hours, levelTime / 43200.0);
        GameCenter.Instance.AddAchievementProgress(Achievement.Play24Hours, levelTime / 86400.0);

        // Each level end adds one play: 1/10, 1/50, 1/75 and 1/100.
        GameCenter.Instance.AddAchievementProgress(Achievement.Play10Times, 0.1);
        GameCenter.Instance.AddAchievementProgress(Achievement.Play50Times, 0.02);
        GameCenter.Instance.AddAchievementProgress(Achievement.Play75Times, 1.0/75);
        GameCenter.Instance.AddAchievementProgress(Achievement.Play100Times, 0.01);

        // Coin totals grow by this level's coins as a fraction of each target.
        GameCenter.Instance.AddAchievementProgress(Achievement.Collect100CoinsTotal, m_coinsCollected / 100.0);
        GameCenter.Instance.AddAchievementProgress(Achievement.Collect500CoinsTotal, m_coinsCollected / 500.0);
        GameCenter.Instance.AddAchievementProgress(Achievement.Collect1000CoinsTotal, m_coinsCollected / 1000.0);
    }
}
