using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using ServerStandIn;
using Xunit;

namespace Services;

/// <summary>Jobs 49, 51 and 52: the update prompt from the data host's version CSV, ads, local notifications.</summary>
public class ServicesTests : Social.SocialTest
{
	const string VersionCsv = "global/appversion.csv";

	static void ServeVersions(string row) =>
		GameServer.Route(VersionCsv, _ => ServerResponse.FromText(200, "GameId,Platform,MinimumVersion,LatestVersion\n" + row, "text/csv"));

	public override void Dispose()
	{
		GameServer.Route(VersionCsv, _ => ServerResponse.FromText(200, File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", VersionCsv)), "text/csv"));
		base.Dispose();
	}

	[Fact]
	public void NewerVersionPromptsOnceIn48HoursAForcedOneEveryTime()
	{
		ServeVersions("FrozenPop,Android,1.0,1.1");
		Boot();
		Run("wait 3", "call HomeCanvas.ShowUpdateUI");
		Assert.NotNull(Object.FindObjectOfType<UpdateUIContent>());
		bool onward = false;
		UpdateUI.Instance.Show(() => onward = true);
		Assert.True(onward);

		ServeVersions("FrozenPop,Android,1.1,1.1");
		WelrinorEventManager.Instance.ResetEventTo("AppVersionReader.EVENT_LOAD_APPVERSION_CSV", 3600, UnbiasedTime.Instance.UtcNow());
		Engine.Pause(true);
		Engine.Pause(false);
		Run("wait 1");
		onward = false;
		UpdateUI.Instance.Show(() => onward = true);
		Assert.False(onward);
	}

	[Fact]
	public void AdsShowAndRewardButNotForPayers()
	{
		Boot();
		Run("wait 3");
		bool rewarded = false;
		AdvManager.Instance.ShowRewardedVideo(() => rewarded = true);
		Run("call AdvManager.ShowInterstitial", "wait 1");
		Assert.True(rewarded);
		Assert.Contains("interstitial shown", Log);

		LocalAnalytics.Instance.LocalData.TierValue = 10;
		int from = Log.Length;
		Run("call AdvManager.ShowInterstitial", "wait 1");
		Assert.DoesNotContain("interstitial shown", Log.Substring(from));
		Assert.False(AdvLocationManager.Instance.ShowAd(AdLocation.MENU_SCREEN));
	}

	// Each scheduled notification is logged by WelrinorLocalNotificationManager as "Notification ID in SECONDS s: ...".
	int Scheduled() => System.Text.RegularExpressions.Regex.Matches(Log, @"Notification \d+ in \d+ s:").Count;

	[Fact]
	public void MissYouNotificationsAreScheduledUnlessNotificationsAreOff()
	{
		Boot();
		Run("wait 30");
		Assert.True(Scheduled() >= 3);
	}

	[Fact]
	public void NoNotificationsAreScheduledWhenTheyAreOff()
	{
		Boot();
		WelrinorSetting.Instance.userSetting.notificationOn = false;
		Run("wait 30");
		Assert.Equal(0, Scheduled());
	}
}
