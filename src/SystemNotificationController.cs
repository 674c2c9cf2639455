using System;

using UnityEngine;

public class SystemNotificationController : MonoSingleton<SystemNotificationController>
{
    /// <summary>
    /// Called on start, on pause and after each level; scheduling nothing leaves these calls with
    /// no effect.
    /// </summary>
    void RescheduleNotifications()
    {
    }

    void ScheduleNotification(DateTime fireTimestamp, string text)
    {
    }

    protected void Start()
    {
        RescheduleNotifications();
    }
    
    protected void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            RescheduleNotifications();
        }
    }

    public void OnLevelFinished()
    {
        RescheduleNotifications();
    }
}
