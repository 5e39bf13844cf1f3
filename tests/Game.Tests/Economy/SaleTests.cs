using System;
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
	public void AtChristmasTheMenusGiftOffersTheChristmasPack()
	{
		// The game's own Christmas switch, so the test does not hang on today's date (DateTime stays real).
		AppConfig.TEST_XMAS = true;
		try
		{
			StartGame();
			Run("wait 2", "click GiftButton", "wait 2", "click $9.99", "wait 3");
			Assert.Contains("purchase of ChristmasPack", Log);
		}
		finally { AppConfig.TEST_XMAS = false; }
	}

	[Fact]
	public void APaidPackFromTheMapStaysBoughtAndOthersDoNot()
	{
		StartGame();
		StorePays();
		OpenMap();
		Run("add TestLevels", "gui ^", "wait 0.1", "type 3 9", "gui Complete Level", "wait 8", "gui Close", "wait 1");
		// The pack's dialog wears the pack's theme.
		Assert.Contains(UnityEngine.Object.FindObjectsOfType<PackThemeItem>(), p => p.GetComponent<UnityEngine.UI.Image>().overrideSprite?.name == "welcome");
		Run("click $4.99", "wait 3");

		Restart();
		Assert.True(SeasonalPackManager.Instance.IsPackPurchased(PackType.WELCOME));
		Assert.False(SeasonalPackManager.Instance.IsPackPurchased(PackType.CHRISTMAS));
	}
}
