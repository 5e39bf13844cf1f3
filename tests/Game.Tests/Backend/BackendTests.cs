using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.Host;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Xunit;

/// <summary>
/// The backend jobs through the game's own managers against the in-process game server, from the start.
/// </summary>
public class BackendTests : Social.SocialTest
{
	[Fact]
	public void DeviceIsRegisteredAndGetsTheServerConfig()
	{
		Boot();
		var devices = DalmelixAPIUserDeviceManager.Instance;

		Assert.True(Until(() => devices.lastFetchDevice != null));
		Assert.Equal(WelrinorIdentifiers.Instance.WelrinorAdvertiserId, devices.lastFetchDevice.AdvId);
		Assert.Equal(WelrinorIdentifiers.Instance.DeviceId, devices.lastFetchDevice.DeviceId);
		Assert.Equal(0, devices.lastFetchPurchases.TierValue);
		Assert.Equal("Sample Pop", ConfigDownloader.Instance.config.toPromote.Single().name);
	}

	[Fact]
	public void TourneyIsJoinedAndRankedAndAClimbIsShown()
	{
		// On the server, another player of the week's tourney (Monday to Monday, UTC) has 6 stars in the first league.
		var monday = DateTime.UtcNow.Date.AddDays(-(((int)DateTime.UtcNow.DayOfWeek + 6) % 7));
		string id = "FrozenPop-" + monday.ToString("yyyyMMdd");
		var rival = new JObject { ["PlayerId"] = "rival", ["LeagueId"] = "1", ["Score"] = 6 };
		File.WriteAllText(Path.Combine(DataDir, "server.json"), new JObject { ["Tourneys"] = new JObject { [id] =
			new JObject { ["Id"] = id, ["Start"] = monday, ["End"] = monday.AddDays(7), ["Leagues"] = 1, ["Entries"] = new JArray(rival) } } }.ToString());
		Boot();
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
		Assert.Equal(new[] { "rival", me }, league.Select(e => e.PlayerId));
		Assert.Equal(5, league[1].Score);
		Assert.Contains(tourney.LocalTourneyData.GetOnGoingTourney().GlobalLeaderboard, e => e.PlayerId == me);

		// A third level's 3 stars take the player past the rival: the boards, fetched again after 90 s, show the climb.
		tourney.SendScore(me, new ScoreFormat().AddScore("3", 3), 3);
		Run("wait 91");
		tourney.GetAllLeaderboards();
		Assert.True(Until(() => tourney.GetPlayerRankStatus(me, TourneyType.LEAGUE) == RankStatus.UP));
		Assert.Equal(RankStatus.DOWN, tourney.GetPlayerRankStatus("rival", TourneyType.LEAGUE));
	}

	[Fact]
	public void CloudScoreIsSavedThenLoaded()
	{
		Boot();
		LevelPlayerPrefs.SetUnlock(3);
		LevelPlayerPrefs.SetScore(1, 1200);
		LevelPlayerPrefs.SetScore(2, 2500);
		Run("wait 3", "click FbSettingButton");
		var dalmelix = Dalmelix.Instance;
		Assert.True(Until(() => dalmelix.IsAuthConnected));

		dalmelix.ScoreSaver.CheckUploadScore();
		Assert.Equal(2500, dalmelix.ScoreManager.GetMyScore(2));

		// The phone loses the level's score; the next load from the cloud brings it back.
		LevelPlayerPrefs.DeleteScore(2);
		Assert.True(Until(() => LevelPlayerPrefs.GetScore(2) == 2500));
	}
}
