using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Flow;
using Xunit;

namespace Gameplay;

/// <summary>Jobs 9–11 in the game scene: aiming mode, pause/restart/next level, in-game boosts.</summary>
public class GameSceneTests : FlowTest
{
	// A touch command at a world point, in screen pixels.
	static string Touch(string command, Vector3 world)
	{
		var s = Camera.main.WorldToScreenPoint(world);
		return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, s.x, s.y);
	}

	[Fact]
	public void TapAndShootModeIsSavedAndAimsOnReleaseShootingOnTheNextTap()
	{
		var game = PlayLevel();
		int balls = game.remainBubbleShoot;
		var aim = new Vector3(1f, 2f, 0f);
		Run(Touch("touch", aim), Touch("release", aim), "wait 2");
		Assert.Equal(balls - 1, game.remainBubbleShoot);

		// The settings' aiming button opens its panel once the settings close; its option switches the mode.
		Run("click settingButton", "wait 1", "click aimSettingBtn", "click SettingCloseButton", "wait 1", "click TapAndShoot", "click CloseAiming", "wait 1");
		Assert.False(WelrinorSetting.Instance.userSetting.tapToShoot);
		Assert.Null(Engine.FindActive("Aim-Selection[Off]"));
		Run(Touch("touch", aim), Touch("touch", aim), Touch("release", aim));
		Assert.Equal(balls - 1, game.remainBubbleShoot);
		Run(Touch("touch", Vector3.zero), Touch("release", Vector3.zero));
		Assert.Equal(balls - 2, game.remainBubbleShoot);

		Restart();
		Assert.False(WelrinorSetting.Instance.userSetting.tapToShoot);
	}

	[Fact]
	public void PauseBlocksShotsUntilResumed()
	{
		var game = PlayLevel();
		int balls = game.remainBubbleShoot;

		Run("call GameSceneController.PauseGame true", "call GameplayController.ShootAt 0 4");
		Assert.Equal(balls, game.remainBubbleShoot);

		Run("call GameSceneController.PauseGame false", "call GameplayController.ShootAt 0 4");
		Assert.Equal(balls - 1, game.remainBubbleShoot);
	}

	[Fact]
	public void RestartSpendsALifeAndReloadsTheLevelOrOpensTheLifeShopWithoutLives()
	{
		var first = PlayLevel();
		int lives = ItemManager.Lifes;

		Run("call GameSceneController.QuitAndRestartGameUsingLife", "click Yes", "wait 3");
		Assert.Equal(4, Scene);
		Assert.True(first == null);
		Assert.True(GameplayController.Instance.gameStarted);
		Assert.Equal(lives - 1, ItemManager.Lifes);

		ItemManager.Instance.SpendLife(ItemManager.Lifes);
		Run("call GameSceneController.QuitAndRestartGameUsingLife", "click Yes", "wait 1");
		Assert.Equal(4, Scene);
		Assert.True(PopupCanvas.Instance.buyLifeUI.gameObject.activeSelf);
	}

	[Fact]
	public void QuitAsksFirstThenGoesToTheMapWithoutSpendingALife()
	{
		PlayLevel();
		int lives = ItemManager.Lifes;

		Run("click settingButton", "wait 1", "click ExitButton", "wait 1");
		Assert.Contains("Dialog: Leave the game : Are you sure you want to leave the game?", Log);
		Run("click No", "wait 3");
		Assert.Equal(4, Scene);

		Run("click ExitButton", "click Yes", "wait 3");
		Assert.Equal(3, Scene);
		Assert.Equal(lives, ItemManager.Lifes);
	}

	[Fact]
	public void NextLevelAfterAWinPlaysTheNextLevel()
	{
		PlayLevel();
		WinWithOneShot();
		Run("click NextLevel", "wait 3");

		Assert.Equal(4, Scene);
		Assert.Equal(2, GlobalData.GetCurrentLevel());
		Assert.True(GameplayController.Instance.gameStarted);
	}

	[Fact]
	public void SplashSendsPaintDropsThatRecolourBubblesInTheCommonestColourOnArrival()
	{
		StartGame(100);
		BoostManager.Instance.AddBoost(BoostType.Splash, 1);
		Run("click Play", "wait 3", "call LevelSelectController.ShowPlayDialog 60", "wait 1", "click Splash", "click PlayGame", "wait 3");
		var grid = GameplayController.Instance._bubbleBoard.Grid;
		int paint = grid.Colors().OrderByDescending(grid.Count).First(), before = grid.Count(paint);
		int drops = Object.FindObjectsOfType<PaintPowerupDrop>().Length;
		Assert.True(drops > 0);

		Run("wait 2");
		Assert.Empty(Object.FindObjectsOfType<PaintPowerupDrop>());
		Assert.Equal(before + drops, grid.Count(paint));
	}

	[Fact]
	public void InGameBoostSpendsOneAndLoadsItsBubble()
	{
		StartGame(100);
		Run("scene 4", "wait 3");
		var game = GameplayController.Instance;
		BoostManager.Instance.AddBoost(BoostType.Bomb, 2);

		Run("call BoostDialogUI.BoostButtonPressed Bomb", "wait 2");

		Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Bomb));
		Assert.True(game.HasLoadedBoostBall(BubbleIds.GetBoostBubbleId(BoostType.Bomb)));
	}
}
