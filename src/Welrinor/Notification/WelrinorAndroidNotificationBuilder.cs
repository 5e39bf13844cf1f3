/*
 * Holds the data for one Android local notification. The constructor copies the arguments and
 * reads sound, vibration, foreground display and wake-lock time from AndroidNativeSettings.
 * Because they are read once at construction, later changes to those settings do not affect
 * builders already made.
 */
using System;
using UnityEngine;

namespace Welrinor.Notification
{
	public class WelrinorAndroidNotificationBuilder
	{
		int _time = 1;

		public WelrinorAndroidNotificationBuilder (int id, string title, string message, int time, Color32 titleColor, Color32 messageColor, string smallIcon = "", string largeIcon = "", bool soundPlay = true, string bannerBtn = "")
		{
			_time = time;
			
			this.Id = id;
			this.Title = title;
			this.Message = message;
			this.SoundPlay = soundPlay;
			this.TitleColor = titleColor;
			this.MessageColor = messageColor;
			this.LargeIcon = largeIcon;
			this.SmallIcon = smallIcon;
			this.BannerBtn = bannerBtn;

			// A null sound setting is stored as an empty string.
			Sound = AndroidNativeSettings.Instance.LocalNotificationSound ?? string.Empty;
			Vibration = AndroidNativeSettings.Instance.EnableVibrationLocal;
			ShowIfAppForeground = AndroidNativeSettings.Instance.ShowWhenAppIsForeground;
			WakeLockTime = AndroidNativeSettings.Instance.LocalNotificationWakeLockTimer;
		}

		/// <summary>
		/// Returns the time passed to the constructor, widened to long.
		/// </summary>
		public long TimeInSeconds {
			get {
				return _time;
			}
		}
		
		public int Id { get; set; }
		/// <summary>
		/// Repeat, banner, reward, light, colour and action properties are not set by the
		/// constructor and keep default values until assigned.
		/// </summary>
		public int RepeatDelay { get; set; }

		public int WakeLockTime { get; set; }
		
		public string Title { get; set; }
		public string Message { get; set; }

		public string SmallIcon { get; set; }
		public string LargeIcon { get; set; }
		
		public string SmallBanner { get; set; }
		public string LargeBanner { get; set; }
		public string BannerBtn { get; set; }

		public string Sound { get; set; }
		
		public string RewardsOnTap { get; set; }
		
		public bool Lights { get; set; }
		public bool SoundPlay { get; set; }
		public bool Vibration { get; set; }

		public bool Repeating { get; set; }

		public bool ShowIfAppForeground { get; set; }
		
		public Color32 Color { get; set; }

		public Color32 TitleColor { get; set; }
		public Color32 MessageColor { get; set; }
		
		public NotificationClickHandler.Action ClickAction { get; set; }
		
		public NotificationAction ForegroundAction { get; set; }
		public NotificationAction BackgroundAction { get; set; }
	}
}
