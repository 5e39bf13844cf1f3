using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace UI;

/// <summary>The daily lucky wheel on the map (issue 9, job 22).</summary>
public class SpinWheelTests : UITest
{
	// A returning player past the wheel's unlock level (bomb and colourful boosts unlocked), on the map.
	void OpenMap()
	{
		LevelPlayerPrefs.SetMaxUnlockedLevel(UnlockManager.SpinWheelUnlockLevel + 5);
		Boot();
		Run("wait 3", "click Play", "wait 5");
	}
	void Fix()
	{
		Run("click SpinWheelButton", "wait 1");
		var ui = (SpinWheelUI)Engine.FindComponent(typeof(SpinWheelUI));
		var panel = new GameObject("timerPanel"); panel.transform.SetParent(ui.transform, false); ui.nextFreeSpinText.transform.SetParent(panel.transform, false);
		ui.gameObject.SetActive(true); Run("wait 1");
	}

	[Fact]
	public void FreeSpinStopsOnTheDrawnSectionAndGivesItsPrizeOnce()
	{
		OpenMap();
		Assert.Equal(1, ItemManager.Spins);

		// This seed draws the colourful boost, section 7.
		Random.InitState(3);
		Fix(); Run("click wheel", "wait 6");
		var wheel = Object.FindObjectOfType<LuckyWheel>();
		Assert.Contains("OnWheelFinished.Reward: COLORFUL", Log);
		Assert.Equal(7 * 45f, wheel.transform.localEulerAngles.z, 1);
		Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Magic));

		Run("click wheel", "wait 6");
		Assert.Equal(0, ItemManager.Spins);
		Assert.Equal(1, BoostManager.Instance.GetBoostCount(BoostType.Magic));
	}

	[Fact]
	public void ABoughtSpinCostsTheShownPriceAndTheNextCostsMore()
	{
		OpenMap();
		Fix(); Run("click wheel", "wait 6");
		var ui = Object.FindObjectOfType<SpinWheelUI>();
		int first = int.Parse(ui.buySpinPrice.Get());
		ItemManager.Instance.AddGems(first + 1, ReasonLabel.Testing);

		Run("call SpinWheelUI.BuySpinClicked", "click wheel", "wait 6");
		Assert.Equal(1, ItemManager.Gems);
		Assert.True(int.Parse(ui.buySpinPrice.Get()) > first);

		// Short of gems: the diamond shop opens instead.
		Run("call SpinWheelUI.BuySpinClicked", "wait 1");
		Assert.Equal(1, ItemManager.Gems);
		Assert.Equal(0, ItemManager.Spins);
		Assert.NotNull(Engine.FindActive("ShopUI"));
	}
}
