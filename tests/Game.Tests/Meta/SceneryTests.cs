using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Meta;

/// <summary>
/// Job 59: scenery. Animals follow the saved animals setting, the weather shows one effect, the frost sits behind pop-ups.
/// Not tested: AnimalWalk (no animal is a walking one), AnimalAnimator (its Show bool is not readable from outside).
/// </summary>
public class SceneryTests : MetaTest
{
	void AnimalsOff()
	{
		StartGame();
		WelrinorSetting.Instance.userSetting.animalOn = false;
		Restart();
		Run("wait 1");
	}

	[Fact]
	public void AnimalSceneryShowsOnlyWhileTheAnimalsSettingIsOn()
	{
		StartGame();
		Run("wait 1");
		var shown = Engine.CreateSceneObject<AnimalSettingVisibility>("Animals");
		Run("wait 0.1");
		Assert.True(shown.gameObject.activeSelf);

		AnimalsOff();
		var hidden = Engine.CreateSceneObject<AnimalSettingVisibility>("Animals");
		Run("wait 0.1");
		Assert.False(hidden.gameObject.activeSelf);
	}

	[Fact]
	public void AnimalIconHidesWhenAnimalsAreOff()
	{
		AnimalsOff();
		var icon = Engine.CreateSceneObject<AnimalItem>("Bg_Creature_1");
		Run("wait 0.1");
		Assert.False(icon.gameObject.activeSelf);
	}

	[Fact]
	public void AnimalIconForALockedAnimalHidesWhenOnlyUnlockedOnesShow()
	{
		StartGame();
		Run("wait 1");
		var icon = Engine.CreateSceneObject<AnimalItem>("Bg_Creature_4");
		icon.me = Animals.Bg_Creature_4;
		Assert.False(UnlockManager.Instance.IsUnlocked(Animals.Bg_Creature_4));
		foreach (bool unlockedOnly in new[] { false, true })
		{
			icon.unlockedOnly = unlockedOnly;
			icon.gameObject.SetActive(false);
			icon.gameObject.SetActive(true);
			Assert.Equal(!unlockedOnly, icon.gameObject.activeSelf);
		}
	}

	[Fact]
	public void WeatherShowsOnlyTheChosenEffect()
	{
		StartGame();
		Run("wait 1");
		var weather = Engine.CreateSceneObject<EnvironmentEffects>("EnvironmentEffects");
		weather.effects = new[] { EnvironmentEffects.EffectName.RAIN, EnvironmentEffects.EffectName.SNOW }
			.Select(n => new EnvironmentEffects.Effect { name = n, obj = new GameObject(n.ToString()) }).ToArray();
		Assert.DoesNotContain("[host]", Run("call EnvironmentEffects.ShowEffect SNOW"));
		Assert.False(weather.effects[0].obj.activeSelf);
		Assert.True(weather.effects[1].obj.activeSelf);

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
