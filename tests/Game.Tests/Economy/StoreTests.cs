using UnityEngine.Host;
using Welrinor;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace Economy;

/// <summary>Jobs 18–19: buying in-app products (the billing stand-in answers unpaid) and restoring purchases.</summary>
public class StoreTests : EconomyTest
{
	[Fact]
	public void BuyingGemsIsCancelledByTheStoreAndAwardsNothing()
	{
		StartGame();
		Run("call PopupCanvas.Show DIAMOND_SHOP", "wait 1", "click GemSmall");
		Engine.Run(1);

		Assert.Equal(0, ItemManager.Gems);
		Assert.Equal(0, BillingManager.Instance.Purchased.Count());
		Assert.Equal(0, BillingManager.Instance.Awarded.Count());
		Assert.False(BillingManager.Instance.IsProcessing);
		Assert.Contains(TextStrings.Get(rowIds.ID_NO_CHARGE), Run("show"));
		Assert.Contains("Dialog: Purchase failed : ", Log);

		Run("click CloseShop", "wait 1");
		Assert.False(ShopUI.Instance.myTweener.gameObject.activeSelf);
	}

	[Fact]
	public void APaidGemPurchaseIsAwardedVerifiedByTheServerAndEndsTheAds()
	{
		StartGame();
		StorePays();
		Run("call PopupCanvas.Show DIAMOND_SHOP", "wait 1", "click GemSmall", "wait 3");
		Assert.Equal(BillingManager.Instance.GetRewardNumber("GemSmall").Gold, ItemManager.Gems);
		Assert.Equal(1, BillingManager.Instance.Awarded.Count());
		Assert.Equal(BillingManager.VerificationStatus.VERIFIED, BillingManager.Instance.lastVerificationStatus);
		// A payer sees no ads (the interstitial is cached 15 s after the start).
		int from = Log.Length;
		Run("wait 16", "call AdvManager.ShowInterstitial", "wait 1");
		Assert.DoesNotContain("interstitial shown", Log.Substring(from));
		Assert.False(AdvLocationManager.Instance.ShowAd(AdLocation.MENU_SCREEN));
	}

	[Fact]
	public void AfterARefusedReceiptPurchasesWaitForTheServer()
	{
		StartGame();
		StorePays(forged: true);
		Run("call PopupCanvas.Show DIAMOND_SHOP", "wait 1", "click GemSmall", "wait 8");
		int gems = ItemManager.Gems;
		Assert.True(gems > 0);

		Run("click GemSmall", "wait 3");
		Assert.Equal(2, BillingManager.Instance.Purchased.Count());
		Assert.Equal(gems, ItemManager.Gems);
		Assert.Equal(BillingManager.VerificationStatus.FAILED, BillingManager.Instance.lastVerificationStatus);
	}

	[Fact]
	public void RestoreFromTheSettingsOnIPhoneConfirmsTheRestore()
	{
		System.Environment.SetEnvironmentVariable("GAME_PLATFORM", "iPhone");
		try
		{
			StartGame();
			Run("wait 1", "click settingButton", "wait 1", "click RestoreButtonIos", "wait 2");
			Assert.Contains("Toast: " + TextStrings.Get(rowIds.ID_RESTORE_COMPLETED), Log);
		}
		finally { System.Environment.SetEnvironmentVariable("GAME_PLATFORM", null); }
	}
}
