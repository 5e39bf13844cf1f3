/*
 * Keeps the local notifications the game schedules on Android, by id: scheduling an id again
 * replaces it, and Cancel removes it. This build has no system tray, so nothing is posted and the
 * app is never launched from a notification.
 */
using System.Collections.Generic;

namespace Welrinor.Notification
{
	/// <summary>
	/// Welrinor local notification manager.
	/// </summary>
	public class WelrinorLocalNotificationManager : WelrinorSingleton<WelrinorLocalNotificationManager>
	{
		private readonly Dictionary<int, WelrinorAndroidNotificationBuilder> scheduled = new Dictionary<int, WelrinorAndroidNotificationBuilder>();

		/// <summary>
		/// The scheduled notifications by id.
		/// </summary>
		public IReadOnlyDictionary<int, WelrinorAndroidNotificationBuilder> Scheduled
		{
			get
			{
				return scheduled;
			}
		}

		/// <summary>
		/// Schedules the notification under its id.
		/// </summary>
		/// <returns>The notification id.</returns>
		public int ScheduleLocalNotification(WelrinorAndroidNotificationBuilder builder)
		{
			scheduled[builder.Id] = builder;
			WelrinorLog.Info("Notification " + builder.Id + " in " + builder.TimeInSeconds + " s: " + builder.Title + " , " + builder.Message);
			return builder.Id;
		}

		/// <summary>
		/// Id of the notification that launched the app, or -1.
		/// </summary>
		public int GetAppLaunchNotificationId()
		{
			return -1;
		}

		/// <summary>
		/// Removes the notification with this id, if scheduled.
		/// </summary>
		public void Cancel(int id)
		{
			scheduled.Remove(id);
		}

		public void CancelAll()
		{
			scheduled.Clear();
		}
	}
}
