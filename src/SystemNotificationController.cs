/*
 * Keeps the local notification queue holding only the bonus sombrero reminders, rebuilding it on
 * start, when the app pauses and when a level ends.
 */
using System;

using UnityEngine;

public class SystemNotificationController : MonoSingleton<SystemNotificationController>
{
    /// <summary>
    /// Called on start, on pause and after each level; replaces the scheduled reminders with the
    /// bonus sombrero ones.
    /// </summary>
    void RescheduleNotifications()
    {
        // Cancelling first keeps repeated calls from stacking copies. If no bonus is due, nothing
        // remains scheduled.
        NotificationServices.CancelAllLocalNotifications();
        DateTime notificationTime1, notificationTime2;
        // Both times come from BonusSombreroController and share the same localized text.
        if (MonoSingleton<BonusSombreroController>.Instance.NeedScheduleBonusSombreroNotification(out notificationTime1, out notificationTime2))
        {
            ScheduleNotification(notificationTime1, Language.Get("NOTIFICATION_BONUS_SOMBRERO"));
            ScheduleNotification(notificationTime2, Language.Get("NOTIFICATION_BONUS_SOMBRERO"));
        }
    }

    void ScheduleNotification(DateTime fireTimestamp, string text)
    {
        LocalNotification notification = new LocalNotification();
        notification.fireDate = fireTimestamp;
        notification.alertBody = text;
        NotificationServices.ScheduleLocalNotification(notification);
    }

    protected void Start()
    {
        RescheduleNotifications();
    }
    
    protected void OnApplicationPause(bool pauseStatus)
    {
        // Only the move into pause reschedules; resuming does nothing.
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
