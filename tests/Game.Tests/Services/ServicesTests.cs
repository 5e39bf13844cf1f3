using System.IO;
using UnityEngine;
using Welrinor;
using ServerStandIn;
using Xunit;

namespace Services;

/// <summary>Jobs 49, 51, 52 and 57: the update prompt from the data host's version CSV, ads, local notifications, level data.</summary>
public class ServicesTests : Social.SocialTest
{
	internal const string VersionCsv = "global/appversion.csv", LevelsCsv = "frozenpop/gameconfig/GameLevelsConfig.csv";

	static void Serve(string file, string text) => GameServer.Route(file, _ => ServerResponse.FromText(200, text, "text/csv"));

	static void ServeVersions(string row) => Serve(VersionCsv, "GameId,Platform,MinimumVersion,LatestVersion\n" + row);

	// The data host serves the file again as it is in Resources/.
	internal static void ServeAsShipped(string file) => Serve(file, File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", file)));

	public override void Dispose()
	{
		foreach (var file in new[] { VersionCsv, LevelsCsv })
			ServeAsShipped(file);
		base.Dispose();
	}

	[Fact]
	public void NewerVersionPromptsOnceIn48HoursAForcedOneEveryTime()
	{
		ServeVersions("FrozenPop,Android,1.0,1.1");
		Boot();
		Run("wait 3", "call HomeCanvas.ShowUpdateUI");
		Assert.Contains("OpenURL: market://", Run("click ShowStorePage", "click btnClose", "wait 1"));
		Assert.Null(Object.FindObjectOfType<UpdateUIContent>());
		bool onward = false;
		UpdateUI.Instance.Show(() => onward = true);
		Assert.True(onward);

		ServeVersions("FrozenPop,Android,1.1,1.1");
		Run("pause", "resume", "wait 1"); // the versions are read again only after 12 h
		onward = false;
		UpdateUI.Instance.Show(() => onward = true);
		Assert.True(onward);
		Run("pause", "wait 43200", "resume", "wait 1");
		onward = false;
		UpdateUI.Instance.Show(() => onward = true);
		Assert.False(onward);
	}

	[Fact]
	public void AdsShowAndReward()
	{
		Boot();
		Run("wait 16"); // the first video is cached 15 s after the start
		bool rewarded = false;
		AdvManager.Instance.ShowRewardedVideo(() => rewarded = true);
		Run("call AdvManager.ShowInterstitial", "wait 1");
		Assert.True(rewarded);
		Assert.Contains("interstitial shown", Log);
	}

	// Each scheduled notification is logged by WelrinorLocalNotificationManager as "Notification ID in SECONDS s: ...".
	int Scheduled() => System.Text.RegularExpressions.Regex.Matches(Log, @"Notification \d+ in \d+ s:").Count;

	[Fact]
	public void MissYouNotificationsAreScheduledAt25_48_120And350Hours()
	{
		Boot();
		var said = Run("wait 30");
		foreach (var s in new[] { 90000, 172800, 432000, 1260000 })
			Assert.Matches(@"Notification \d+ in " + s + " s:", said);
	}

	[Fact]
	public void NoNotificationsAreScheduledWhenTheyAreOff()
	{
		Boot();
		Run("wait 3", "click settingButton", "wait 1", "click NotificationToggle", "wait 30");
		Assert.Equal(0, Scheduled());
	}

	internal static void ServeLevels(int version, int level1Star1) =>
		Serve(LevelsCsv, "version," + version + "\nLevel,Star1,Star2,Star3,AvgWinBalls,DiffCategory,DiffScore,Birds,Balls,Range\n1," + level1Star1 + ",1580,2925,14,VeryEasy,10,0,24,0");

	[Fact]
	public void LevelDataComesFromTheNewerOfLocalAndCloudCsv()
	{
		ServeLevels(2, 999);
		Boot();
		Run("wait 3");
		GlobalData.LoadLevelData(); // as each level start does
		Assert.Equal(999, LevelPlayerPrefs.GetScoreForStar(1, 1));

		ServeLevels(0, 111);
		LevelsConfigDownloader.Instance.DownloadNow();
		Run("wait 1");
		GlobalData.LoadLevelData();
		Assert.Equal(590, LevelPlayerPrefs.GetScoreForStar(1, 1));
	}
}
