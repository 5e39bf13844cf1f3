using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;
using rowIds = Google2u.Localization.rowIds;

namespace UI;

/// <summary>Texts read for the chosen language and the language screen (issue 11, job 47).</summary>
public class LocalizationTests : GameTest
{
	[Fact]
	public void ChoosingALanguageOnTheLanguageScreenChangesTheShownTexts()
	{
		Boot();
		Run("wait 3");
		var label = Engine.CreateSceneObject("PlayLabel", typeof(Text), typeof(G2UText)).GetComponent<G2UText>();
		label.rowId = rowIds.ID_PLAY.ToString();
		label.Refresh();
		Assert.Equal("Play", label.Get());

		Run("click LanguageUIButton", "wait 1");
		var german = Object.FindObjectsOfType<LanguageButton>().Single(b => b.value == "DE");
		german.GetComponent<Button>().OnPointerClick(new PointerEventData(EventSystem.current));
		Run("wait 1");

		Assert.Equal("Spielen", label.Get());
		Assert.Contains("CurrentLanguage: Deutsch", Run("show"));
		Assert.Null(Engine.FindActive("LanguageUIContent"));

		Engine.Reset();
		Assert.Equal("DE", TextStrings.Instance.LanguageCode);
	}

	[Fact]
	public void AMissingTextFallsBackToEnglishAndAnUnknownLanguageIsIgnored()
	{
		var english = Google2u.Localization.Instance.GetRow(rowIds.ID_EXIT_DIALOG).GetStringData("EN");
		TextStrings.Instance.Initialize("FR");

		Assert.Equal("Oui", TextStrings.Get(rowIds.ID_YES));
		Assert.False(string.IsNullOrEmpty(english));
		Assert.Equal(english, TextStrings.Get(rowIds.ID_EXIT_DIALOG));

		TextStrings.Instance.Initialize("XX");
		Assert.Equal("FR", TextStrings.Instance.LanguageCode);
	}
}
