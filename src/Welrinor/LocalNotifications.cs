/*
 * Schedules the game's local notifications on Android, on iOS, and on other platforms through
 * UM_NotificationController. Each Schedule* method builds a NotificationMessage, decorates it with
 * emoji on Android, and hands it to Schedule. Schedule maps the message's UniqueId to a stable
 * numeric id kept in PlayerPrefs and calls the platform API. Initialize, which RefreshPause also
 * runs, reports which notification opened the app, clears the badge and loads the id map. At most
 * once per 15 minutes it also cancels all notifications and reschedules the miss-you and sale
 * series in a delayed coroutine. Initialize must run before any Schedule call, because Schedule
 * reads the map it loads.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Google2u;
using UnityEngine;
using SA.Common.Pattern;
using Welrinor.Notification;
using Welrinor.Dalmelix.API;

namespace Welrinor
{
	public class LocalNotifications : WelrinorSingleton<LocalNotifications>
	{
		/// <summary>
		/// Plain data for one notification; the chaining setters return the same instance so calls
		/// can be strung together.
		/// </summary>
		public class NotificationMessage
		{
			public bool PlaySound;

			public string Title;

			public string Message;

			public int PendingSeconds;

			public string UniqueId;

			public string SmallIconName;

			public string BigIconName;

			public string SoundName;

			public string SmallBanner;

			public string LargeBanner;

			public Color32 TitleColor;

			public Color32 MessageColor;

			public string RewardsOnTap;
			public NotificationClickHandler.Action inGameAction;
			public NotificationAction foregroundAction;
			public NotificationAction backgroundAction;

			public NotificationMessage()
			{
			}

			/// <summary>
			/// UniqueId joins title and message, so two messages with the same text share one
			/// notification id in Schedule.
			/// </summary>
			public NotificationMessage(bool playSound, string title, string message, int pendingSeconds)
			{
				this.Title = title;
				this.Message = message;
				this.PendingSeconds = pendingSeconds;
				this.UniqueId = title + "||||" + message;
				this.PlaySound = playSound;
				this.TitleColor = Color.white; 
				this.MessageColor = Color.white;
				this.SmallIconName = "notify_icon_small";
				this.BigIconName = "gameicon";
				this.SoundName = "notif_local";
				this.inGameAction = NotificationClickHandler.Action.None;
			}


			public NotificationMessage(bool playSound, string title, string message, int pendingSeconds, string bigIconName) : this(playSound, title, message, pendingSeconds)
			{
				this.BigIconName = bigIconName;
			}

			/// <summary>
			/// UniqueId is built from the original title and message before
			/// SetDataForCustomNotification empties the title and sets the message to an empty
			/// string.
			/// </summary>
			public NotificationMessage(bool playSound, string title, string message, int pendingSeconds, string smallBanner, string largeBanner) : this(playSound, title, message, pendingSeconds)
			{
				SetDataForCustomNotification(smallBanner, largeBanner,string.Empty);
			}

			public NotificationMessage SetUniqueId(string uniqueId)
			{
				this.UniqueId = uniqueId;
				return this;
			}

			public NotificationMessage SetOnClickAction(NotificationClickHandler.Action action, string rewards)
			{
				this.inGameAction = action;
				this.RewardsOnTap = rewards;
				return this;
			}


			/// <summary>
			/// Switches to a banner-style notification: the title is emptied and the message
			/// becomes buttonText, while UniqueId is left unchanged.
			/// </summary>
			public NotificationMessage SetDataForCustomNotification(string smallBanner, string largeBanner,string buttonText = "")
			{
				Title = string.Empty;
				Message = buttonText;
				this.SmallBanner = smallBanner;
				this.LargeBanner = largeBanner;
				this.TitleColor = Color.white; 
				this.MessageColor = Color.white;

				return this;
			}
		}

		/// <summary>
		/// In test mode Schedule turns hour delays into seconds and always adds the Android emoji
		/// frame and the iOS badge.
		/// </summary>
		public bool isTest;

		public const float NOTIF_DELAY = 5f;

		private const string PP_KEY_NOTIFICATION_ID_MAP = "PP_KEY_NOTIFICATION_ID_MAP";
		/// <summary>
		/// Maps UniqueId to a numeric id; it is loaded in Initialize and written back in Save.
		/// </summary>
		private Dictionary<string, int> notificationIdMap;

		/// <summary>
		/// MinValue lets the first Initialize pass the 15-minute check.
		/// </summary>
		private DateTime lastInitTime = DateTime.MinValue;

		/// <summary>
		/// Pool that Schedule picks from to frame titles when canAddEmoji is set.
		/// </summary>
		string[] emoji = { "🔵", "🔴", "❤\uFE0F", "🎉", "😋", "💍", "💌" };

		const string heartEmoji = "💙";
		const string sparklingHeartEmoji = "💖";
		const string spinWheelEmoji = "🎡";
		const string jokerEmoji = "🃏";
		const string gorillaEmoji = "🦍";
		const string wolfEmoji = "🐺";
		const string racoonEmoji = "🦝";
		const string circusEmoji = "🎪";
		const string snowFlakeEmoji = "❄";
		const string snowManEmoji = "☃";
		const string partySmileyEmoji = "🥳";
		const string starEmoji = "⭐";
		const string trophyEmoji = "🏆";

		/// <summary>
		/// Boss notifications fire 172800 seconds, which is 48 hours, after scheduling.
		/// </summary>
		const int BOSS_NOTIFICATION_TIME = 172800;
		// Some random level of hour gap
		int[] HOUR_GAP = { 25, 48, 120, 350 };
		/// <summary>
		/// Passed to SaleManager.GetFutureSales to choose which sales get a notification.
		/// </summary>
		public int[] SALE_HOUR_GAP = { 23, 72 };

		public void Initialize()
		{
			CheckOpenNotificationId();
			// Rescheduling runs at most once per 15 minutes, however often Initialize or
			// RefreshPause is called; the launch check and badge reset run every time.
			if ((DateTime.UtcNow.Subtract(lastInitTime).TotalMinutes) > 15) {
				lastInitTime = DateTime.UtcNow;
				StartCoroutine(StartScheduling());
			}
			IOSNativeUtility.SetApplicationBagesNumber(0);
			if (notificationIdMap == null)
			{
				// Loaded once, falling back to an empty map when nothing is stored.
				// StartScheduling waits 10 seconds before scheduling, so the map is ready by then.
				notificationIdMap = WelrinorJsonConvert.DeserializePlayerPrefs(PP_KEY_NOTIFICATION_ID_MAP, new Dictionary<string, int>());
			}
		}
		protected override void RefreshPause()
		{
			base.RefreshPause();
			// Returning from pause re-runs Initialize, still subject to its 15-minute throttle.
			Initialize();
		}

		protected override void Save()
		{
			base.Save();
			// Skips saving when Initialize never loaded the map, so a stored map is not replaced.
			if (notificationIdMap != null)
			{
				PlayerPrefs.SetString(PP_KEY_NOTIFICATION_ID_MAP, WelrinorJsonConvert.Serialize(notificationIdMap));
			}
		}

		public int ScheduleTourneyStart(int timeInSec)
		{
			var notif = new NotificationMessage(true, TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_START_NOTIFICATION_TITLE), TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_START_NOTIFICATION_MESSAGE), timeInSec, "tourneyicon");
			// The Schedule* methods decorate their own text and pass canAddEmoji false, so
			// Schedule adds no second emoji frame.
			if (Application.platform == RuntimePlatform.Android) {
				notif.Title = "🏆 "+notif.Title+" 🏆";
				notif.Message = notif.Message + " 🥳";
			}
			return Schedule(notif, false);
		}

		public int ScheduleTourneyEnd(int timeInSec)
		{
			var notif = new NotificationMessage(true, TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_END_NOTIFICATION_TITLE), TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_END_NOTIFICATION_MESSAGE), timeInSec, "tourneyicon");
			// Unlike the start notice, the end notice is decorated on every platform.
			notif.Title = "🏆 " + notif.Title + " 🏆";
			notif.Message = notif.Message + " 🥳";
			return Schedule(notif, false);
		}

		public int ScheduleTourneyEndWarning(int timeInSecond)
		{
			var notif = new NotificationMessage(true, TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_END_WARNING_NOTIFICATION_TITLE), TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_END_WARNING_NOTIFICATION_MESSAGE), timeInSecond, "tourneyicon");
			if (Application.platform == RuntimePlatform.Android)
				notif.Title = "🏆 " + notif.Title + " 🏆";

			return Schedule(notif, false);
		}

		public int ScheduleFullLife(int timeToFull)
		{
			var notif = new NotificationMessage(true, TextStrings.Get(Google2u.Localization.rowIds.ID_LIFE_FULL), TextStrings.Get(Google2u.Localization.rowIds.ID_LIFE_FULL_NOTIFICATION), timeToFull, "life");
			if (Application.platform == RuntimePlatform.Android) {
				notif.Title = "💖 "+notif.Title+" 💖";
				string heart = string.Empty;
				// One heart per life, capped at 11: with CapOfLife 5 the string holds 5 hearts,
				// and with 20 it holds 11. A coin flip places them before or after the message.
				int count = Math.Min(11, ItemManager.CapOfLife);
				for(int i = 0; i < count; i ++) heart += heartEmoji;
				if (WelrinorRandom.getRandomBool())
					notif.Message = heart+ " " + notif.Message;
				else
					notif.Message = notif.Message + " " + heart;
			}
			return Schedule(notif, false);
		}

		string ValidateEmoji(string emojiValue) {
			// Falls back by OS version. racoonEmoji needs at least 28 and gorillaEmoji at least
			// 24; anything else becomes wolfEmoji from 19 up and jokerEmoji below that. Example:
			// racoonEmoji on version 26 gives wolfEmoji.
			if (emojiValue.Equals(racoonEmoji) && WelrinorSingleton<WelrinorIdentifiers>.Instance.GetOsVersion() >= 28)
				return emojiValue;
			else if (emojiValue.Equals(gorillaEmoji) && WelrinorSingleton<WelrinorIdentifiers>.Instance.GetOsVersion() >= 24)
				return emojiValue;
			else if (WelrinorSingleton<WelrinorIdentifiers>.Instance.GetOsVersion() >= 19)
				return wolfEmoji;
			else 
				return jokerEmoji;
		}

		public int ScheduleSpinWheel(int timeToFull)
		{
			var notif = new NotificationMessage(true, TextStrings.Get(Google2u.Localization.rowIds.ID_SPIN_WHEEL_READY), TextStrings.Get(Google2u.Localization.rowIds.ID_SPIN_WHEEL_NOTIFICATION), timeToFull, "spinwheel");
			if (Application.platform == RuntimePlatform.Android) 
			{
				notif.Title = "🎡 "+notif.Title+" 🎡";
				notif.Message = notif.Message + " 🃏";
			}
			return Schedule(notif, false);
		}

		public int ScheduleMinionNotification(int level) {
			Debug.LogWarning("Scheduling Boss Notification at: "+DateTime.Now.AddSeconds(BOSS_NOTIFICATION_TIME).ToWelrinorString());
			// The level is appended to the message, and the delay is BOSS_NOTIFICATION_TIME
			// whatever the level.
			var notif = new NotificationMessage (true, Communicator.GetBossNotificationTitle("MINION_BOSS"),Communicator.GetBossNotificationMsg("MINION_BOSS")+" "+level, BOSS_NOTIFICATION_TIME, "minion");
			if (Application.platform == RuntimePlatform.Android) {
				notif.Title = ValidateEmoji(racoonEmoji)+" "+notif.Title+" "+ ValidateEmoji(racoonEmoji);
				notif.Message = notif.Message+" "+snowFlakeEmoji;
			}
			return Schedule (notif, false);
		}

		public int ScheduleMiniBossNotification(int level) {
			Debug.LogWarning("Scheduling Boss Notification at: "+DateTime.Now.AddSeconds(BOSS_NOTIFICATION_TIME).ToWelrinorString());
			var notif = new NotificationMessage (true, Communicator.GetBossNotificationTitle("MINI_BOSS"),Communicator.GetBossNotificationMsg("MINI_BOSS")+" "+level, BOSS_NOTIFICATION_TIME, "miniboss");
			if (Application.platform == RuntimePlatform.Android) {
				notif.Title = wolfEmoji+" "+notif.Title+" "+wolfEmoji;
				notif.Message = notif.Message+" "+snowManEmoji;
			}
			return Schedule (notif, false);
		}

		public int ScheduleBossNotification(int level) {
			Debug.LogWarning("Scheduling Boss Notification at: "+DateTime.Now.AddSeconds(BOSS_NOTIFICATION_TIME).ToWelrinorString());
			var notif = new NotificationMessage (true, Communicator.GetBossNotificationTitle("BIG_BOSS"),Communicator.GetBossNotificationMsg("BIG_BOSS")+" "+level, BOSS_NOTIFICATION_TIME, "boss");
			if (Application.platform == RuntimePlatform.Android) {
				notif.Title = ValidateEmoji(gorillaEmoji)+" "+notif.Title+" "+ ValidateEmoji(gorillaEmoji);
				notif.Message = notif.Message+" "+snowManEmoji;
			}
			return Schedule (notif, false);
		}

		public int ScheduleNeverlandTicket(int timeToFull) {
            Debug.LogWarning("Scheduling NeverlandTicket at: " + System.DateTime.Now.AddSeconds(timeToFull).ToWelrinorString());
            var notif = new NotificationMessage (true, Communicator.GetNeverLandNotificationTitle(), Communicator.GetNeverLandNotificationMsg(), timeToFull, "neverlandticket");
			if (Application.platform == RuntimePlatform.Android) {
				notif.Title = partySmileyEmoji+" "+notif.Title+" "+partySmileyEmoji;
				notif.Message = notif.Message+" "+partySmileyEmoji;
			}
			return Schedule (notif, false);
		}

		IEnumerator StartScheduling()
		{
			// After 10 seconds, all local notifications are cancelled first, so the series below
			// are rebuilt from nothing.
			yield return new WaitForSeconds(10);
			WelrinorSingleton<Welrinor.Notification.WelrinorNotificationController>.Instance.CancelAllLocalNotifications();
			// With notifications switched off in the user settings, nothing is rescheduled after
			// the cancel.
			if (WelrinorSingleton<WelrinorSetting>.Instance.userSetting.notificationOn) {
				StartCoroutine(ScheduleMissYouNotifications(HOUR_GAP));
				// Starts the sale series 2.5 seconds after the miss-you series.
				yield return new WaitForSeconds(2.5f);
				StartCoroutine(ScheduleSaleNotifications(SaleManager.Instance.GetFutureSales(SALE_HOUR_GAP)));
			}
		}

		IEnumerator ScheduleSaleNotifications(List<DailySale.SaleInfo> saleList)
		{
			foreach (DailySale.SaleInfo sale in saleList) {
				yield return new WaitForSeconds(NOTIF_DELAY);
				// Each sale costs a NOTIF_DELAY wait even when it is invalid and skipped. The
				// delay is the seconds from now until the sale starts, truncated to int.
				if (sale.IsValid())
					Schedule(new NotificationMessage(true, sale.NotificationTitle(), sale.NotificationMessage(), (int)sale.start.Subtract(DateTime.UtcNow).TotalSeconds, "currency"));
			}
		}

		IEnumerator ScheduleMissYouNotifications(int[] pendingHours)
		{
			var missNotifyArr = Communicator.GetMissYouNotificationText();

			// With fewer texts than gaps, only as many notifications as there are texts are
			// scheduled; the error only logs this.
			if (missNotifyArr.Length < pendingHours.Length) {
				WelrinorLog.Error("Please add more messages to GetMissYouNotificationText");
			}

			for (int i = 0; i < Math.Min(pendingHours.Length,missNotifyArr.Length); i++)
			{
				yield return new WaitForSeconds(NOTIF_DELAY);
				// Converts hours to seconds, so the 25-hour gap becomes 90000 seconds. These calls
				// keep the default canAddEmoji, so Android may add a random emoji frame.
				Schedule(new NotificationMessage(true, "Frozen Pop", missNotifyArr[i], pendingHours[i] * 3600));
			}
		}

		#region PlayerPrefs Id Generator
		private const string PP_KEY_NEXT_ID = "PP_KEY_NEXT_ID";

		/// <summary>
		/// Hands out 1, 2, 3 and so on across sessions. Schedule calls it only for a UniqueId not
		/// yet in the map, so a message keeps its id when rescheduled.
		/// </summary>
		private int GetNextId()
		{
			int useId = PlayerPrefs.GetInt(PP_KEY_NEXT_ID, 1);
			PlayerPrefs.SetInt(PP_KEY_NEXT_ID, useId + 1);
			return useId;
		}

		#endregion


		int Schedule(NotificationMessage notif, bool canAddEmoji = true, int? androidNotifId = null)
		{
			if (isTest)
			{
				// Test mode reads hours as seconds with a 10-second floor: 90000 becomes 25, and
				// 7200 becomes 2 and then 10.
				notif.PendingSeconds /= 3600;
				notif.PendingSeconds = Math.Max(notif.PendingSeconds, 10);
				Debug.Log("--Testing local notifications: " + notif.PendingSeconds + " : " + notif.Title + " , " + notif.Message);
			}

			// A zero delay is only logged; scheduling carries on.
			if (notif.PendingSeconds == 0)
			{
				WelrinorLog.Error("Scheduling now notification: [" + notif.PendingSeconds + "] : " + notif.Title + " , " + notif.Message);
			}

			// Reuses the id stored for this UniqueId or draws a new one, then records it so Save
			// persists it.
			int notifId = notificationIdMap.ContainsKey(notif.UniqueId) ? notificationIdMap[notif.UniqueId] : GetNextId();
			notificationIdMap[notif.UniqueId] = notifId;

			if (Application.platform == RuntimePlatform.Android)
			{
				// Frames the title with a random emoji only when the caller allowed it, and then
				// always in test mode or otherwise when getRandomWeightageBool(75) returns true.
				if (canAddEmoji && (isTest || WelrinorRandom.getRandomWeightageBool(75))) {
					var tmp = WelrinorRandom.pickRandom(emoji);
					notif.Title = tmp + "  " + notif.Title + "  " + tmp;
				}

				// Only a message with an empty BigIconName gets an icon chosen by
				// getRandomWeightageBool(70).
				if (string.IsNullOrEmpty(notif.BigIconName))
					notif.BigIconName = WelrinorRandom.getRandomWeightageBool(70) ? "gameicon" : "puffy";

				var builder = new WelrinorAndroidNotificationBuilder
				(
					notifId, notif.Title, notif.Message, notif.PendingSeconds, notif.TitleColor, notif.MessageColor,
					notif.SmallIconName, notif.BigIconName, notif.PlaySound, notif.SoundName
				);

				if (!string.IsNullOrEmpty(notif.SmallBanner))
				{
					builder.SmallBanner = notif.SmallBanner;
				}

				if (!string.IsNullOrEmpty(notif.LargeBanner))
				{
					builder.LargeBanner = notif.LargeBanner;
				}

                builder.ClickAction = notif.inGameAction;
                builder.RewardsOnTap = notif.RewardsOnTap;
                builder.ForegroundAction = notif.foregroundAction;
                builder.BackgroundAction = notif.backgroundAction;
                return WelrinorSingleton<Welrinor.Notification.WelrinorLocalNotificationManager>.Instance.ScheduleLocalNotification(builder);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// Only the message reaches iOS, with each percent sign doubled;
				// OnIosNotificationLoaded turns %% back into % when the app is opened from it.
				notif.Message = notif.Message.Replace("%", "%%");

                ISN_LocalNotification push = new ISN_LocalNotification(notifId, DateTime.Now.AddSeconds(notif.PendingSeconds), notif.Message, true);
                // A badge is added in test mode or when getRandomWeightageBool(20) returns true;
                // its number is 1 or 2, because Random.Range excludes its integer maximum.
                if (isTest || WelrinorRandom.getRandomWeightageBool(20)) push.SetBadgesNumber(UnityEngine.Random.Range(1,3));
                push.Schedule();

                return push.Id;
            }

            // Other platforms receive only title, message and delay, and the returned id comes
            // from UM_NotificationController rather than notifId.
            return Singleton<UM_NotificationController>.Instance.ScheduleLocalNotification(notif.Title, notif.Message, notif.PendingSeconds);
        }

		#region Event Handlers
		void CheckOpenNotificationId()
		{
			// Each platform looks up the notification that opened the app and sends its text as
			// analytics events.
			if (Application.platform == RuntimePlatform.Android)
			{
				int launchNotificationId = WelrinorSingleton<Welrinor.Notification.WelrinorLocalNotificationManager>.Instance.GetAppLaunchNotificationId();
				OnAndroidNotificationIdLoaded(launchNotificationId);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				OnIosNotificationLoaded();
			}
		}

		void OnAndroidNotificationIdLoaded(int id)
		{
			WelrinorLog.Info("Opened android application from notification ID: " + id);
			// -1 means the app was not opened from a notification. Otherwise the pending list is
			// searched for the matching id, and only the first match is reported.
			if (id != -1)
			{
				var allNotifications = Singleton<AndroidNotificationManager>.Instance.LoadPendingNotifications(true);

				foreach (var item in allNotifications)
				{
					if (item.id == id)
					{
						WelrinorLog.Info("Opened android application from notification : " + item.message + " , " + item.title);
						WelrinorGoogleAnalytics.Client.SendEventHit("Notifications",item.title, item.message);
						ValbeNex.ValbeNexbaseAnalytics.SendNotificationHit(item.title,item.message);
						break;
					}
				}
			}
		}

		void OnIosNotificationLoaded()
		{
            Singleton<ISN_LocalNotificationsController>.Instance.FetchLaunchNotification();
			if (Singleton<ISN_LocalNotificationsController>.Instance.LaunchNotification != null)
			{
				var notif = Singleton<ISN_LocalNotificationsController>.Instance.LaunchNotification;
				// Reverses the %% escaping done in Schedule before logging and analytics.
				var notifMsg = notif.Message.Replace("%%", "%");

				WelrinorLog.Info("Opened ios application from notification: " + notifMsg);
				WelrinorGoogleAnalytics.Client.SendEventHit("Notifications", "Frozen Pop", notifMsg);
				ValbeNex.ValbeNexbaseAnalytics.SendNotificationHit("Frozen Pop",notifMsg);
			}
			else
			{
				WelrinorLog.Info("Opened ios application without any notification");
			}
		}
        #endregion
    }

}
