using Welrinor;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Meta;

/// <summary>Jobs 61–63: the sample coin wallet, gift sharing (off), the timed life-bonus event.</summary>
public class SmallJobsTests : MetaTest
{
	[Fact]
	public void SampleWalletStartsAtTenSpendsOnlyWhatItHoldsAndIsSaved()
	{
		StartGame();
		Assert.Contains("CoinManager.GetCoins -> 10", Run("call CoinManager.GetCoins"));
		Assert.Contains("CoinManager.Subtract -> False", Run("call CoinManager.Subtract 11"));
		Run("call CoinManager.Add 5", "call CoinManager.Subtract 3");
		Assert.Equal(12, PlayerPrefs.GetInt("SampleCoinManagerKey"));

		Restart();
		Assert.Equal(12, CoinManager.Instance.GetCoins());
	}

	[Fact]
	public void GiftSharingIconHidesItself()
	{
		StartGame();
		Run("wait 3", "scene 3", "wait 2");
		Assert.False(Engine.FindComponent(typeof(GiftSharingIcon)).gameObject.activeSelf);
	}

	[Fact]
	public void LifeBonusHidesUntilItsTimerRunsOutAcrossARestart()
	{
		StartGame();
		TimelyEventsManager.Initilize();
		Assert.True(TimelyEventsManager.CheckVisibility(TimelyEventsManager.BonusEvents.Life));

		TimelyEventsManager.ResetTime(TimelyEventsManager.BonusEvents.Life);
		Restart();
		TimelyEventsManager.Initilize();
		Assert.False(TimelyEventsManager.CheckVisibility(TimelyEventsManager.BonusEvents.Life));
		Assert.True(TimelyEventsManager.CheckVisibility(TimelyEventsManager.BonusEvents.None));
	}
}
