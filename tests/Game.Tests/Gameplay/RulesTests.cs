using System.Linq;
using UnityEngine;
using Welrinor.Dalmelix.API;
using Flow;
using Xunit;

namespace Gameplay;

/// <summary>Jobs 8, 31, 59: what a level's win reports, its tutorial card, and the frost behind a dialog.</summary>
public class RulesTests : FlowTest
{
	[Fact]
	public void ANewPlayersFirstWinPutsThemInALeague()
	{
		PlayLevel();
		Run("call DalmelixTourneyManager.GetLeagueLeaderboard", "wait 2");
		Assert.False(DalmelixTourneyManager.Instance.IsPlayerInLeague());
		WinWithOneShot();
		Run("call DalmelixTourneyManager.GetLeagueLeaderboard", "wait 2");
		Assert.True(DalmelixTourneyManager.Instance.IsPlayerInLeague());
	}

	[Fact]
	public void TheTutorialCardsButtonEnablesAfterItsDelayAndClosesTheCard()
	{
		StartGame();
		Run("click Play", "wait 6", "click button", "wait 1");
		Assert.True(GameplayController.Instance.IsGameTouchable());
		Assert.Null(GameObject.Find("Tutorial-Aim(Clone)"));
	}

	[Fact]
	public void TheFrostStandsBehindAnOpenDialogAndLeavesWithIt()
	{
		StartGame();
		Run("key Escape", "wait 1");
		var dialog = Object.FindObjectOfType<Welrinor.WelrinorDialogUI>().transform;
		var frost = FrostOverlay.Instance.transform;
		Assert.True(frost.gameObject.activeInHierarchy);
		Assert.Equal(dialog.parent, frost.parent);
		Assert.Equal(dialog.GetSiblingIndex() - 1, frost.GetSiblingIndex());

		Run("click No", "wait 1");
		Assert.False(frost.gameObject.activeInHierarchy);
	}

	[Fact]
	public void ABombCountsAsLoadedWhileThrownAndBurstsWithTheSpawnersBombParticles()
	{
		StartGame(100);
		Run("scene 4", "wait 3");
		CloseLevelHelp();
		BoostManager.Instance.AddBoost(BoostType.Bomb, 1);
		Run("call BoostDialogUI.BoostButtonPressed Bomb");
		// While it is thrown into the cannon the bomb already counts as loaded.
		Assert.True(GameplayController.Instance.HasLoadedBoostBall(BubbleIds.GetBoostBubbleId(BoostType.Bomb)));
		Run("wait 3", "call GameplayController.ShootAt 0 4", "wait 2");

		var pfx = BubblePfxSpawner.Instance.transform;
		Assert.Contains(pfx.Cast<Transform>(), t => t.name == "bombBurstParticle(Clone)" && t.gameObject.activeSelf);
	}
}
