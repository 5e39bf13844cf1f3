// Stand-in for Stan's Assets Android Native (AN_*, GP_*): device id and locale from this machine, no other apps installed, Google Play signed out until UM_GameServiceManager.Connect(), local notifications kept in a list with increasing ids, permission requests answered at once.
using System;
using System.Collections.Generic;
using System.Globalization;
using SA.Common.Pattern;
using UnityEngine;

namespace SA.Android.Manifest
{
	public enum AN_Permission { WRITE_EXTERNAL_STORAGE }
}

public class AN_PackageCheckResult
{
	public string packageName { get; private set; }
	public bool IsSucceeded { get; private set; }
	public AN_PackageCheckResult(string packageName, bool installed) { this.packageName = packageName; IsSucceeded = installed; }
}

public class AN_Locale
{
	public string CountryCode, DisplayCountry, LanguageCode, DisplayLanguage;
}

public class AndroidNativeUtility : Singleton<AndroidNativeUtility>
{
	public static event Action<AN_PackageCheckResult> OnPackageCheckResult = delegate { };
	public static event Action<string> OnAndroidIdLoaded = delegate { };
	public static event Action<AN_Locale> LocaleInfoLoaded = delegate { };

	public static void OpenSettingsPage(string action) { Debug.Log("AndroidNativeUtility: open settings " + action); }

	public void CheckIsPackageInstalled(string packageName) { OnPackageCheckResult(new AN_PackageCheckResult(packageName, false)); }

	public void LoadAndroidId() { OnAndroidIdLoaded(SystemInfo.deviceUniqueIdentifier.Substring(0, 16)); }

	public void LoadLocaleInfo()
	{
		var culture = CultureInfo.CurrentCulture;
		if (string.IsNullOrEmpty(culture.Name)) culture = new CultureInfo("en-US");
		RegionInfo region;
		try { region = new RegionInfo(culture.Name); } catch (ArgumentException) { region = new RegionInfo("US"); }
		LocaleInfoLoaded(new AN_Locale
		{
			CountryCode = region.TwoLetterISORegionName, DisplayCountry = region.EnglishName,
			LanguageCode = culture.TwoLetterISOLanguageName, DisplayLanguage = culture.EnglishName
		});
	}
}

public class GP_Player
{
	public string playerId, name;
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
	public string currentAccount;
	public List<string> deviceGoogleAccountList = new List<string>();
	public GP_Player player;

	internal void SignIn()
	{
		currentAccount = ServiceTestProfile.Email;
		deviceGoogleAccountList = new List<string> { currentAccount };
		player = new GP_Player { playerId = ServiceTestProfile.PlayerId, name = ServiceTestProfile.PlayerName };
	}
}

public class GP_AdvertisingIdLoadResult
{
	public bool IsSucceeded;
	public string id;
}

public static class GooglePlayUtils
{
	public static event Action<GP_AdvertisingIdLoadResult> ActionAdvertisingIdLoaded = delegate { };
}

public class GP_AppInviteBuilder
{
	public string Title, Message, DeepLink;
	public GP_AppInviteBuilder(string title) { Title = title; }
	public void SetMessage(string message) { Message = message; }
	public void SetDeepLink(string url) { DeepLink = url; }
}

public class GP_AppInvitesController : Singleton<GP_AppInvitesController>
{
	public void StartInvitationDialog(GP_AppInviteBuilder builder)
	{
		Debug.Log("GP_AppInvitesController: invitation sent: " + builder.Title + " / " + builder.Message + " / " + builder.DeepLink);
	}
}

public class ImmersiveMode : Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() { }
}

public class AndroidInAppPurchaseManager : Singleton<AndroidInAppPurchaseManager>
{
	public static AndroidInAppPurchaseManager Client => Instance;
	public void RetrieveProducDetails() { Debug.Log("AndroidInAppPurchaseManager: product details are local"); }
}

public class LocalNotificationTemplate
{
	public int id;
	public string title, message;
	public DateTime fireDate;
}

public class AndroidNotificationBuilder
{
	public int Id { get; private set; }
	public string Title { get; private set; }
	public string Message { get; private set; }
	public int Time { get; private set; }
	public AndroidNotificationBuilder(int id, string title, string message, int time) { Id = id; Title = title; Message = message; Time = time; }
}

// The device's notifications: what the app scheduled, kept for this run; LaunchNotificationId is the one whose tap opened the app (the host's tap).
public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
	readonly List<LocalNotificationTemplate> scheduled = new List<LocalNotificationTemplate>();
	int lastId;

	public static int LaunchNotificationId = -1;

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		var n = new LocalNotificationTemplate { id = ++lastId, title = title, message = message, fireDate = DateTime.Now.AddSeconds(seconds) };
		scheduled.Add(n);
		Debug.Log("AndroidNotificationManager: notification " + n.id + " in " + seconds + " s: " + title + " / " + message);
		return n.id;
	}

	// A notification under the app's own id: scheduling an id again replaces it.
	public int ScheduleLocalNotification(AndroidNotificationBuilder b)
	{
		CancelLocalNotification(b.Id);
		scheduled.Add(new LocalNotificationTemplate { id = b.Id, title = b.Title, message = b.Message, fireDate = DateTime.Now.AddSeconds(b.Time) });
		return b.Id;
	}

	public void CancelLocalNotification(int id) { scheduled.RemoveAll(n => n.id == id); }
	public void CancelAllLocalNotifications() { scheduled.Clear(); }

	public List<LocalNotificationTemplate> LoadPendingNotifications(bool includeAll = false) =>
		scheduled.FindAll(n => includeAll || n.fireDate > DateTime.Now);
}

public class AndroidNativeSettings
{
	public static readonly AndroidNativeSettings Instance = new AndroidNativeSettings();
	public string LocalNotificationSound = string.Empty;
	public bool EnableVibrationLocal = true, ShowWhenAppIsForeground = true;
	public int LocalNotificationWakeLockTimer = 8;
}

public class AN_GrantPermissionsResult
{
	public bool IsSucceeded { get; private set; }
	public AN_GrantPermissionsResult(bool granted) { IsSucceeded = granted; }
}

public class PermissionsManager : Singleton<PermissionsManager>
{
	public static event Action<AN_GrantPermissionsResult> ActionPermissionsRequestCompleted = delegate { };

	public static bool ShouldShowRequestPermission(SA.Android.Manifest.AN_Permission permission) => true;

	public void RequestPermissions(params SA.Android.Manifest.AN_Permission[] permissions)
	{
		ActionPermissionsRequestCompleted(new AN_GrantPermissionsResult(true));
	}
}
