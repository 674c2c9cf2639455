// A plain stand-in for the engine's local notifications: the device records what is scheduled and prints it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class LocalNotification
	{
		public DateTime fireDate;
		public string alertBody;
	}

	public static class NotificationServices
	{
		private static readonly List<LocalNotification> s_scheduled = new List<LocalNotification>();

		public static LocalNotification[] scheduledLocalNotifications
		{
			get { return s_scheduled.ToArray(); }
		}

		public static void ScheduleLocalNotification(LocalNotification notification)
		{
			s_scheduled.Add(notification);
			Console.WriteLine("[notification] scheduled for " + notification.fireDate.ToString("yyyy-MM-dd HH:mm") + ": " + notification.alertBody);
		}

		public static void CancelAllLocalNotifications()
		{
			s_scheduled.Clear();
		}
	}
}
