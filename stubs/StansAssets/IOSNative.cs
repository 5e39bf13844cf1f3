// Stand-in for Stan's Assets iOS Native (ISN_*, GameCenterManager): no other apps installed, not a TestFlight build, Game Center signed out until UM_GameServiceManager.Connect() on iOS, local notifications kept in a list.
using System;
using System.Collections.Generic;
using SA.Common.Pattern;
using UnityEngine;

namespace SA.IOSNative.System
{
	public static class SharedApplication
	{
		public static bool CheckUrl(string url) => false;
	}
}

public static class IOSNativeUtility
{
	public static bool IsRunningTestFlightBeta => false;
	public static void SetApplicationBagesNumber(int count) { }
}

public class ISN_LocalNotification
{
	public int Id { get; private set; }
	public DateTime Date { get; private set; }
	public string Message { get; private set; }
	public bool UseSound { get; private set; }
	public int Badges { get; private set; }

	public ISN_LocalNotification(int id, DateTime date, string message, bool useSound = true) { Id = id; Date = date; Message = message; UseSound = useSound; }

	public void SetBadgesNumber(int count) { Badges = count; }

	public void Schedule() { ISN_LocalNotificationsController.Instance.Add(this); }
}

public class ISN_LocalNotificationsController : Singleton<ISN_LocalNotificationsController>
{
	readonly List<ISN_LocalNotification> scheduled = new List<ISN_LocalNotification>();

	public ISN_LocalNotification LaunchNotification { get; private set; }

	public void FetchLaunchNotification() { }

	internal void Add(ISN_LocalNotification n)
	{
		scheduled.RemoveAll(x => x.Id == n.Id);
		scheduled.Add(n);
		Debug.Log("ISN_LocalNotificationsController: notification " + n.Id + " at " + n.Date + ": " + n.Message);
	}
}

public class GK_Player
{
	public string Id, DisplayName, Alias;
}

public static class GameCenterManager
{
	public static GK_Player Player { get; private set; }

	internal static void SignIn()
	{
		Player = new GK_Player { Id = ServiceTestProfile.PlayerId, DisplayName = ServiceTestProfile.PlayerName, Alias = ServiceTestProfile.PlayerName };
	}
}

public class ISN_DeviceGUID
{
	public string Base64String { get; private set; }
	public ISN_DeviceGUID(string base64) { Base64String = base64; }
}

public class ISN_Device
{
	static ISN_Device current;
	public static ISN_Device CurrentDevice => current ?? (current = new ISN_Device());

	public ISN_DeviceGUID GUID { get; private set; } =
		new ISN_DeviceGUID(Convert.ToBase64String(global::System.Text.Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier)));
}
