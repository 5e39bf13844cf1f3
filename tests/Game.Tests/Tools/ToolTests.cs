using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Tools;

/// <summary>
/// The in-game debug and test tools, run through `call` on their component as a tester's build holds them.
/// Skipped: TestLevelsCloudConfig (reached only from OnGUI buttons), the empty Edito*/Editor* shells,
/// DebugConsoleManager and TestMogasAPI (empty), LoadTimeCounter (only logs), TestTourney (its link waits on
/// Firebase's start-up thread; the referral tests cover the link), WelrinorTesterTool (acts only on a device
/// the server config marks as tester, which the stand-in server does not).
/// </summary>
public class ToolTests : Meta.MetaTest
{
	T Place<T>() where T : Component
	{
		StartGame(10);
		Run("wait 1");
		return Engine.CreateSceneObject<T>(typeof(T).Name);
	}

	[Fact]
	public void TestLevelsUnlocksLevelsUpToItsSettingAndLocksThemAll()
	{
		var tool = Place<TestLevels>();
		tool.unlock = true;
		tool.unlockTill = 40;
		Run("wait 1");
		Assert.Equal(40, UnlockManager.Instance.MaxLevelUnlocked);
		Assert.Equal(100, LevelPlayerPrefs.GetScore(40));

		Engine.CreateSceneObject<TestLevels>("TestLevels").lockAll = true;
		Run("wait 1");
		Assert.Equal(1, UnlockManager.Instance.MaxLevelUnlocked);
		Assert.Equal(0, LevelPlayerPrefs.GetScore(40));
	}

	[Fact]
	public void TestButtonPutsTheGameInTestModeFromItsSavedSwitch()
	{
		WelrinorPlayerPrefs.SetBool("test", true);
		try
		{
			Place<TestButton>();
			Run("wait 0.1");
			Assert.True(AppConfig.TEST);
		}
		finally { AppConfig.TEST = false; }
	}

	[Fact]
	public void TourneyConsoleClearsItsOutputAndShowsTheServersAnswer()
	{
		var console = Place<TourneyConsole>();
		console.OutputText.text = "old";
		Run("call TourneyConsole.TourneyInfo", "wait 2");
		Assert.Contains("\"Status\":0", console.OutputText.text);
	}
}
