using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Welrinor.Notification;
using Xunit;

namespace UI;

/// <summary>Dialogs, toasts, panel tweens and local notifications, and the back key's exit dialog (job 60).</summary>
public class DialogTests : GameTest
{
	void Back() => Run("key Escape", "wait 1");

	[Fact]
	public void BackKeyAsksFirstAndQuitsOnYes()
	{
		Boot();
		Run("wait 3");
		Assert.NotNull(Engine.FindActive("QuitGame"));

		Back();
		Assert.NotNull(Engine.FindActive("Yes"));
		Back();
		// The back key closes the dialog on top; it does not reach the menu's quit again.
		Assert.Null(Engine.FindActive("Yes"));
		Assert.Contains("Quit Game: Closed with button Text = ", Log);
		Assert.False(Engine.QuitRequested);

		Back();
		Run("click Yes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LifeFullNotificationIsCancelledWhenLivesRefill()
	{
		Boot();
		// After the start-up's own scheduling (10 s in), which first clears every notification.
		Run("wait 12");
		var scheduled = WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.Scheduled;
		var title = TextStrings.Get(Google2u.Localization.rowIds.ID_LIFE_FULL);

		ItemManager.Instance.SpendLife(ItemManager.Lifes - 1);
		var id = Assert.Single(scheduled.Values, n => n.Title.Contains(title)).Id;
		ItemManager.Instance.FullLife();
		Assert.False(scheduled.ContainsKey(id));
	}
}
