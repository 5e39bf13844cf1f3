using System.IO;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Meta;

/// <summary>Job 29: Crown Rush — a win streak of free boosts for 24 h windows from level 310, if remote config enables it.</summary>
public class CrownRushTests : Social.SocialTest
{
	static CrownRushManager Rush => CrownRushManager.Instance;
	static int Top => UnlockManager.Instance.MaxLevelUnlocked;

	// A new player raised to level n by the tester tool, on the map.
	void UnlockTill(int n)
	{
		StartGame();
		TesterUnlockTill(n);
		Assert.Equal(n, Top);
	}

	// From the map: the top level's play dialog, then the level.
	GameplayController PlayTop()
	{
		Run("call LevelSelectController.ShowPlayDialog " + Top, "wait 2", "click PlayGame", "wait 3");
		CloseLevelHelp();
		Assert.Equal(Top, GlobalData.GetCurrentLevel());
		return GameplayController.Instance;
	}

	void Win()
	{
		WinWithOneShot();
		Run("click NextLevel", "wait 8");
	}

	[Fact]
	public void WinsAtTheTopLevelRaiseTheStreakToFiveAndALossResetsIt()
	{
		File.WriteAllText(Path.Combine(DataDir, "remoteconfig.json"), "{\"enable_icerush\": true}");
		UnlockTill(311);
		Assert.True(Rush.IsCrownRushLive());
		// The map shows the rush's intro (it closes) and its overlay, whose info opens and closes.
		Run("click CloseCrownRushIntro", "click OnCrownRushInfoClick");
		Assert.Null(Engine.FindActive("CrownRushIntroPopup"));
		Assert.NotNull(Engine.FindActive("CrownrushInfo"));
		Run("click CloseCrownRushInfo");
		Assert.Null(Engine.FindActive("CrownrushInfo"));
		Assert.InRange(Rush.GetCrownRemainingTime().TotalHours, 23.9, 24);
		Assert.Equal(GameType.Classic, PlayTop().GameType);
		Win();
		Assert.Equal(1, Rush.GetCurrentLevel());

		// The streak's boost is given on the top level's dialog; an older level's dialog leaves it to pick.
		Run("call LevelSelectController.ShowPlayDialog " + Top, "wait 2");
		var thunder = Engine.FindActive("ThunderBubble").GetComponent<BoostButton>();
		Assert.False(thunder.IsInteractable);
		Run("click ClosePlayDialog", "wait 1", "call LevelSelectController.ShowPlayDialog " + (Top - 1), "wait 2");
		Assert.True(thunder.IsInteractable);
		Run("click ClosePlayDialog", "wait 1");

		// The streak-1 level is a Crown level: its free boost is thrown into the cannon, then it plays.
		int from = Log.Length;
		var game = PlayTop();
		Assert.Equal(GameType.Crown, game.GameType);
		Run("wait 3");
		int balls = game.remainBubbleShoot;
		Tap(new Vector3(0f, 4f, 0f));
		Run("wait 2");
		Assert.Equal(balls - 1, game.remainBubbleShoot);
		Assert.DoesNotContain("Exception", Log.Substring(from));

		// Lost (the continue offer declined, past the streak warning if it shows): the streak ends.
		LoseAllBalls(game);
		Run("click ClosePressed", "wait 1", "click ClosePressed", "wait 3");
		Assert.Equal(0, Rush.GetCurrentLevel());
		Assert.Null(Rush.GetBoostForCurrentLevel());
		Run("click GoToHomeScene", "wait 5");

		for (int i = 0; i < 3; i++) { PlayTop(); Win(); }
		Assert.Equal(3, Rush.GetCurrentLevel());

		// The five lives are spent; an hour later in the menu three are back. The streak stops at five.
		Restart();
		Assert.Equal(3, Rush.GetCurrentLevel());
		Run("wait 3600", "click Play", "wait 3");
		for (int i = 0; i < 3; i++) { PlayTop(); Win(); }
		Assert.Equal(5, Rush.GetCurrentLevel());
		Assert.Equal(5, Rush.GetBoostForCurrentLevel().Count);
	}

	[Fact]
	public void TheRushOpensAtLevel310()
	{
		UnlockTill(309);
		Assert.False(Rush.IsCrownRushLive());
		PlayTop();
		Win();
		Run("call LevelSelectController.ShowPlayDialog 310", "wait 2");
		Assert.True(Rush.IsCrownRushLive());
	}

	[Fact]
	public void RemoteConfigTurnsItOff()
	{
		File.WriteAllText(Path.Combine(DataDir, "remoteconfig.json"), "{\"enable_icerush\": false}");
		UnlockTill(311);
		Assert.True(Until(() => Log.Contains("Remote data loaded and ready")));
		Run("call LevelSelectController.ShowPlayDialog 311", "wait 2");
		Assert.False(Rush.IsCrownRushLive());
	}
}
