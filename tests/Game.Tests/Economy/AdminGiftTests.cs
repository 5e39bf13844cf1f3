using System;
using UnityEngine.Host;
using Welrinor;
using Welrinor.Dalmelix.API;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace Economy;

/// <summary>Jobs 26–27: server-targeted admin gifts and the one-time churn gift.</summary>
public class AdminGiftTests : EconomyTest
{
	static AdminGift Gift(string id, DateTime expiry, string deviceId) =>
		new AdminGift { Id = id, Title = "Gift", Message = "For you", DeviceId = deviceId, AwardCoins = 25, ExpiryUtc = expiry };

	// The server's device call answers a config with these gifts.
	static void ServerSends(params AdminGift[] gifts)
	{
		var config = new ConfigDownloader.Config();
		config.toAward.AddRange(gifts);
		DalmelixAPIUserDeviceManager.Instance.lastFetchConfig = config;
		ConfigDownloader.Instance.ConfigDownloaded(config);
	}

	static string Me => WelrinorIdentifiers.Instance.DeviceId;

	[Fact]
	public void TargetedGiftIsAwardedOnceAndStaysUsedAfterARestart()
	{
		StartGame();
		var gift = Gift("g1", DateTime.UtcNow.AddDays(1), Me);
		ServerSends(gift);
		OpenMap();
		Run("click " + TextStrings.Get(rowIds.ID_OK), "wait 3");
		Assert.Equal(25, ItemManager.Gems);
		Assert.False(AdminGiftChecker.Instance.AwardGiftIfAny());

		Restart();
		ServerSends(gift);
		Assert.False(AdminGiftChecker.Instance.AwardGiftIfAny());
		Assert.Equal(25, ItemManager.Gems);
	}

	[Fact]
	public void ExpiredOrOthersGiftsAreNotOfferedAndClosingSnoozesTheGift()
	{
		StartGame();
		ServerSends(Gift("old", DateTime.UtcNow.AddMinutes(-1), Me), Gift("theirs", DateTime.UtcNow.AddDays(1), "another-device"));
		Assert.False(AdminGiftChecker.Instance.AwardGiftIfAny());

		ServerSends(Gift("g2", DateTime.UtcNow.AddDays(1), Me));
		Assert.True(AdminGiftChecker.Instance.AwardGiftIfAny());
		Run("wait 0.5", "click Close");
		Assert.False(AdminGiftChecker.Instance.AwardGiftIfAny());
		Assert.Equal(0, ItemManager.Gems);
	}

	[Fact]
	public void PredictedChurnerGetsTheChurnGiftOnce()
	{
		StartGame();
		var churner = new[] { ("predicted_churn", (object)true), ("will_churn_strategy", 1L) };
		RemoteConfig(churner);
		AdminGiftChecker.Instance.Check();
		Assert.True(AdminGiftChecker.Instance.AwardGiftIfAny());
		Run("wait 0.5", "click " + TextStrings.Get(rowIds.ID_COLLECT), "wait 3");
		Assert.True(ItemManager.Gems > 0 || ItemManager.Instance.HasInfiniteLife);

		Restart();
		RemoteConfig(churner);
		AdminGiftChecker.Instance.Check();
		Assert.False(AdminGiftChecker.Instance.AwardGiftIfAny());
	}
}
