/*
 * Gives a free sombrero when the player has none left and more than a day has passed since the
 * last finished level, and gives three hats on the first launch. The time of the last finished
 * level is held in memory and saved to player prefs. It is loaded lazily on first need, with
 * DateTime.Now passed as the fallback. The free sombrero check runs on Start and whenever the app
 * resumes from pause.
 */
using System;
using UnityEngine;

public class BonusSombreroController : MonoSingleton<BonusSombreroController>
{
    private const int BONUS_SOMBRERO_DELAY_MINUTES = 24 * 60;
    private const int BONUS_SOMBRERO_NOTIFICATION_DELAY_DAYS1 = 7;
    private const int BONUS_SOMBRERO_NOTIFICATION_DELAY_DAYS2 = 20;
    private const int GIVE_HATS_ON_FIRST_LAUNCH = 3;

    [SerializeField]
    private BonusSombreroDialog dialog;
    
    private bool m_lastGameoverTimestampInitied = false;
    private DateTime m_lastGameoverTimestamp;
    
    private bool wasLaunchedBefore
    {
        get
        {
            return PlayerPrefs.GetInt(PlayerPrefKeys.FIRST_LAUNCH, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(PlayerPrefKeys.FIRST_LAUNCH, value? 1: 0);
            PlayerPrefs.Save();
        }
    }

    private void Start()
    {
        CheckGiveFreeSombrero();
        if (!wasLaunchedBefore)
        {
            StoreInterface.instance.GiveFreeHats(GIVE_HATS_ON_FIRST_LAUNCH);
            wasLaunchedBefore = true;
        }
    }

    private void InitLastGameoverTimestamp()
    {
        if (!m_lastGameoverTimestampInitied)
        {   
            m_lastGameoverTimestamp = PlayerPrefKeys.GetTimestamp(PlayerPrefKeys.BONUS_SOMBRERO_LAST_TIMESTAMP, DateTime.Now);
            m_lastGameoverTimestampInitied = true;
        }
    }
    
    public void OnLevelFinished()
    {
        UpdateTimestamp();
        MonoSingleton<SystemNotificationController>.Instance.OnLevelFinished();
    }

    private void UpdateTimestamp()
    {
        m_lastGameoverTimestamp = DateTime.Now;        
        m_lastGameoverTimestampInitied = true;
        PlayerPrefKeys.SetTimestamp(PlayerPrefKeys.BONUS_SOMBRERO_LAST_TIMESTAMP, m_lastGameoverTimestamp);
    }		

    /// <summary>
    /// The result is true in every case. The two times are 7 and 20 days after the last finished
    /// level, so a level finished at noon on day 0 gives noon on day 7 and noon on day 20.
    /// </summary>
    public bool NeedScheduleBonusSombreroNotification(out DateTime notificationTime1, out DateTime notificationTime2)
    {
        InitLastGameoverTimestamp();
        notificationTime1 = m_lastGameoverTimestamp.AddDays(BONUS_SOMBRERO_NOTIFICATION_DELAY_DAYS1);
        notificationTime2 = m_lastGameoverTimestamp.AddDays(BONUS_SOMBRERO_NOTIFICATION_DELAY_DAYS2);
       
        return true;
    }
	
	private void CheckGiveFreeSombrero()
	{
        InitLastGameoverTimestamp();
        // The day is measured from the last finished level, or from the last free sombrero given,
        // whichever was set later.
        if ((DateTime.Now - m_lastGameoverTimestamp).TotalMinutes > BONUS_SOMBRERO_DELAY_MINUTES)
        {
            if (StoreInterface.instance.GetHatCount() == 0)
            {
                MonoSingleton<AnalyticsInterface>.Instance.OnFreeSombreroAwarded();
                // The timestamp is reset when the sombrero is given, so the next free one needs
                // another full day from now.
                UpdateTimestamp();
                StoreInterface.instance.GiveFreeHats(1);
                dialog.Show();
            }
        }       		
	}
    	
	protected void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            CheckGiveFreeSombrero();
        }
    }
}
