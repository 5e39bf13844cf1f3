using Xunit;

namespace Economy;

/// <summary>Job 12: continuing a lost level for gems or a rewarded video.</summary>
public class ContinueTests : EconomyTest
{
	// The last ball misses: the continue offer opens.
	GameplayController Lose(GameplayController game)
	{
		game._bubbleBoard.Load("1 2 0 0 0 0 0 0 0 0");
		game.remainBubbleShoot = 1;
		game.ConvertToBoostBubble(1);
		var p = game._bubbleBoard.CellToWorld(0, 9);
		Run($"call GameplayController.ShootAt {p.x} {p.y}", "wait 1");
		Assert.True(game.gameEnded);
		return game;
	}

	[Fact]
	public void GemsBuyNineMoreBalls()
	{
		var game = PlayLevel();
		ItemManager.Instance.AddGems(100, ReasonLabel.Testing);
		Lose(game);
		Run("call ContinueUI.ContinuePressed");
		Assert.False(game.gameEnded);
		Assert.Equal(9, game.remainBubbleShoot);
		Assert.Equal(100 - (int)(AppConfig.ConfigAdjustFactor * AppConfig.ContinueCost[0]), ItemManager.Gems);
	}

	[Fact]
	public void WithoutEnoughGemsTheGemShopOpensAndNoBallIsAdded()
	{
		var game = Lose(PlayLevel());
		Run("call ContinueUI.ContinuePressed");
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
		Run("call ContinueUI.RewardedVideoPressed", "wait 1");
		Assert.False(game.gameEnded);
		Assert.InRange(game.remainBubbleShoot, 2, 4);
		Assert.Equal(0, ItemManager.Gems);
	}
}
