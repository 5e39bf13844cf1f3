using Xunit;

namespace Economy;

/// <summary>Job 11: buying boosts with gems, choosing pre-level boosts and spending them.</summary>
public class BoostTests : EconomyTest
{
	[Fact]
	public void BoughtPreLevelBoostIsSelectedAndSavedOnPause()
	{
		StartGame(40);
		ItemManager.Instance.AddGems(120, ReasonLabel.Testing);
		var dialog = BoostDialogUI.Instance;
		Assert.Equal(0, BoostManager.Instance.GetBoostCount(BoostType.Arrow));

		dialog.BoostButtonPressed(BoostType.Arrow);
		dialog.BuyBoostPressed(3, 105);
		Assert.Equal(15, ItemManager.Gems);
		Assert.Equal(3, BoostManager.Instance.GetBoostCount(BoostType.Arrow));
		Assert.True(BoostManager.Instance.IsPreLevelBoostActivated(BoostType.Arrow));

		Restart();
		Assert.Equal(3, BoostManager.Instance.GetBoostCount(BoostType.Arrow));
	}

	[Fact]
	public void BuyingWithoutEnoughGemsOpensTheGemShopAndAddsNothing()
	{
		StartGame();
		ItemManager.Instance.AddGems(30, ReasonLabel.Testing);
		Assert.Equal(0, BoostManager.Instance.GetBoostCount(BoostType.Arrow));
		BoostDialogUI.Instance.BoostButtonPressed(BoostType.Arrow);
		BoostDialogUI.Instance.BuyBoostPressed(1, 35);
		Assert.Equal(30, ItemManager.Gems);
		Assert.Equal(0, BoostManager.Instance.GetBoostCount(BoostType.Arrow));
		Assert.Equal("Shop.Boost.Arrow", ShopUI.Instance.ShopSource);
	}

	[Fact]
	public void PreLevelBoostsToggleAndNeverlandBoostsReplaceThem()
	{
		StartGame();
		var boosts = BoostManager.Instance;
		boosts.TogglePreLevelBoost(BoostType.Arrow);
		boosts.TogglePreLevelBoost(BoostType.Splash);
		boosts.TogglePreLevelBoost(BoostType.Arrow);
		Assert.False(boosts.IsPreLevelBoostActivated(BoostType.Arrow));
		Assert.True(boosts.IsPreLevelBoostActivated(BoostType.Splash));

		boosts.TogglePreLevelBoost(BoostType.Freeze);
		Assert.False(boosts.IsPreLevelBoostActivated(BoostType.Splash));
		Assert.True(boosts.IsPreLevelBoostActivated(BoostType.Freeze));

		boosts.TogglePreLevelBoost(BoostType.Bomb);
		Assert.False(boosts.IsPreLevelBoostActivated(BoostType.Bomb));
	}

	[Fact]
	public void SelectedBoostsAreSpentAtLevelStartExceptTheFreeOne()
	{
		StartGame();
		var boosts = BoostManager.Instance;
		boosts.AddBoost(BoostType.Arrow, 2);
		boosts.AddBoost(BoostType.Splash, 1);
		boosts.TogglePreLevelBoost(BoostType.Arrow);
		boosts.AddFreeAwardedBoost(BoostType.Splash);

		boosts.MarkPreLevelBoostUsed();
		Assert.Equal(1, boosts.GetBoostCount(BoostType.Arrow));
		Assert.Equal(1, boosts.GetBoostCount(BoostType.Splash));
	}
}
