using UnityEngine.Host;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace UI;

/// <summary>Texts read for the chosen language and the language screen (job 47).</summary>
public class LocalizationTests : Flow.FlowTest
{
	[Fact]
	public void ChoosingALanguageOnTheLanguageScreenChangesTheShownTexts()
	{
		StartGame();
		Run("click LanguageUIButton", "wait 1", "click buttonPrefab(Clone) 2", "wait 1");
		Assert.Null(Engine.FindActive("LanguageUIContent"));

		// The quit dialog in German; its question has no German text and falls back to English.
		string quit = Run("key Escape", "wait 1", "show");
		Assert.Contains("Ja: Ja", quit);
		Assert.Contains("Message: Do you want to quit the game?", quit);

		Restart();
		Assert.Contains("CurrentLanguage: Deutsch", Run("show"));
	}

	[Fact]
	public void AnUnknownLanguageIsIgnored()
	{
		TextStrings.Instance.Initialize("FR");
		Assert.Equal("Oui", TextStrings.Get(rowIds.ID_YES));

		TextStrings.Instance.Initialize("XX");
		Assert.Equal("FR", TextStrings.Instance.LanguageCode);
	}
}
