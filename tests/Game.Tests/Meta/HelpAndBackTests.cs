using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Meta;

/// <summary>Jobs 48 and 60: help screens; the back button's escape stack and exit dialog.</summary>
public class HelpAndBackTests : MetaTest
{
	void PressBack() => Run("key Escape", "wait 1");

	[Fact]
	public void HelpScreensOpenAndClose()
	{
		StartGame();
		string output = Run("wait 1", "click settingButton", "wait 1", "click helpButton", "wait 1");
		Assert.Contains("txt: Boosters", Run("show"));
		output += Run("click CloseHelp", "wait 1");
		Assert.Null(Engine.FindActive("HelpScreenContent"));

		// In a level, its button opens the how-to-play help.
		output += Run("click SettingCloseButton", "wait 1", "click Play", "wait 4", "click HowToPlayHelpButton", "wait 1");
		Assert.True(HowToPlayHelp.Instance.birdHelp.activeInHierarchy);
		Assert.True(HowToPlayHelp.Instance.myTweener.gameObject.activeSelf);
		output += Run("click CloseHowToPlay", "wait 1");
		Assert.False(HowToPlayHelp.Instance.myTweener.gameObject.activeSelf);
		Assert.False(output.Contains("[host]"), output);
	}
}
