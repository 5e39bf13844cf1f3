using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Meta;

/// <summary>
/// Job 59: scenery. Animals show with the animals setting on, the weather shows one effect, the frost sits behind pop-ups.
/// Not tested: AnimalAnimator (its Show bool is not readable from outside).
/// </summary>
public class SceneryTests : MetaTest
{
	// Level 1 as the menu's Play opens it for a new player. Animals are on by default; no screen in the code switches them off.
	void PlayLevel()
	{
		StartGame();
		Run("wait 1", "click Play", "wait 4");
	}

	[Fact]
	public void AnUnlockedAnimalWalksWithTheAnimalsSettingOn()
	{
		PlayLevel();
		Assert.True(WelrinorSetting.Instance.userSetting.animalOn);
		Run("wait 13");
		var shown = Object.FindObjectOfType<AnimalWalk>().GetComponentsInChildren<AnimalAnimator>(true).Where(a => a.gameObject.activeSelf).ToList();
		Assert.Single(shown);
		Assert.True(UnlockManager.Instance.IsUnlocked(shown[0].me));
	}

	[Fact]
	public void WeatherShowsOnlyTheChosenEffect()
	{
		PlayLevel();
		var weather = Object.FindObjectOfType<EnvironmentEffects>();
		Assert.DoesNotContain("[host]", Run("call EnvironmentEffects.ShowEffect SNOW"));
		Assert.Equal(new[] { "SNOW" }, weather.effects.Where(e => e.obj.activeSelf).Select(e => e.name.ToString()));

		Assert.DoesNotContain("[host]", Run("call EnvironmentEffects.ShowEffect NONE"));
		Assert.DoesNotContain(weather.effects, e => e.obj.activeSelf);
	}

	[Fact]
	public void FrostSitsBehindTheTopPopUpAndLeavesWhenTheLastCloses()
	{
		StartGame();
		Run("wait 1");
		var canvas = new GameObject("Canvas").transform;
		Transform PopUp(string name) { var p = new GameObject(name, typeof(RectTransform)).transform; p.SetParent(canvas); return p; }
		var first = PopUp("First");
		var second = PopUp("Second");
		var frost = FrostOverlay.Instance;

		frost.ReportOpen(first);
		Run("wait 0.5");
		Assert.True(frost.gameObject.activeInHierarchy);
		Assert.Equal(canvas, frost.transform.parent);
		Assert.Equal(first.GetSiblingIndex() - 1, frost.transform.GetSiblingIndex());
		Assert.Equal(1f, frost.GetComponent<CanvasGroup>().alpha);

		frost.ReportOpen(second);
		Assert.Equal(second.GetSiblingIndex() - 1, frost.transform.GetSiblingIndex());
		frost.ReportClose(second);
		Assert.Equal(first.GetSiblingIndex() - 1, frost.transform.GetSiblingIndex());

		frost.ReportClose(first);
		Run("wait 0.1");
		Assert.True(frost.gameObject.activeSelf);
		Run("wait 0.5");
		Assert.False(frost.gameObject.activeSelf);
		Assert.Null(frost.transform.parent);
	}
}
