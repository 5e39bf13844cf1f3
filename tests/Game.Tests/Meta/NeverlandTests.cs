using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;
using Xunit;

namespace Meta;

/// <summary>Job 30: Neverland — a ticket (refilled after 6 h) opens the bonus board; keys open chests.</summary>
public class NeverlandTests : MetaTest
{
	[Fact]
	public void StartingNeverlandSpendsTheTicketAndOpensTheBoard()
	{
		StartGame(30);
		Assert.Equal(1, NItemManager.Ticket);

		string output = Run("call NeverlandManager.StartNeverland false", "wait 5");
		Assert.False(output.Contains("[host]"), output);
		Assert.Equal(0, NItemManager.Ticket);
		Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Object.FindObjectOfType<NGameplayController>() != null);
		Assert.True(GlobalData.IsNeverlandLevel());
	}

	[Fact]
	public void WithoutATicketNothingStartsUntilSixHoursRefillOne()
	{
		StartGame(30);
		NItemManager.Instance.SpendTicket(1);
		Run("call NeverlandManager.StartNeverland false", "wait 2");
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.InRange(NeverlandManager.Instance.GetRemainingTime().TotalHours, 5.9, 6);
		Assert.Equal(0, NItemManager.Ticket);

		Run("pause", "wait 21600", "resume", "wait 1");
		Assert.Equal(1, NItemManager.Ticket);
		NItemManager.Instance.AddTicket();
		Assert.Equal(1, NItemManager.Ticket);

		// Spent, and 6 h played on: one ticket comes back, and the next is 6 h away again.
		NItemManager.Instance.SpendTicket(1);
		Run("wait 21600");
		Assert.Equal(1, NItemManager.Ticket);
		NItemManager.Instance.SpendTicket(1);
		Run("wait 2");
		Assert.Equal(0, NItemManager.Ticket);
	}

	[Fact]
	public void FullSilverKeysOpenAChestOnTheMapAndGoldKeysWait()
	{
		StartGame(30);
		NItemManager.Instance.AddKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER + 5, true);
		NItemManager.Instance.AddKeys(1, false);
		Assert.Equal(AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER, NItemManager.SilverKey);

		Run("scene 3", "wait 1");
		Assert.True(NeverlandManager.Instance.AwardPendingGifts());
		Run("wait 12");
		Assert.Equal(0, NItemManager.SilverKey);
		Assert.Equal(1, NItemManager.GoldKey);
		Assert.False(NItemManager.Instance.TrySpendKeys(AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD, false));
	}
}
