// The screens every scene shares (see Scenes.cs): the settings popup and the buttons that open it, the music player's
// sources, the loading screen's blocker, the tester console; the menu's update button and the map's HUD and sections.
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public static partial class Scenes
{
	// 0: what the start-up scene's shared screens hold.
	static void ScreensStart()
	{
		Camera();
		var music = Found<BgMusicManager>();
		foreach (var source in new[] { music.s1, music.s2 })
		{
			source.binding = WelrinorAudioSource.SettingBinding.MUSIC;
			source.GetComponent<AudioSource>().loop = true;
		}
		var loading = Found<WelrinorLoading>();
		Get<GameObject>(loading, "raycastBlocker").SetActive(false);
		Get<GameObject>(Found<WelrinorTesterTool>(), "debugConsole").SetActive(false);
		// The settings popup: its toggles save the setting, its buttons act; the ones Show switches on start hidden.
		var popups = Found<PopupCanvas>();
		var setting = popups.settingUI;
		foreach (var t in new[] { setting.MusicToggle, setting.musicInGameToggle }) t.onValueChanged.AddListener(setting.SetMusicEnable);
		foreach (var t in new[] { setting.SoundToggle, setting.soundInGameToggle }) t.onValueChanged.AddListener(setting.SetSoundEnable);
		setting.NotificationToggle.onValueChanged.AddListener(setting.SetNotificationEnable);
		setting.RecordingToggle.onValueChanged.AddListener(setting.SetRecordingEnable);
		foreach (var go in new[] { setting.ExitButton, setting.GameRestartButton, setting.aimSettingBtn, setting.helpButton }) go.SetActive(false);
		var exit = setting.ExitButton.AddComponent<SettingExitButton>();
		Set(exit, "icons", new[] { Child<Image>(exit, "QuitIcon").gameObject, Child<Image>(exit, "BackIcon").gameObject });
		setting.GameRestartButton.AddComponent<RestartLevelButton>();
		// The aiming panel opens on the popups' canvas, so it stays when the settings close; its options pick a mode.
		Link(setting.aimSettingBtn.AddComponent<AimSettingButton>(), "parent", popups.transform);
		var aim = Resources.Load<GameObject>("Aim-Selection[Off]").AddComponent<AimingController>();
		Persist(Part<Button>(aim, "TapToShoot"), aim, nameof(AimingController.OnClick), true);
		Persist(Part<Button>(aim, "TapAndShoot"), aim, nameof(AimingController.OnClick), false);
		Persist(Part<Button>(aim, "CloseAiming"), aim, nameof(AimingController.Close));
		setting.helpButton.AddComponent<HelpScreenUIButton>().tab = HelpScreenUI.TabType.BALLS;
		// The help screen comes from Resources on each open (its close destroys it).
		Link(Place<HelpScreenUI>(), "content", null);
		var help = Resources.Load<GameObject>("HelpScreenContent").AddComponent<HelpScreenUIContent>();
		Persist(Part<Button>(help, "CloseHelp"), help, nameof(HelpScreenUIContent.Close));
		setting.ContactUs.AddComponent<ContactUsButton>();
		Link(Child<SettingCloseButton>(setting), "myTweener", setting.GetComponent<PlaneTweener>());
		Child<IosRecordingToggle>(setting);
		Child<RestoreButtonIos>(setting);
		Wire(setting.watchIntro, () => loading.ShowLevelLoadingEffect(1));
	}

	// 2: the menu's settings button and update button.
	static void ScreensMenu(HomeCanvas home)
	{
		SettingButton(Child<Button>(home, "settingButton"));
		Wire(Child<Button>(home, "ShowUpdateUI"), home.ShowUpdateUI);
	}

	// 3: the HUD that fades out while scrolling (its top the settings button, its bottom the theme buttons), the sections
	// scaled with the map; the Crown Rush intro (its close), its overlay (its info button, the info's close) and the
	// tourney welcome wait hidden for ShowAdPopup.
	static void ScreensMap(LevelSelectController map, ShowAdPopup popups)
	{
		var hud = Place<HideMapUIOnScroll>();
		var top = Get<TweenMe>(hud, "TopHUD");
		var bottom = Get<TweenMe>(hud, "BottomHUD");
		top.showEffect = bottom.showEffect = TweenMe.ShowEffect.Alpha;
		SettingButton(Child<Button>(top));
		foreach (var c in new Component[] { Found<ThemeButton>(), Found<StarThemeButton>() }) c.transform.SetParent(bottom.transform, false);
		Link(map, "MapCanvas", map.worldManager.transform);
		var intro = Get<CrownRushIntroPopup>(popups, "CrownRushEventPopup").gameObject;
		Wire(Child<Button>(intro, "CloseCrownRushIntro"), () => intro.SetActive(false));
		intro.SetActive(false);
		var overlay = Get<GameObject>(popups, "CrownrushOverlay").GetComponent<CrownrushOverlay>();
		Wire(Child<Button>(overlay, "OnCrownRushInfoClick"), overlay.OnCrownRushInfoClick);
		Wire(Child<Button>(overlay.CrownrushInfo, "CloseCrownRushInfo"), () => overlay.CrownrushInfo.SetActive(false));
		overlay.CrownrushInfo.SetActive(false);
		overlay.gameObject.SetActive(false);
		Get<TourneyWelcomPopupView>(popups, "TourneyWelcomPopupView").PopupContent.SetActive(false);
	}

	// 4, 6: the level's settings button.
	static void ScreensGame(GameSceneController scene) => SettingButton(scene.settingButton);

	// A root object of the scene being built, named after its class.
	static T Found<T>() where T : Component => GameObject.Find(typeof(T).Name).GetComponent<T>();

	static void SettingButton(Button button)
	{
		button.name = "settingButton";
		button.gameObject.AddComponent<PopupTypeButton>().myType = PopupCanvas.PopupType.SETTING;
	}
}
