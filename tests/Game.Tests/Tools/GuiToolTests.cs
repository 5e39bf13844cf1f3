using System;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Tools;

/// <summary>
/// The debug tools a tester works through OnGUI buttons: dropped into the running game with the start's `add`,
/// their buttons pressed with `gui` and their fields filled with `type`.
/// </summary>
public class GuiToolTests : Meta.MetaTest
{
	void Add(string tool)
	{
		StartGame(10);
		Run("wait 3", "add " + tool);
	}

	[Fact]
	public void TestLevelsWindowAddsCoinsUnlocksLevelsAndCloses()
	{
		Add("TestLevels");
		Assert.Contains("no GUI button", Run("gui Add Coins"));
		Run("gui ^", "wait 0.1", "type 2 500", "gui Add Coins");
		Assert.Equal(500, ItemManager.Gems);

		Run("type 1 5", "gui Unlock +");
		Assert.Equal(15, UnlockManager.Instance.MaxLevelUnlocked);

		Run("gui Close", "wait 0.1");
		Assert.Equal(new[] { "^" }, Engine.GuiDrawn());
	}

	[Fact]
	public void TestButtonSwitchesToTestModeAndUnlocksEveryLevel()
	{
		Add("TestButton");
		try
		{
			Run("gui REAL", "wait 0.1");
			Assert.True(AppConfig.TEST);
			Assert.True(WelrinorPlayerPrefs.GetBool("test", false));
			Assert.Equal(6000, UnlockManager.Instance.MaxLevelUnlocked);
			Assert.Equal(new[] { "TEST" }, Engine.GuiDrawn());
		}
		finally { AppConfig.TEST = false; }
	}

	[Fact]
	public void TestUnlockUIOpensTheUnlockPopupForAPickedDragon()
	{
		Add("TestUnlockUI");
		Run("gui Dragon", "wait 1");
		Assert.True(UnlockUI.Instance.myTweener.gameObject.activeSelf);
		Assert.Contains("Unlocking Dragon: ", Log);
	}

	[Fact]
	public void TestScreenshotTogglesThePhotoPopup()
	{
		Add("TestScreenshot");
		var tweener = PhotoUI.Instance.myTweener.gameObject;
		Run("gui Photo", "wait 1");
		Assert.True(tweener.activeInHierarchy);
		Run("gui Photo", "wait 2");
		Assert.False(tweener.activeInHierarchy);
	}

	[Fact]
	public void TestPlayerPrefsWipesThePrefsAndWritesItsThousandScores()
	{
		Add("TestPlayerPrefs");
		PlayerPrefs.SetString("kept", "no");
		Run("gui PlayerPrefs");
		Assert.False(PlayerPrefs.HasKey("kept"));
		Assert.InRange(PlayerPrefs.GetInt("sco999"), 1, 99);
		Assert.Contains("[Warning] False : ", Log);
	}

	[Fact]
	public void TestLevelsCloudConfigLoadsLocalThenCloudLevels()
	{
		Services.ServicesTests.ServeLevels(2, 999);
		try
		{
			Add("TestLevelsCloudConfig");
			Run("gui TestLocalNow");
			Assert.Equal(590, GlobalData.LevelConfigDataMap[1].StarOneScore);
			Assert.True(LevelsConfigDownloader.Instance.CanLoadFromCloud);

			Run("gui TestCloudnow", "wait 1");
			Assert.Equal(999, GlobalData.LevelConfigDataMap[1].StarOneScore);
		}
		finally { Services.ServicesTests.ServeAsShipped(Services.ServicesTests.LevelsCsv); }
	}

	[Fact]
	public void BgMusicTestPlaysTheWinClip()
	{
		Add("BgMusicTest");
		var music = WelrinorSingletonSafe<BgMusicManager>.Instance;
		Run("gui Win", "wait 2");
		var playing = music.s1.clip == music.winClips[0] ? music.s1 : music.s2;
		Assert.Equal(music.winClips[0], playing.clip);
		Assert.True(playing.volume > 0);
	}

	[Fact]
	public void TestUnbiasedTimeShowsTheTimeNow()
	{
		Add("TestUnbiasedTIme");
		Run("wait 0.1");
		Assert.Equal(2, Engine.GuiDrawn().Count);
		Assert.InRange(DateTime.Parse(Engine.GuiDrawn()[0]), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
	}
}
