using Xunit;

namespace Economy;

/// <summary>Job 12: continuing a lost level for gems or a rewarded video.</summary>
public class ContinueTests : EconomyTest
{
	GameplayController Lose(GameplayController game)
	{
		LoseAllBalls(game);
		return game;
	}

	[Fact]
	public void GemsBuyNineMoreBalls()
	{
		var game = PlayLevel();
		ItemManager.Instance.AddGems(100, ReasonLabel.Testing);
		Lose(game);
		Run("click ContinuePressed");
		Assert.False(game.gameEnded);
		Assert.Equal(9, game.remainBubbleShoot);
		Assert.Equal(100 - (int)(AppConfig.ConfigAdjustFactor * AppConfig.ContinueCost[0]), ItemManager.Gems);
	}

	[Fact]
	public void WithoutEnoughGemsTheGemShopOpensAndNoBallIsAdded()
	{
		var game = Lose(PlayLevel());
		Run("click ContinuePressed");
		Assert.True(game.gameEnded);
		Assert.Equal(0, game.remainBubbleShoot);
		Assert.Equal("Shop.Continue", ShopUI.Instance.ShopSource);
	}

	// The ads load a video 15 s after the start.
	[Fact]
	public void ARewardedVideoGivesTwoToFourBalls()
	{
		var game = PlayLevel();
		Run("wait 16");
		Lose(game);
		Run("click RewardedVideoPressed", "wait 1");
		Assert.False(game.gameEnded);
		Assert.InRange(game.remainBubbleShoot, 2, 4);
		Assert.Equal(0, ItemManager.Gems);
	}
}
