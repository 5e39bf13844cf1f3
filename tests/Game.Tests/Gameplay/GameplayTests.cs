using System.Linq;
using UnityEngine;
using Flow;
using Xunit;

namespace Gameplay;

/// <summary>Job 8: a level played in the game scene, and the board's rules.</summary>
public class GameplayTests : FlowTest
{
	[Fact]
	public void LastBallMissingOffersAContinueThenLosesWithNothingSaved()
	{
		var game = PlayLevel();
		LoseAllBalls(game);
		Assert.False(GameSceneController.Instance.LoseMenu.activeSelf);

		Run("wait " + (ContinueUI.CONTINUE_TIME + 5));
		Assert.True(GameSceneController.Instance.LoseMenu.activeSelf);
		Assert.False(GameSceneController.Instance.WinMenu.activeSelf);
		Assert.Equal(0, LevelPlayerPrefs.GetScore(1));
		Assert.Equal(1, LevelPlayerPrefs.GetMaxUnlockedLevel());
	}

	[Fact]
	public void AShotPoppingManyShowsTheComboAndABurstEachPoppedColourBubble()
	{
		var game = PlayLevel();
		var count = Object.FindObjectOfType<TextEffects>().comboCountText;
		for (int shot = 0; shot < 10 && !count.gameObject.activeInHierarchy; shot++)
		{
			Run("wait 1"); // the last shot's bursts are over
			Shoot(game, 0.5f);
		}
		Assert.True(count.gameObject.activeInHierarchy);
		Assert.Equal(int.Parse(count.text), BubblePfxSpawner.Instance.GetComponentsInChildren<ParticleSystem>().Count(p => p.isPlaying));
		Assert.True(int.Parse(count.text) >= 6);
	}

	[Fact]
	public void FreeingEveryBirdWinsAndTheBallsLeftFlyOffAsBonus()
	{
		StartGame(2);
		Run("click Play", "wait 3", "click SelectLevel 2", "wait 1", "click PlayGame", "wait 3");
		Assert.Equal(2, GlobalData.GetCurrentLevel());
		CloseLevelHelp();
		var game = GameplayController.Instance;

		// Played as WinWithOneShot plays, looking at the end as it comes: the balls left fly off, and each adds its points on arrival.
		for (int shot = 0; shot < 60 && !game.gameEnded; shot++)
		{
			Shoot(game, 0);
			for (int t = 0; t < 10 && !game.gameEnded; t++) Run("wait 0.1");
		}
		int score = game.currentScore;
		Assert.True(game.remainBubbleShoot > 2);
		Assert.Contains(Object.FindObjectsOfType<_TweenPosition>(), b => b.name.StartsWith("BonusBubble"));
		Run("wait 5");
		Assert.True(GameSceneController.Instance.WinMenu.activeSelf);
		Assert.Equal(0, game._bubbleBoard.Grid.Count(BubbleIds.BIRD));
		Assert.True(game._bubbleBoard.Grid.ClearableCount() > 0);
		Assert.True(LevelPlayerPrefs.GetScore(2) > score);
	}
}
