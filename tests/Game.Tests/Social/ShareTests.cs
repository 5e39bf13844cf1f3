using Welrinor;
using Xunit;

namespace Social;

/// <summary>Jobs 42, 44 and 54: screenshot sharing, the rate prompt, and the menu funnel goal.</summary>
public class ShareTests : SocialTest
{
	[Fact]
	public void ScreenshotButtonCapturesTheScreenAndShares()
	{
		Boot();
		Run("wait 3", "scene 3", "wait 2", "click ShareScreenshotButton", "wait 3");
		var photo = PhotoUI.Instance;
		Assert.NotNull(photo.myImageToShow.sprite);
		Assert.True(photo.blackBground.gameObject.activeSelf);
	}

	[Fact]
	public void LaterClosesTheRatePromptAndTheNextPromptOpensIt()
	{
		Boot();
		Run("wait 3", "call RateDialog.Prompt", "wait 1", "click LaterClicked", "wait 1");
		Assert.Null(UnityEngine.Object.FindObjectOfType<RateDialogUI>());
		Run("call RateDialog.Prompt");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<RateDialogUI>());
	}

	[Fact]
	public void MenuLoadedGoalIsReportedOnce()
	{
		Boot();
		Run("wait 3", "scene 3", "wait 2", "scene 2", "wait 2");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, "el=MENU_LOADED"));
	}
}
