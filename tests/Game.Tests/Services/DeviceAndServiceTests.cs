using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Host;
using ValbeNex;
using Welrinor;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Services;

/// <summary>Jobs 27, 15, 29, 40, 44, 52, 56, 58 and the tester console: what a device or a service does from outside, through the start's commands.</summary>
public class DeviceAndServiceTests : Social.SocialTest
{
	[Fact]
	public void ConsoleValuesTurnTheChurnGiftPaywallAndCrownRushOn()
	{
		File.WriteAllText(Path.Combine(DataDir, "remoteconfig.json"), "{\"predicted_churn\": true, \"will_churn_strategy\": 1, \"enable_paywall\": true, \"enable_icerush\": false}");
		Boot();
		Assert.True(Until(() => Log.Contains("Remote data loaded and ready")));
		Assert.True(ValbeNexConfig.PREDICTED_CHURN && ValbeNexConfig.ENABLE_PAYWALL && !ValbeNexConfig.ENABLE_ICERUSH);
		Assert.Equal(ValbeNexConfig.WillChurnStrategy.GiveGift, ValbeNexConfig.WILL_CHURN_STRATEGY);
	}

	[Fact]
	public void TheDeviceReportsItsIdsFindsTheNetAndItsTimersRunOnTrustedTime()
	{
		StartGame();
		string adv = Regex.Match(Run("wait 12"), @"Welrinor AdvId = (\S+)").Groups[1].Value;
		Assert.Contains("user property adv_id=" + adv, Log);
		Assert.Contains("InternetStatusChanged = NetVerified", Log);
		ItemManager.Instance.SpendLife(1);
		Run("scene 3", "wait 2");
		int Seconds() => (int)TimeSpan.Parse("00:" + Regex.Match(Run("show"), @"lifeTimerText: (\d+:\d+)").Groups[1].Value).TotalSeconds;
		int before = Seconds();
		Run("wait 300");
		Assert.InRange(before - Seconds(), 290, 310);
	}

	[Fact]
	public void ATapOnAScheduledNotificationIsTracked()
	{
		StartGame();
		string id = Regex.Match(Run("wait 12"), @"Notification (\d+) in 90000 s").Groups[1].Value;
		Assert.Contains("ec=Notifications", Run("tap " + id));
		Assert.Contains("Opened android application from notification ID: -1", Run("pause", "resume"));
	}

	[Fact]
	public void TheSameLoginOnASecondInstallGetsTheFirstOnesCloudIdentity()
	{
		StartGame();
		string CloudId(string log) => Regex.Matches(log, "Cogo User Id: (.+)").Last().Groups[1].Value;
		string first = CloudId(Run("click FbLoginButton", "wait 5"));
		Engine.Pause(true);
		Engine.Reset();
		string b = Directory.CreateDirectory(Path.Combine(DataDir, "b")).FullName;
		File.Copy(Path.Combine(DataDir, "server.json"), Path.Combine(b, "server.json"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", b);
		StartGame();
		Assert.NotEqual(first, CloudId(Log));
		Assert.Equal(first, CloudId(Run("click FbLoginButton", "wait 5")));
	}

	[Fact]
	public void TheRateRewardPaysOnlyWhenTheAppWasAwayLongerThanTenSeconds()
	{
		StartGame();
		Run("call RateDialog.Prompt", "wait 1", "click RateNow", "pause", "wait 5", "resume", "wait 3");
		Assert.DoesNotContain("RateGift", Log);
		Run("click RateNow", "pause", "wait 11", "resume", "wait 3");
		Assert.Contains("RateGift", Log);
	}

	[Fact]
	public void TheTesterConsoleOpensOnADeviceTheOperatorLists()
	{
		string adv = null;
		Application.RequestAdvertisingIdentifierAsync((id, tracking, error) => adv = id);
		File.WriteAllText(Path.Combine(DataDir, "server.json"), "{\"Testers\": [\"" + adv + "\"]}");
		StartGame();
		Run("wait 9", "call TextStrings.Initialize DE", "call TextStrings.Initialize AR", "call TextStrings.Initialize FR");
		Assert.True(WelrinorTesterTool.Instance.IsTester);
	}
}
