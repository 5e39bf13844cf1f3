using Xunit;

namespace Economy;

/// <summary>Job 17: the gem wallet.</summary>
public class GemsTests : EconomyTest
{
	[Fact]
	public void GemsAreAddedSpentAndKeptAcrossARestart()
	{
		StartGame();
		Assert.Equal(0, ItemManager.Gems);
		ItemManager.Instance.AddGems(50, ReasonLabel.Testing);
		Assert.True(ItemManager.Instance.TrySpendGems(30, ReasonLabel.BoostBuy));
		Restart();
		Assert.Equal(20, ItemManager.Gems);
	}

	[Fact]
	public void SpendingMoreGemsThanHeldIsRefused()
	{
		StartGame();
		ItemManager.Instance.AddGems(20, ReasonLabel.Testing);
		Assert.False(ItemManager.Instance.TrySpendGems(21, ReasonLabel.LifeBuy));
		Assert.Equal(20, ItemManager.Gems);
		Assert.True(ItemManager.Instance.TrySpendGems(20, ReasonLabel.LifeBuy));
		Assert.Equal(0, ItemManager.Gems);
	}
}
