using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;
using Gift = GiftManager.GiftReward;
using Type = GiftManager.GiftType;

namespace Economy;

/// <summary>Jobs 24–25: the rewarded-video gem gift on the map and gift awards.</summary>
public class GiftTests : EconomyTest
{
	[Fact]
	public void MapVideoGiftPaysThreeToFiveGemsAfterThePreRoll()
	{
		StartGame(22);
		OpenMap();
		var button = (RewardedVideoGiftButton)Engine.FindComponent(typeof(RewardedVideoGiftButton));
		Engine.Run(16);
		Assert.True(button.gameObject.activeSelf);

		Run("click RewardedVideoGiftButton", "wait 1", "call RewardedVideoPreRoll.DontShowPreRoll true", "call RewardedVideoPreRoll.VideoAdButtonClick", "wait 2");
		Assert.InRange(ItemManager.Gems, 3, 5);
		Assert.False(WelrinorSetting.Instance.userSetting.rewardedPreRoll);
	}

	[Fact]
	public void VideoGiftIsHiddenUpToLevel21AndForBigSpenders()
	{
		StartGame();
		OpenMap();
		Engine.Step();
		var early = (RewardedVideoGiftButton)Engine.FindComponent(typeof(RewardedVideoGiftButton));
		Assert.False(early.gameObject.activeSelf);
		Assert.True(early.fourthCounterButton.activeSelf);

		LevelPlayerPrefs.SetMaxUnlockedLevel(22);
		StorePays();
		Run("call PopupCanvas.Show DIAMOND_SHOP", "wait 1");
		for (int i = 0; i < 6; i++) Run("click GemExtraExtraLarge", "wait 8");
		Assert.InRange(LocalAnalytics.Instance.GetDollarsInAppPurchase(), 251, 300);
		OpenMap();
		Engine.Run(16);
		var spender = (RewardedVideoGiftButton)Engine.FindComponent(typeof(RewardedVideoGiftButton));
		Assert.False(spender.gameObject.activeSelf);
	}

	[Fact]
	public void GiftsAreAwardedAtOnceWhereNoGiftUIIsShown()
	{
		StartGame();
		ItemManager.Instance.SpendLife(2);
		GiftManager.Instance.GiveGifts(new List<Gift> {
			new Gift(Type.GEMS, 7, ReasonLabel.AdminGift), new Gift(Type.LIFE, 1, ReasonLabel.AdminGift), new Gift(Type.BOMB, 2, ReasonLabel.AdminGift) });
		Assert.Equal(7, ItemManager.Gems);
		Assert.Equal(ItemManager.CapOfLife - 1, ItemManager.Lifes);
		Assert.Equal(2, BoostManager.Instance.GetBoostCount(BoostType.Bomb));

		GiftManager.Instance.GiveGift(new Gift(Type.INFINITE_LIFE, 30, ReasonLabel.AdminGift));
		Assert.True(ItemManager.Instance.HasInfiniteLife);
		Assert.Equal(ItemManager.CapOfLife, ItemManager.Lifes);
	}

	[Fact]
	public void AGiftStillFlyingWhenTheAppIsKilledIsAwardedOnceOnTheNextMap()
	{
		StartGame();
		OpenMap();
		GiftManager.Instance.AddGems(10, ReasonLabel.AdminGift);
		Assert.Equal(0, ItemManager.Gems);

		Restart();
		OpenMap();
		Run("wait 3");
		Assert.Equal(10, ItemManager.Gems);

		Restart();
		OpenMap();
		Run("wait 3");
		Assert.Equal(10, ItemManager.Gems);
	}
}
