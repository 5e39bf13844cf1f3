using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Host;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Meta;

/// <summary>Job 31: the map's tourney button opens the tourney pop-up and its tabs (the server side is the backend's).</summary>
public class TourneyUITests : MetaTest
{
	TourneyButton OpenMap()
	{
		ObscuredPrefs.SetBool(DalmelixTourneyManager.TOURNEY_UNLOCK_KEY, true);
		StartGame(50);
		Run("wait 2", "scene 3", "wait 3");
		return UnityEngine.Object.FindObjectOfType<TourneyButton>();
	}

	[Fact]
	public void AfterPostingStarsTheButtonOpensThePopupAndItsTabsSwitch()
	{
		var button = OpenMap();
		// Won levels post their stars (the first signs the player up in a league), as a level's win does.
		var tourney = DalmelixTourneyManager.Instance;
		for (int level = 48; level <= 49; level++)
		{
			tourney.SendScore(tourney.GetPlayerId(), new ScoreFormat().AddScore(level.ToString(), 3), level);
			Run("wait 2");
		}
		// The first tap finds no boards yet: it fetches them and says so; the next tap opens the pop-up.
		Run("call TourneyButton.Open", "wait 2");
		Assert.True(button.NoParticipationPopup.activeSelf);
		Assert.False(button.TourneyPopup.TourneyPopupContent.activeSelf);

		string output = Run("call TourneyButton.Open", "wait 1", "call TourneyPopup.OnGlobalButtonClick", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		Assert.True(button.TourneyPopup.TourneyPopupContent.activeSelf);
		Assert.True(button.TourneyPopup.GlobalParent.activeSelf);
	}

	[Fact]
	public void WithTheTourneyOpenTheMapStillOpensAPlayDialogAndTheProfileHasItsAvatar()
	{
		var button = OpenMap();
		Run("call LevelSelectController.ShowPlayDialog 2", "wait 2");
		Assert.True(LevelSelectController.Instance.preLevelPopup.gameObject.activeInHierarchy);
		Run("call TourneyPopup.OnPlayerProfileClick", "wait 1");
		Assert.DoesNotContain("catched error in set profile", Log);
		Assert.NotNull(button.TourneyPopup.PlayerAvtaarImage.sprite);
	}

	[Fact]
	public void OfflineTheButtonShowsTheNoNetworkNotice()
	{
		var button = OpenMap();
		Run("call TourneyButton.OnNetworkDisable", "call TourneyButton.Open", "wait 1");
		Assert.True(button.NoNetworkPopup.activeSelf);
		Assert.False(button.TourneyPopup.TourneyPopupContent.activeSelf);
	}
}
