using System;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using UnityEngine.Host;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Xunit;

/// <summary>
/// Issue 10: the backend jobs through the game's own managers against the in-process game server. The game
/// starts as AppManager starts it, as far as the backend needs: the first scene's objects a reward reaches,
/// settings, timers, game state, then the backend.
/// </summary>
public class BackendTests : GameTest
{
	static void StartGame()
	{
		Engine.CreateSceneObject<BaseManager>("BaseManager");
		Engine.CreateSceneObject<WelrinorToast>("WelrinorToast");
		WelrinorSetting.Instance.Initialize();
		WelrinorEventManager.Instance.Initialize();
		UnlockManager.Instance.Initialize();
		ItemManager.Instance.Initialize();
		DalmelixAPI.Instance.Initialize();
		Dalmelix.Instance.Initialize(Communicator.MOGAS_IDENTITY);
		DalmelixTourneyManager.Instance.Initialize();
		DalmelixLinkFriendsManager.Instance.Initialize();
		FacebookManager.Instance.Initialize();
		Engine.Step();
	}

	// Runs frames until done() holds, for at most the given game time.
	static bool Until(Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds && !done(); t += 0.25f)
			Engine.Run(0.25f);
		return done();
	}

	[Fact]
	public void DeviceIsRegisteredAndGetsTheServerConfig()
	{
		StartGame();
		var devices = DalmelixAPIUserDeviceManager.Instance;

		Assert.True(Until(() => devices.lastFetchDevice != null));
		Assert.Equal(WelrinorIdentifiers.Instance.WelrinorAdvertiserId, devices.lastFetchDevice.AdvId);
		Assert.Equal(WelrinorIdentifiers.Instance.DeviceId, devices.lastFetchDevice.DeviceId);
		Assert.Equal(0, devices.lastFetchPurchases.TierValue);
		Assert.Equal("Sample Pop", ConfigDownloader.Instance.config.toPromote.Single().name);
	}

	[Fact]
	public void ReferralIsRewardedOnce()
	{
		StartGame();
		var links = DalmelixLinkFriendsManager.Instance;
		int gems = ItemManager.Gems;
		links.SaveReferalFriendWithId("referrer-1", "Ann", "3");
		FacebookManager.Instance.Login();

		Assert.True(Until(() => links.GetLocalLinkFriends().Any(f => f.IsReferral)));
		Dalmelix.OnDataLoaded();
		Engine.Run(1);
		Assert.Equal(gems + 10, ItemManager.Gems);

		// Referred again by someone else (another invite link): the server keeps the first referral and its reward.
		var again = new LinkFriend { GameId = Dalmelix.Instance.GameId, UserId = Dalmelix.Instance.UserId, FriendId = "referrer-2", IsReferral = true };
		links.CreateFriendNow(again);
		Engine.Run(1);
		links.GetLinkFriendsNow();
		Engine.Run(1);
		var referral = links.GetLocalLinkFriends().Single(f => f.IsReferral);
		Assert.Equal("referrer-1", referral.FriendId);
		Assert.Equal(10, referral.FriendRewards.Single().Coins);
	}

	[Fact]
	public void TourneyIsJoinedAndRanked()
	{
		StartGame();
		DalmelixLogin.Instance.LoginAnonymous(); // as the menu scene does
		var tourney = DalmelixTourneyManager.Instance;
		Assert.True(Until(() => tourney.GetOngoingTourneyId() != null && tourney.GetPlayerId() != null));
		string me = tourney.GetPlayerId();

		// While the tourney is locked a finished level signs the player up and asks for the league.
		tourney.SendScore(me, new ScoreFormat().AddScore("1", 3), 1);
		Assert.True(Until(() => !string.IsNullOrEmpty(tourney.LocalTourneyData.GetOnGoingTourney().LeagueId)));

		tourney.SetIsTourneyUnlocked();
		tourney.SendScore(me, new ScoreFormat().AddScore("1", 3).AddScore("2", 2), 2);
		Assert.True(Until(() => tourney.LocalTourneyData.SavedScore != null));
		tourney.GetAllLeaderboards();
		Assert.True(Until(() => tourney.IsPlayerInLeague()));

		var league = tourney.LocalTourneyData.GetOnGoingTourney().LeagueLeaderboard;
		Assert.Equal(5, league.Single(e => e.PlayerId == me).Score);
		Assert.True(league.Count > 1);
		Assert.Equal(league.Select(e => e.Score).OrderByDescending(s => s), league.Select(e => e.Score));
		Assert.Contains(tourney.LocalTourneyData.GetOnGoingTourney().GlobalLeaderboard, e => e.PlayerId == me);
	}

	[Fact]
	public void CloudScoreIsSavedThenLoaded()
	{
		StartGame();
		LevelPlayerPrefs.SetUnlock(3);
		LevelPlayerPrefs.SetScore(1, 1200);
		LevelPlayerPrefs.SetScore(2, 2500);
		FacebookManager.Instance.Login();
		var dalmelix = Dalmelix.Instance;
		Assert.True(Until(() => dalmelix.IsAuthConnected));

		dalmelix.ScoreSaver.CheckUploadScore();
		Assert.Equal(2500, dalmelix.ScoreManager.GetMyScore(2));

		// The phone loses the level's score; the next load from the cloud brings it back.
		LevelPlayerPrefs.DeleteScore(2);
		Assert.True(Until(() => LevelPlayerPrefs.GetScore(2) == 2500));
	}
}
