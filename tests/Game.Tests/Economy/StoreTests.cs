using UnityEngine.Host;
using Welrinor;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace Economy;

/// <summary>Jobs 18–19: buying in-app products (the billing stand-in answers unpaid) and restoring purchases.</summary>
public class StoreTests : EconomyTest
{
	static UM_PurchaseResult Paid(string transaction, string product) =>
		new UM_PurchaseResult { isSuccess = true, TransactionId = transaction, product = UM_InAppPurchaseManager.GetProductById(product) };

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
	}

	[Fact]
	public void APaidTransactionIsAwardedOnceEvenAfterARestart()
	{
		StartGame();
		int reward = BillingManager.Instance.GetRewardNumber("GemSmall").Gold;
		BillingManager.Instance.Award(Paid("GPA.1", "GemSmall"));
		BillingManager.Instance.Award(Paid("GPA.1", "GemSmall"));
		Assert.Equal(reward, ItemManager.Gems);

		Restart();
		BillingManager.Instance.Award(Paid("GPA.1", "GemSmall"));
		Assert.Equal(reward, ItemManager.Gems);
	}

	[Fact]
	public void AfterARefusedReceiptPurchasesWaitForTheServer()
	{
		StartGame();
		BillingManager.Instance.ValidatePurchase(Paid("GPA.unknown1", "GemSmall"));
		Engine.Run(2);
		int gems = ItemManager.Gems;
		Assert.True(gems > 0);

		BillingManager.Instance.ValidatePurchase(Paid("GPA.unknown2", "GemSmall"));
		Engine.Run(2);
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
