using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Tools;

/// <summary>
/// The in-game debug and test tools, run through `call` on their component as a tester's build holds them.
/// The tools worked through OnGUI buttons are in GuiToolTests, the small harnesses in SmallToolTests.
/// Skipped: DebugConsoleManager, TestMogasAPI, TestLinkFriends and DalmelixScoreTest (empty).
/// Editor tools skipped: EditorLoader, EditoVerifyBirdCounting, EditoThemeTester, EditoLevelsDifficultyFixer, EditoErrorCheck,
/// EditoValidateLevelDuplicates, SpriteLoaderEditor, VerifyData, VerifyLocalization (empty); EditorSpawnSprites (runs only
/// in edit mode); FixAllYPosition (lays out its children only when a flag is ticked in the inspector); HideInEditor (hides only in the editor);
/// EditorLevelShuffle (reads levels 2201-2400, which the shipped data lacks, from the editor's project folder under
/// Application.dataPath, and rewrites them there).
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

	bool Logged(string text)
	{
		for (int i = 0; i < 100 && !Log.Contains(text); i++) Run("wait 0.1");
		return Log.Contains(text);
	}

	[Fact]
	public void LambdaTestsAppleSandboxReceiptIsRefused()
	{
		Place<DalmelixLambdaTest>();
		Run("call DalmelixLambdaTest.Correct");
		Assert.True(Logged("Receipt validation failed. IsSuccess:False , Error:Receipt not issued by the store: 1000000046178817"));
		Assert.DoesNotContain("validated successfully", Log);
	}

	[Fact]
	public void LoadTimeCounterLogsTheTimeBetweenStartAndStop()
	{
		Place<LoadTimeCounter>();
		Run("call LoadTimeCounter.StartTime", "wait 2");
		string line = Run("call LoadTimeCounter.StopTime");
		float taken = float.Parse(line.Substring(line.IndexOf("Time taken = ") + 13).Split('\n')[0], System.Globalization.CultureInfo.InvariantCulture);
		Assert.InRange(taken, 1.9f, 2.2f);
	}

	[Fact]
	public void JsonConvertTestKeepsTheSetThroughARoundTrip()
	{
		Place<TestJsonConvert>();
		Run("wait 0.1");
		Assert.Contains("TestJsonConvert: True : After", Log);
		Assert.DoesNotContain("Json convert failed", Log);
	}

	[Fact]
	public void SkillProfilerTestsLogTheSkillOnlyWhenTheirInputsChange()
	{
		var balls = Place<TestWelrinorSkillProfilerBalls>();
		Run("wait 0.5");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log, @"\[1\]: Avg: .* , Used: 3 , Skill = "));
		balls.ballsUsed = 40;
		Assert.Contains(", Used: 40 , Skill = ", Run("wait 0.1"));

		var skill = Engine.CreateSceneObject<TestWelrinorSkillProfilerSkill>("Skill");
		skill.skill = 15;
		Assert.Contains(", Skill: 10 , BallsToAdd = ", Run("wait 0.1"));
	}

	[Fact]
	public void SetSpriterSortingLayerMovesItsSpritesToItsLayerWhenAsked()
	{
		var tool = Engine.CreateSceneObject<SetSpriterSortingLayer>("SetSpriterSortingLayer");
		var sprite = new GameObject("Bird").AddComponent<SpriteRenderer>();
		sprite.transform.SetParent(tool.transform);
		Run("wait 0.1");
		Assert.Equal("Default", sprite.sortingLayerName);

		tool.updateNow = true;
		Run("wait 0.1");
		Assert.Equal("Animals", sprite.sortingLayerName);
		Assert.False(tool.updateNow);
	}

	[Fact]
	public void BuyDialogTestOpensTheBuyDialogForItsItem()
	{
		Place<BuyDialogTest>();
		string price = UM_InAppPurchaseManager.GetProductById("GemLarge").LocalizedPrice;
		Assert.DoesNotContain(price, Run("show"));
		Run("click BuyDialogTest", "wait 0.5");
		Assert.Contains(price, Run("show"));
	}
}
