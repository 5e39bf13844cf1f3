using UnityEngine.Host;
using Xunit;

namespace Meta;

/// <summary>Job 32: the theme screen (Random, the special character, then 1..7) picks the character and the enemy; saved.</summary>
public class ThemeTests : MetaTest
{
	[Fact]
	public void ThePickedCharacterAndEnemyStayAfterARestart()
	{
		StartGame(320);
		string output = Run("wait 3", "scene 3", "wait 2", "click ThemeButton", "wait 1", "call ThemeUI.Next", "call ThemeUI.Next", "call ThemeUI.SelectClicked",
			"call ThemeUI.TabClicked DRAGON", "call ThemeUI.Next", "call ThemeUI.SelectClicked", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		Assert.Equal(CharacterTheme.PlrCharacter_1, BubbleThemeManager.Instance.charTheme);
		Assert.Equal(EnemyTheme.Minion_First, BubbleThemeManager.Instance.dragTheme);

		Restart();
		Assert.Equal(CharacterTheme.PlrCharacter_1, BubbleThemeManager.Instance.charTheme);
		Assert.Equal(EnemyTheme.Minion_First, BubbleThemeManager.Instance.dragTheme);
	}
}
