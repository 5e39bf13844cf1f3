using UnityEngine;
using UnityEngine.Host;
using Xunit;

namespace Meta;

/// <summary>Jobs 48 and 60: help screens; the back button's escape stack and exit dialog.</summary>
public class HelpAndBackTests : MetaTest
{
	void PressBack() => Run("key Escape", "wait 1");

	[Fact]
	public void HelpScreensOpen()
	{
		StartGame();
		string output = Run("wait 1", "call HowToPlayHelp.Show", "click settingButton", "wait 1", "click helpButton", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		Assert.True(HowToPlayHelp.Instance.birdHelp.activeInHierarchy);
		Assert.True(HowToPlayHelp.Instance.myTweener.gameObject.activeSelf);
		Assert.Contains("txt: Boosters", Run("show"));
	}
}
