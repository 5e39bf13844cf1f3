using UnityEngine.Host;
using Xunit;

namespace UI;

/// <summary>The start's `click` on the game's buttons (issue 3) and their double-tap guard.</summary>
public class ButtonTests : GameTest
{
	[Fact]
	public void ClickFiresAButtonOnlyWhileItIsInteractable()
	{
		Boot();
		Run("wait 3");
		var button = Engine.FindActive("LanguageUIButton").GetComponent<LanguageUIButton>();
		int clicks = 0;
		button.AddOnClick(() => clicks++);

		Run("click LanguageUIButton");
		Assert.Equal(1, clicks);
		Assert.NotNull(Engine.FindActive("LanguageUIContent"));

		// Locked for a second against double taps.
		Run("click LanguageUIButton");
		Assert.Equal(1, clicks);
		Run("wait 1.1", "click LanguageUIButton");
		Assert.Equal(2, clicks);

		// Switched off during the lock, it stays off after it.
		button.IsInteractable = false;
		Run("wait 1.1", "click LanguageUIButton");
		Assert.Equal(2, clicks);
	}
}
