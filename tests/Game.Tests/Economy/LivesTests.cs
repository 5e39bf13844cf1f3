using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Economy;

/// <summary>Job 16: lives, their 960 s refill timer, infinite lives and the refill for gems.</summary>
public class LivesTests : EconomyTest
{
	const string Timer = ItemManager.EVENT_LIFE_TIMER;

	[Fact]
	public void SpentLivesComeBackOnTheMapOneEvery960Seconds()
	{
		StartGame();
		int full = ItemManager.CapOfLife;
		Assert.Equal(full, ItemManager.Instance.GetLife());

		ItemManager.Instance.SpendLife(1);
		ItemManager.Instance.SpendLife(1);
		Assert.Equal(full - 2, ItemManager.Lifes);
		Assert.InRange(WelrinorEventManager.Instance.GetTimeRemaining(Timer).TotalSeconds, 950, 960);

		OpenMap();
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<LifeTimer>());
		Assert.Equal(full - 2, ItemManager.Lifes);

		Run("wait 962");
		Assert.Equal(full - 1, ItemManager.Lifes);
		Run("wait 960");
		Assert.Equal(full, ItemManager.Lifes);
	}

	[Fact]
	public void LivesStayBetweenNoneAndTheCap()
	{
		StartGame();
		int full = ItemManager.CapOfLife;
		ItemManager.Instance.SpendLife(full);
		ItemManager.Instance.SpendLife(1);
		Assert.Equal(0, ItemManager.Lifes);

		ItemManager.Instance.AddLife(full + 3);
		Assert.Equal(full, ItemManager.Lifes);
		Restart();
		Assert.Equal(full, ItemManager.Instance.GetLife());
	}

	[Fact]
	public void InfiniteLivesCostNothingAreCappedAt100HoursAndLastARestart()
	{
		StartGame();
		int full = ItemManager.CapOfLife;
		ItemManager.Instance.SpendLife(2);
		ItemManager.Instance.SetInfinite(30);
		Assert.Equal(full, ItemManager.Lifes);
		ItemManager.Instance.SpendLife(1);
		Assert.Equal(full, ItemManager.Lifes);

		ItemManager.Instance.SetInfinite(200 * 60);
		Restart();
		Assert.True(ItemManager.Instance.HasInfiniteLife);
		Assert.InRange(ItemManager.Instance.GetInfiniteTimeRemaining().TotalHours, 99.9, 100);
	}

	[Fact]
	public void LifeShopRefillsForGemsElseOpensTheGemShop()
	{
		StartGame();
		int full = ItemManager.CapOfLife;
		ItemManager.Instance.SpendLife(3);
		OpenMap();
		Run("click BuyLifeButton");
		var shop = PopupCanvas.Instance.buyLifeUI;

		shop.BuyLife();
		Assert.Equal(full - 3, ItemManager.Lifes);
		Assert.Equal("Shop.Life", ShopUI.Instance.ShopSource);

		ItemManager.Instance.AddGems(45, ReasonLabel.Testing);
		shop.BuyLife();
		Engine.Run(2);
		Assert.Equal(full, ItemManager.Lifes);
		Assert.Equal(5, ItemManager.Gems);
	}
}
