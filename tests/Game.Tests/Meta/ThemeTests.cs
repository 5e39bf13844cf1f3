using UnityEngine.Host;
using Xunit;

namespace Meta;

/// <summary>Job 32: the theme screen picks the player character and the enemy; the choice is saved.</summary>
public class ThemeTests : MetaTest
{
	[Fact]
	public void ThePickedCharacterAndEnemyStayAfterARestart()
	{
		StartGame(320);
		string output = Run("wait 1", "call ThemeUI.Show", "wait 1", "call ThemeUI.Next", "call ThemeUI.SelectClicked",
			"call ThemeUI.TabClicked DRAGON", "call ThemeUI.Next", "call ThemeUI.SelectClicked", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		var character = BubbleThemeManager.Instance.charTheme;
		var enemy = BubbleThemeManager.Instance.dragTheme;
		Assert.NotEqual(CharacterTheme.Random, character);
		Assert.NotEqual(EnemyTheme.Random, enemy);

		Restart();
		Assert.Equal(character, BubbleThemeManager.Instance.charTheme);
		Assert.Equal(enemy, BubbleThemeManager.Instance.dragTheme);
	}
}
