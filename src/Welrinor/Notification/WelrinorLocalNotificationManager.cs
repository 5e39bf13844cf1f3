/*
 * Keeps the local notifications the game schedules on Android, by id: scheduling an id again
 * replaces it, and Cancel removes it. Each is handed to the device's notifications under its id,
 * and the id of the notification whose tap opened the app is read back from there.
 */
using System.Collections.Generic;
using SA.Common.Pattern;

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
			Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(new AndroidNotificationBuilder(builder.Id, builder.Title, builder.Message, (int)builder.TimeInSeconds));
			WelrinorLog.Info("Notification " + builder.Id + " in " + builder.TimeInSeconds + " s: " + builder.Title + " , " + builder.Message);
			return builder.Id;
		}

		/// <summary>
		/// Id of the notification that launched the app, or -1.
		/// </summary>
		public int GetAppLaunchNotificationId()
		{
			return AndroidNotificationManager.LaunchNotificationId;
		}

		/// <summary>
		/// Removes the notification with this id, if scheduled.
		/// </summary>
		public void Cancel(int id)
		{
			scheduled.Remove(id);
			Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(id);
		}

		public void CancelAll()
		{
			scheduled.Clear();
			Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
		}
	}
}
