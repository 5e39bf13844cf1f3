using System.Linq;
using UnityEngine;
using Welrinor;
using Xunit;

namespace Flow;

/// <summary>Jobs 2, 4, 5, 6 and 7: intro comic, scene transitions, the level map, starting a level, map pop-ups.</summary>
public class FlowTests : FlowTest
{
	static bool Active(string name) => GameObject.Find(name) != null;

	[Fact]
	public void IntroComicPlaysItsFramesThenItsButtonOpensTheMenu()
	{
		StartGame();
		Run("click settingButton", "wait 1", "click watchIntro", "wait 20");
		Assert.Equal(1, Scene);
		Assert.False(Active("goToMenuButton"));

		Run("wait 20", "click goToMenuButton", "wait 3");
		Assert.Equal(2, Scene);
	}

	[Fact]
	public void SkippingTheComicFramesReachesItsEndAtOnce()
	{
		StartGame();
		Run("scene 1", "wait 2.5", "click skipButton", "wait 1.2", "click skipButton", "wait 1.2", "click skipButton", "wait 2");
		Assert.True(Active("goToMenuButton"));
		Assert.False(Active("skipButton"));
	}

	[Fact]
	public void TransitionBlocksInputWhileTheSceneLoadsThenClears()
	{
		StartGame();
		var loading = WelrinorLoading.Instance;
		Assert.False(Active("raycastBlocker"));

		Run("call WelrinorLoading.ShowLevelLoadingEffect 3");
		Assert.False(loading.IsSnowFlakeHidden());
		Assert.True(Active("raycastBlocker"));

		Run("wait 3");
		Assert.Equal(3, Scene);
		Assert.NotEmpty(MapWorldManager.Instance.worlds);
		Assert.True(loading.IsSnowFlakeHidden());
		Assert.False(Active("raycastBlocker"));
	}

	[Fact]
	public void ASecondPlayPressDuringTheTransitionDoesNotLoadTheLevelAgain()
	{
		StartGame();
		Assert.Single(Run("click Play", "click Play", "wait 3").Split('\n'), l => l.Contains("level_start level_name=0001"));
	}

	static bool PlayDialogShown => Object.FindObjectOfType<LevelSelectController>().preLevelPopup.gameObject.activeInHierarchy;

	static SelectLevel Button(int level) => Object.FindObjectsOfType<SelectLevel>().Single(b => b.ID == level);

	// The start's click on the map's button of that level.
	static string Click(int level) => "click SelectLevel " + (UnityEngine.Host.Engine.ActiveObjects().Where(g => g.name == "SelectLevel").ToList().FindIndex(g => g.GetComponent<SelectLevel>().ID == level) + 1);

	[Fact]
	public void MapShowsLevelsUpToTheHighestUnlockedAndOnlyThoseOpenThePlayDialog()
	{
		StartGame(5);
		Run("click Play", "wait 3");
		Assert.Equal(3, Scene);
		Assert.True(Button(5).IsInteractable);
		Assert.False(Button(6).IsInteractable);

		Run(Click(6), "wait 1");
		Assert.False(PlayDialogShown);

		Run(Click(5), "wait 1");
		Assert.True(PlayDialogShown);
		Assert.Equal(5, LevelSelectController.QueuedLevel);

		// A finger held on the map scrolls it: the HUD (its buttons) fades out until the finger lifts.
		var hud = GameObject.Find("TopHUD").GetComponent<CanvasGroup>();
		Run("click ClosePlayDialog", "wait 1", "touch 540 900", "wait 1");
		Assert.Equal(0f, hud.alpha);
		Run("release 540 900", "wait 1");
		Assert.Equal(1f, hud.alpha);
	}

	[Fact]
	public void WinningTheTopLevelAtASectionsEndFliesItsStarsToTheTourneyAndTheNextLevelStillPlays()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(Welrinor.Dalmelix.API.DalmelixTourneyManager.TOURNEY_UNLOCK_KEY, true);
		StartGame(200);
		// The level's own button (it records the map's last visit, where the moves after the win start).
		Run("click Play", "wait 3");
		Run(Click(200), "wait 1", "click PlayGame", "wait 3");
		Assert.Equal(200, GlobalData.GetCurrentLevel());
		CloseLevelHelp();
		WinWithOneShot();
		int from = Log.Length, flown = 0;
		System.Action star = () => flown++;
		MoveMeToTourney.AnimationFinish += star;
		try { Run("click CloseWinMenu", "wait 12"); }
		finally { MoveMeToTourney.AnimationFinish -= star; }
		Assert.DoesNotContain("Exception", Log.Substring(from));
		Assert.Equal(LevelPlayerPrefs.GetStar(200), flown);

		Run(Click(201), "wait 1", "click PlayGame", "wait 3");
		Assert.Equal(4, Scene);
		Assert.Equal(201, GlobalData.GetCurrentLevel());
	}

	[Fact]
	public void PlayDialogSpendsALifeAndStartsTheLevelOrOpensTheLifeShopWithoutLives()
	{
		StartGame(5);
		Run("click Play", "wait 3");
		int lives = ItemManager.Lifes;
		Run(Click(4), "wait 1", "click PlayGame", "wait 3");
		Assert.Equal(4, Scene);
		Assert.Equal(4, GlobalData.GetCurrentLevel());
		Assert.Equal(lives - 1, ItemManager.Lifes);

		ItemManager.Instance.SpendLife(ItemManager.Lifes);
		Run("call GameSceneController.GoToHomeScene", "wait 3");
		Run(Click(4), "wait 1", "click PlayGame", "wait 1");
		Assert.Equal(3, Scene);
		Assert.True(PopupCanvas.Instance.buyLifeUI.gameObject.activeSelf);
	}

	[Fact]
	public void WinningLevel14ThenBackOnTheMapShowsTheSpinWheelPopupInsteadOfThePlayDialog()
	{
		StartGame(14);
		GlobalData.SetCurrentLevel(14);
		Run("scene 4", "wait 3");
		CloseLevelHelp();
		WinWithOneShot();
		int from = Log.Length;

		Run("click CloseWinMenu", "wait 5");
		Assert.Equal(3, Scene);
		Assert.Contains("Dialog: " + TextStrings.Get(Google2u.Localization.rowIds.ID_MAGIC_WHEEL), Log.Substring(from));
		Assert.DoesNotContain("at ShowAdPopup.", Log.Substring(from));
		Assert.False(PlayDialogShown);
	}
}
