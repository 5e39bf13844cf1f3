using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace UI;

/// <summary>The daily lucky wheel on the map (job 22).</summary>
public class SpinWheelTests : GameTest
{
	// A returning player past the wheel's unlock level (bomb and colourful boosts unlocked), on the map.
	void OpenMap()
	{
		LevelPlayerPrefs.SetMaxUnlockedLevel(UnlockManager.SpinWheelUnlockLevel + 5);
		Boot();
		Run("wait 3", "click Play", "wait 5");
	}

	[Fact]
	public void FreeSpinStopsOnTheDrawnSectionAndGivesItsPrizeOnce()
	{
		OpenMap();
		Assert.Equal(1, ItemManager.Spins);

		// This seed draws the colourful boost, section 7.
		Random.InitState(3);
		Run("click SpinWheelButton", "wait 1", "click wheel", "wait 6");
		var wheel = Object.FindObjectOfType<LuckyWheel>();
		Assert.Contains("OnWheelFinished.Reward: COLORFUL", Log);
		Assert.Equal(7 * 45f, wheel.transform.localEulerAngles.z, 1);
		Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Magic));

		Run("click wheel", "wait 6");
		Assert.Equal(0, ItemManager.Spins);
		Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Magic));
	}

	int BuySpin()
	{
		int before = ItemManager.Gems;
		Run("click buySpinButton");
		return before - ItemManager.Gems;
	}

	[Fact]
	public void ExtraSpinsCostGemsThatRiseAndOpenTheShopWhenShort()
	{
		OpenMap();
		Random.InitState(3);
		Run("click SpinWheelButton", "wait 1", "click wheel", "wait 6");

		Assert.Equal(0, BuySpin());
		Assert.Equal(0, ItemManager.Spins);
		Assert.Equal("Shop.SpinWheel", ShopUI.Instance.ShopSource);

		ItemManager.Instance.AddGems(1000, ReasonLabel.Testing);
		int first = BuySpin();
		Assert.Equal(1, ItemManager.Spins);
		Run("click wheel", "wait 6");
		Assert.True(BuySpin() > first);
	}
}
