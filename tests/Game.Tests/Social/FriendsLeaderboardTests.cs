using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix;
using Xunit;

namespace Social;

/// <summary>Job 39: a Facebook friend's progress saved on the server shows on the friends leaderboard and the map.</summary>
public class FriendsLeaderboardTests : SocialTest
{
	[Fact]
	public void AFriendsSavedLevelShowsOnTheLeaderboardAndTheMap()
	{
		Boot();
		Run("wait 3");
		// The friend's own device saved its Facebook social map and levels 1..7 through the same Lambda.
		const string friend = "friend-device-ann";
		var save = new SaveScoreRequest
		{
			UserId = friend,
			SocialMaps = new List<MogasSocialMap> { new MogasSocialMap { SocialId = "Facebook.fb-local-player-2", UserId = friend, Name = "Local Friend Ann" } },
			Scores = Enumerable.Range(1, 7).Select(l => new MogasScore { LevelId = l, ScoreValue = 1000 * l }).ToList(),
		};
		ServerStandIn.GameServer.InvokeLambda("SaveScore", save.ToJson());

		// The player signs in with Facebook (the local profile lists the friend) and opens the friends leaderboard.
		Run("click FbSettingButton", "wait 20", "call PopupCanvas.ShowFBPopup Menu true", "wait 2");
		var lb = MogasLBCanvas.Instance;
		Assert.True(lb.gameObject.activeInHierarchy);
		// The high-level board ranks by highest level: the friend tops it with level 7.
		Assert.Equal(("Local Friend Ann", 7L), (lb.LevelScoreList[0].Name, lb.LevelScoreList[0].Score));
		Assert.Equal("7", lb.spawnedFriends[0].scoreText.Get());
		Assert.Equal("7", lb.spawnedFriends[0].star.GetComponentInChildren<WelrinorText>().Get());

		// On the map the friend stands at level 7.
		Run("scene 3", "wait 5");
		Assert.Equal("Local Friend Ann", Assert.Single(MogasFriendsMap.Instance.GetMapFriends(7)).Name);
		var marker = Assert.Single(UnityEngine.Object.FindObjectsOfType<SelectLevel>().Single(l => l.ID == 7).GetComponentsInChildren<MogasLBFriendUI>());
		Assert.Equal("7", marker.star.GetComponentInChildren<WelrinorText>().Get());
	}

	[Fact]
	public void AFriendsPhotoCachedOverFiveDaysAgoShowsAndIsDownloadedAnew()
	{
		Boot();
		var images = WelrinorSingleton<DownloadImage>.Instance;
		Run("wait 1");
		const string url = "https://photos.example/ann/picture";
		ServerStandIn.GameServer.Route("/ann/picture", req => new ServerStandIn.ServerResponse(200, new Texture2D(40, 40).EncodeToPNG(), "image/png"));
		string cached = Path.Combine(Application.persistentDataPath, DownloadImage.FOLDER_NAME, WWW.EscapeURL("photos.example/ann/picture"));
		File.WriteAllBytes(cached, new Texture2D(64, 64).EncodeToPNG());
		File.SetLastWriteTimeUtc(cached, System.DateTime.UtcNow.AddDays(-6));

		var shown = new List<int>();
		images.Download(url, photo => shown.Add(photo.width), true);
		Run("wait 2");
		Assert.Equal(64, shown[0]);
		Assert.Equal(40, shown[^1]);
	}
}
