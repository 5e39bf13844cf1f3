using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.Host;
using UnityEngine.UI;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Meta;

/// <summary>Jobs 33–35: unlocks and "what's next", total stars, map achievement boxes.</summary>
public class ProgressTests : MetaTest
{
	static UnlockManager Unlocks => UnlockManager.Instance;

	[Fact]
	public void WhatsNextShowsTheNextUnlockAboveTheHighestLevel()
	{
		ObscuredPrefs.SetBool(DalmelixTourneyManager.TOURNEY_UNLOCK_KEY, true);
		StartGame(50);
		string output = Run("wait 3", "scene 3", "wait 2", "click WhatsNextButton", "wait 1");
		Assert.False(output.Contains("[host]"), output);
		Assert.Equal(BoostType.Splash, UnlockUI.Instance.boostItem.me);
		Assert.True(UnlockUI.Instance.myTweener.gameObject.activeSelf);
	}

	[Fact]
	public void GatesOpenEveryTwentyLevelsAndBoostsAtTheirLevel()
	{
		StartGame(41);
		Assert.True(Unlocks.IsGateUnlocked(1));
		Assert.False(Unlocks.IsGateUnlocked(2));
		Assert.False(Unlocks.IsGateUnlocked(-1));
		Assert.True(Unlocks.IsUnlocked(BoostType.Arrow));
		Assert.False(Unlocks.IsUnlocked(BoostType.Splash));
		Assert.Equal(BoostType.Splash, Unlocks.ToUnlockBoost(56));
	}

	[Fact]
	public void TotalStarsCountTheBestScoreOfEachLevel()
	{
		LevelPlayerPrefs.SetScore(1, 3000);
		LevelPlayerPrefs.SetScore(1, 600);
		LevelPlayerPrefs.SetScore(2, 1600);
		StartGame(3);
		Run("wait 3");
		Assert.Equal("5/9", UnityEngine.Object.FindObjectOfType<TotalStarsCounter>().Get());
	}
}
