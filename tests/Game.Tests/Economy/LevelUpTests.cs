using Xunit;

namespace Economy;

/// <summary>Jobs 13–15: the adaptive level-up price, extra balls for stuck players and the paywall levels.</summary>
public class LevelUpTests : EconomyTest
{
	// Job 13: at the third play, with half the balls shot, the lit Level Up button's help gives the first level up free;
	// at the next, the lit button opens the buy dialog and its panel's shop buys at once (the store stand-in declines both).
	[Fact]
	public void TheLitLevelUpButtonGivesTheFirstLevelUpFreeThenSellsIt()
	{
		StartGame();
		for (int i = 0; i < 2; i++) LevelUpMonitor.Instance.LevelStarted(1);
		Run("click Play", "wait 3");
		ShootHalfTheBalls();
		Run("click LevelUpBtnTutorial", "click PressFreeLevelUpTutorial", "wait 1");
		Assert.True(LevelSelectController.UsingLevelUp);

		Run("click settingButton", "wait 1", "click GameRestartButton", "wait 1", "click Yes", "wait 8");
		ShootHalfTheBalls();
		Assert.Contains("Title: Level Up", Run("click LevelUpButton", "wait 1", "show"));
		Run("click $0.99", "wait 2", "click Close", "click LevelUpShop", "wait 2");
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(Log, "purchase of LevelUp1 cancelled").Count);
	}

	void ShootHalfTheBalls()
	{
		CloseLevelHelp();
		for (int i = 0; i < 16; i++) Run("touch 1060 800", "release 1060 800", "wait 1.5");
		Run("wait 2");
	}

	[Fact]
	public void LevelUpPriceRisesWithPurchasesAndIsKept()
	{
		StartGame();
		var prices = LevelUpPriceManager.Instance;
		Assert.Equal("LevelUp1", prices.GetLevelUpSku());
		prices.LevelUpPurchased();
		Assert.Equal("LevelUp2", prices.GetLevelUpSku());
		prices.LevelUpPurchased();
		prices.LevelUpPurchased();

		Restart();
		Assert.Equal("LevelUp5", LevelUpPriceManager.Instance.GetLevelUpSku());
	}

	[Fact]
	public void LevelUpPriceFallsWhenShownUnboughtButNotBelowTheFirst()
	{
		StartGame();
		var prices = LevelUpPriceManager.Instance;
		for (int i = 0; i < 3; i++) prices.LevelUpPurchased();
		for (int i = 0; i < 4; i++) Assert.Equal("LevelUp5", prices.GetLevelUpSku());
		Assert.Equal("LevelUp2", prices.GetLevelUpSku());

		for (int i = 0; i < 30; i++) prices.GetLevelUpSku();
		Assert.Equal("LevelUp1", prices.GetLevelUpSku());
	}

	[Fact]
	public void StuckPlayerGetsExtraBallsByTheDefaultStrategy()
	{
		StartGame();
		LevelUpMonitor.Instance.LevelStarted(40);
		Assert.Equal(0, LevelUpMonitor.Instance.GetExtraBalls(40));
		LevelUpMonitor.Instance.LevelStarted(40);

		Restart();
		Assert.Equal(4, LevelUpMonitor.Instance.GetExtraBalls(40));
		Assert.Equal(0, LevelUpMonitor.Instance.GetExtraBalls(41));
	}

	[Fact]
	public void RemoteStrategyAndPredictedChurnChangeTheExtraBalls()
	{
		StartGame();
		RemoteConfig(("levelup_strategy_id", 4L), ("predicted_churn", true), ("will_churn_strategy", 2L));
		var monitor = LevelUpMonitor.Instance;
		monitor.LevelStarted(40);
		monitor.LevelStarted(40);
		Assert.Equal(0, monitor.GetExtraBalls(40));
		monitor.LevelStarted(40);
		Assert.Equal(4 + 2, monitor.GetExtraBalls(40));
	}

	[Fact]
	public void PaywallStaysOffUnderTheDefaultRemoteConfig()
	{
		StartGame();
		LevelUpMonitor.Instance.LevelStarted(23);
		Assert.False(CheatingLevelsManager.IsCheatingLevel(23));
		Assert.True(CheatingLevelsManager.ShouldHelpLevelClear(23));
		CheatingLevelsManager.GetCheatingDetails(98, out bool canCheat, out _);
		Assert.False(canCheat);
	}

	[Fact]
	public void AnEnabledPaywallRigsLevel23UntilItsFifthTry()
	{
		StartGame();
		RemoteConfig(("enable_paywall", true));
		Assert.True(CheatingLevelsManager.IsCheatingLevel(23));
		Assert.False(CheatingLevelsManager.IsCheatingLevel(24));
		for (int i = 0; i < 4; i++) LevelUpMonitor.Instance.LevelStarted(23);
		Assert.False(CheatingLevelsManager.ShouldHelpLevelClear(23));
		LevelUpMonitor.Instance.LevelStarted(23);
		Assert.True(CheatingLevelsManager.ShouldHelpLevelClear(23));
	}
}
