using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Welrinor.Dalmelix.API;
using Xunit;

namespace Tools;

/// <summary>
/// The small test harnesses, dropped into the game with the start's `add` (on a named object where they work on
/// its components). LTTest is left out: it only calls Show(1) on its MoveMe children, as the gift fly-in LibraryTests covers does. TestAnimations
/// is left out: the engine's Animator keeps its state for no reader.
/// </summary>
public class SmallToolTests : Meta.MetaTest
{
	[Fact]
	public void TestDummyPromptsForARatingAfterASecond()
	{
		StartGame();
		Run("wait 3", "add TestDummy", "wait 0.5");
		Assert.Null(Object.FindObjectOfType<RateDialogUI>());
		Run("wait 1");
		Assert.NotNull(Object.FindObjectOfType<RateDialogUI>());
	}

	[Fact]
	public void TestStopCoroutinesStopsEveryLoopWhenDisabled()
	{
		Run("add TestStopCoroutines");
		var tool = Object.FindObjectOfType<TestStopCoroutines>();
		Assert.Contains("1 --- Cor ", Run("wait 0.1"));
		tool.enabled = false;
		Assert.DoesNotContain("--- Cor ", Run("wait 0.1"));
		tool.enabled = true;
		Assert.Contains("2 --- Cor ", Run("wait 0.1"));
	}

	[Fact]
	public void TestLoadTimeAndPrintPositionLogWhatTheyMeasure()
	{
		string output = Run("add TestLoadTime", "add PrintPosition");
		Assert.True(output.IndexOf("-- STARTED AWAKE ----") < output.IndexOf("-- STARTED START ----"));
		Assert.Contains("[Error] PrintPosition :  Screen[" + Screen.height + "x" + Screen.width + "]: (0.0, 0.0, 0.0)", output);
	}

	[Fact]
	public void JsonTestReadsTheSavedObject()
	{
		PlayerPrefs.SetString("ttt", "{\"val3\":\"x\",\"obj1\":{\"val1\":\"y\"}}");
		Assert.Contains("Read val = [MyObj3: val3=x, obj1=[MyObj1: val1=y], obj2=[MyObj2: val2=val2]]", Run("add JsonTest"));
	}

	[Fact]
	public void TourneyStubAnswersTheTourneyPopupsTestRequests()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(DalmelixTourneyManager.TOURNEY_UNLOCK_KEY, true);
		StartGame(50);
		Run("wait 2", "scene 3", "wait 3");
		var tourney = DalmelixTourneyManager.Instance;
		tourney.LocalTourneyData.LastActiveTourneyRequestTime = System.DateTime.MinValue; // the last fetch is 90 s old
		Run("call TourneyPopup.TestTourneyStub", "wait 1");
		Assert.True(tourney.TestFromStub);
		Assert.Equal("Player4821", tourney.LocalTourneyData.PlayerName);
		Assert.True(tourney.LocalTourneyData.Tournies.ContainsKey("T1"));
	}

	[Fact]
	public void TestTourneyCreatesTheInviteLink()
	{
		StartGame();
		Run("wait 3");
		Run("add TestTourney");
		// The link is made once Firebase is up.
		var links = WelrinorSingleton<ValbeNex.ValbeNexDynamicLinks>.Instance;
		Assert.True(Social.SocialTest.Until(() => links.GetDynamicLink().StartsWith("https://")));
		string link = links.GetDynamicLink();
		Assert.Contains("TestTourney.CreateDynamicLink -> " + link, Run("call TestTourney.CreateDynamicLink"));
	}

	[Fact]
	public void ADeviceTheServerListsAsTesterOpensTheDebugConsoleByPickingGermanArabicFrench()
	{
		string adv = null;
		Application.RequestAdvertisingIdentifierAsync((id, tracking, error) => adv = id);
		System.IO.File.WriteAllText(System.IO.Path.Combine(DataDir, "server.json"), "{\"Testers\":[\"" + adv + "\"]}");
		StartGame();
		Run("wait 12");
		// The language screen lists English, Deutsch, Français, العربية ...
		void Pick(int n) => Run("click LanguageUIButton", "wait 1", "click buttonPrefab(Clone) " + n, "wait 1");
		Pick(4); Pick(2); Pick(3);
		Assert.False(WelrinorTesterTool.Instance.IsTester);
		Assert.DoesNotContain("debugConsole", Run("show"));

		Pick(2); Pick(4); Pick(3);
		Assert.True(WelrinorTesterTool.Instance.IsTester);
		Assert.Contains("debugConsole", Run("show"));
	}

	[Fact]
	public void NeverlandPreRollTKeyFliesFiveSilverKeys()
	{
		StartGame(30);
		Run("wait 2", "scene 3", "wait 3", "click NeverlandButton", "wait 2");
		Assert.Contains("silverKeyText: 0/20", Run("show"));
		Run("key T", "wait 6");
		Assert.Contains("silverKeyText: 5/20", Run("show"));
	}
}
