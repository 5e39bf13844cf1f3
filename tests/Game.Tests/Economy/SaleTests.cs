using System;
using ValbeNex;
using Welrinor;
using Xunit;
using PackType = SeasonalPackManager.PackType;

namespace Economy;

/// <summary>Jobs 20–21: timed gem sales and the seasonal packs.</summary>
public class SaleTests : EconomyTest
{
	[Fact]
	public void AStartMayOpenATimedSaleShownInTheShopAndNoNewOneFollowsWithin12Hours()
	{
		StartGame();
		for (int i = 0; i < 10 && !SaleManager.Instance.IsIAPSaleOn; i++) Restart();
		var sale = SaleManager.Instance.GetIAPSaleInfo();
		Assert.Contains(sale.sale, new[] { 5f, 7f, 9f, 11f });
		Assert.InRange((sale.end - DateTime.UtcNow).TotalMinutes, 15, 60);
		Assert.True(BillingManager.Instance.GetRewardNumber("GemLarge").Gold > BillingManager.Instance.GetOrigRewardNumber("GemLarge").Gold);
		Assert.Contains($"Text: +{sale.sale}% ", Run("call PopupCanvas.Show DIAMOND_SHOP", "wait 2", "show"));

		for (int i = 0; i < 4; i++) Restart();
		Assert.False(SaleManager.Instance.IsIAPSaleOn);
	}

	[Fact]
	public void ChristmasRunsFromNovember21ToJanuary4()
	{
		StartGame();
		var now = DateTime.Now;
		bool inWindow = now.Month == 12 || (now.Month == 11 && now.Day >= 21) || (now.Month == 1 && now.Day <= 4);
		Assert.Equal(inWindow, SeasonalPackManager.Instance.IsChristmas);
		var jan5 = new DateTime(now.Month == 1 ? now.Year : now.Year + 1, 1, 5);
		Assert.InRange((jan5 - now - SeasonalPackManager.Instance.GetChristmasSaleTimeRemaining()).TotalSeconds, 0, 1);
	}

	[Fact]
	public void APurchasedPackStaysBoughtAndOthersDoNot()
	{
		StartGame();
		var packs = SeasonalPackManager.Instance;
		Assert.False(packs.IsPackPurchased(PackType.CHRISTMAS));
		packs.SetPackPurchased(BillingManager.Instance.GetPack("ChristmasPack"));

		Restart();
		Assert.True(SeasonalPackManager.Instance.IsPackPurchased(PackType.CHRISTMAS));
		Assert.False(SeasonalPackManager.Instance.IsPackPurchased(PackType.WELCOME));
	}
}
