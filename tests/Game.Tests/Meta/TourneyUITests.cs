using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Host;
using Welrinor.Dalmelix.API;
using UnityEngine;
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
		// The first tap finds no boards yet: it fetches them and says so (the notice closes); the next tap opens the pop-up.
		Run("click TourneyButton", "wait 2");
		Assert.True(button.NoParticipationPopup.activeSelf);
		Assert.False(button.TourneyPopup.TourneyPopupContent.activeSelf);
		Run("click CloseNoParticipationPopup");
		Assert.False(button.NoParticipationPopup.activeSelf);

		string output = Run("click TourneyButton", "wait 1", "click GlobalButton", "wait 1", "click OnInfoClick", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		Assert.True(button.TourneyPopup.TourneyPopupContent.activeSelf);
		Assert.True(button.TourneyPopup.GlobalParent.activeSelf);
		Assert.True(button.TourneyPopup.TourneyInfoUI.activeSelf);
		Run("click OnInfoClose", "wait 1", "click CloseTourney", "wait 1");
		Assert.False(button.TourneyPopup.TourneyInfoUI.activeSelf);
		Assert.False(button.TourneyPopup.TourneyPopupContent.activeSelf);
	}

	[Fact]
	public void TheWelcomeTakesATypedNameAndTheProfileAClickedAvatar()
	{
		StartGame();
		TesterUnlockTill(42);
		var data = DalmelixTourneyManager.Instance.LocalTourneyData;
		string output = Run("click OnEnterClick", "wait 1", "type InputField Bobby", "click OnConfirmClick", "wait 1",
			"click ProfileButton", "wait 1", "click OnPlayerAvtarEditClick", "wait 1", "click AvtaarViewReference(Clone) 10", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		Assert.Equal("Bobby", data.PlayerName);
		Assert.Equal(9, data.PlayerProfileId);
		var tourney = Object.FindObjectOfType<TourneyPopup>();
		Assert.False(tourney.PlayerAvtaarPopup.AvtaarSelectionPopup.activeSelf);
		Assert.DoesNotContain("catched error in set profile", Log);
		Assert.Same(tourney.PlayerAvtaarPopup.PlayerProfileAvtaars[9].Sprite, tourney.PlayerAvtaarImage.sprite);
	}

	[Fact]
	public void WithTheTourneyOpenTheMapStillOpensAPlayDialog()
	{
		OpenMap();
		Run("call LevelSelectController.ShowPlayDialog 2", "wait 2");
		Assert.True(LevelSelectController.Instance.preLevelPopup.gameObject.activeInHierarchy);
	}

	[Fact]
	public void OfflineTheButtonShowsTheNoNetworkNotice()
	{
		var button = OpenMap();
		Run("call TourneyButton.OnNetworkDisable", "click TourneyButton", "wait 1");
		Assert.True(button.NoNetworkPopup.activeSelf);
		Assert.False(button.TourneyPopup.TourneyPopupContent.activeSelf);
		Run("click CloseNoNetworkPopup");
		Assert.False(button.NoNetworkPopup.activeSelf);
		// Back online the boards are fetched each time the network returns, once the last fetch is 90 s old.
		Run("call TourneyButton.OnNetworkEnable", "wait 2");
		DalmelixTourneyManager.Instance.LocalTourneyData.LastActiveTourneyRequestTime = System.DateTime.MinValue;
		Assert.Contains("tourney request ::", Run("call TourneyButton.OnNetworkEnable", "wait 2"));
	}
}
