using Xunit;

namespace Meta;

/// <summary>Job 29: Crown Rush — a win streak of free boosts for 24 h windows from level 310, if remote config enables it.</summary>
public class CrownRushTests : MetaTest
{
	static CrownRushManager Rush => CrownRushManager.Instance;

	[Fact]
	public void WinsRaiseTheStreakToFiveAndALossResetsIt()
	{
		StartGame(320);
		Assert.True(Rush.IsCrownRushLive());
		Assert.InRange(Rush.GetCrownRemainingTime().TotalHours, 23.9, 24);

		for (int i = 0; i < 6; i++) Rush.CrownRushLevelUP();
		Assert.Equal(5, Rush.GetCurrentLevel());
		Assert.Equal(5, Rush.GetBoostForCurrentLevel().Count);
		Restart();
		Assert.Equal(5, Rush.GetCurrentLevel());

		Rush.CrownRushReset();
		Assert.Equal(0, Rush.GetCurrentLevel());
		Assert.Null(Rush.GetBoostForCurrentLevel());
	}

	[Fact]
	public void NoRushBelowLevel310OrWhenRemoteConfigTurnsItOff()
	{
		StartGame(309);
		Assert.False(Rush.IsCrownRushLive());

		LevelPlayerPrefs.SetMaxUnlockedLevel(320);
		RemoteConfig("enable_icerush", false);
		Rush.CheckForCrownRush();
		Assert.False(Rush.IsCrownRushLive());
		RemoteConfig("enable_icerush", true);
		Rush.CheckForCrownRush();
		Assert.True(Rush.IsCrownRushLive());
	}
}
