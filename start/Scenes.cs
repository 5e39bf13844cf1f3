// The scene list: what each build index holds, as the game's code says (see README.md).
// Objects are named after their class; buttons the scene wires are named after the method they call.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Welrinor;

public static partial class Scenes
{
	public static void Register()
	{
		// 0: the start-up and the prefabs the game expects "dragged in the first scene" (WelrinorSingletonSafe).
		Engine.RegisterScene(0, "Start", () =>
		{
			Place<AppManager>();
			Place<BgMusicManager>().winClips = new[] { Resources.Load<AudioClip>("WinClip") };
			Roots(typeof(BaseManager), typeof(WelrinorToast),
				typeof(SpineLoader), typeof(CharactersUI), typeof(FBConnectUI), typeof(GameUpdateUIV2),
				typeof(GlobalCoinsUI), typeof(LanguagePopup), typeof(PhotoUI),
				typeof(RateDialog), typeof(UpdateUI), typeof(WelrinorTesterTool),
				typeof(BubbleHolder), typeof(GameSceneLoader), typeof(TutorialOverlay));
			// A pack's buy dialog: a background whose sprite the pack's theme picks (blank placeholders for the art).
			Link(Place<WelrinorDialog>(), "packParts", Engine.CreatePrefab("PackBackground").GetComponent<PackThemeItem>().gameObject);
			var howToPlay = Place<HowToPlayHelp>();
			howToPlay.howToPlay.rowId = "ID_HOW_TO_PLAY";
			Wire(Child<Button>(howToPlay.myTweener, "CloseHowToPlay"), howToPlay.Close);
			Place<UnlockUI>().titleText.rowId = "ID_UNLOCKED";
			BuyBoostItems(Place<BoostDialogUI>());
			// The theme screen's character stands on a panel that tweens in.
			var theme = Place<ThemeUI>();
			Link(theme, "skeletonGraphicsAnim", Child<Spine.Unity.SkeletonGraphic>(Child<TweenMe>(theme, "Character")));
			var loading = Place<WelrinorLoading>();
			var clips = Get<AnimationEventListener>(loading, "animEventList").gameObject.AddComponent<ClipEvents>();
			Link(loading, "animCtrl", clips.gameObject.AddComponent<Animator>());
			clips.clips["Trans-Begins"] = (WelrinorLoading.SNOWFLAKES_START_TIME, "AnimationEvent", 0);
			clips.clips["Trans-End"] = (WelrinorLoading.SNOWFLAKES_EXIT_TIME, "AnimationEvent", 1);
			Place<CrossPromoUI>(typeof(PlaneTweener));
			// Per-scene content switched on in the menu, the map or the game.
			foreach (WelrinorSceneActivator.LevelEnum level in Enum.GetValues(typeof(WelrinorSceneActivator.LevelEnum)))
			{
				var activator = Engine.CreateSceneObject("WelrinorSceneActivator" + level, typeof(WelrinorSceneActivator)).GetComponent<WelrinorSceneActivator>();
				activator.myLevel = level;
				activator.content = new[] { Child<Transform>(activator, "Content").gameObject };
			}
			var popups = Place<PopupCanvas>();
			var lb = Child<MogasLBCanvas>(popups, typeof(PlaneTweener));
			Link(popups, "mogasLeaderboardPlane", lb.GetComponent<PlaneTweener>());
			Link(popups, "buyLifeUI", Child<BuyLifeUI>(popups, typeof(PlaneTweener)));
			MapWindows(popups);
			Child<WelrinorText>(lb.friendPrefab.star, "Level", typeof(Text));
			Child<Image>(lb.friendPrefab.star, "Message");
			Persist(lb.friendPrefab, lb.friendPrefab, nameof(MogasLBFriendUI.FriendClicked));
			var shop = Place<ShopUI>();
			shop.hostSkeletons = new[] { Child<Spine.Unity.SkeletonGraphic>(shop, "Host1"), Child<Spine.Unity.SkeletonGraphic>(shop, "Host2") };
			var social = Place<SocialRewardsUI>();
			Child<CollectReward>(social, typeof(TweenMe));
			foreach (RewardAction a in Enum.GetValues(typeof(RewardAction))) Child<SocialRewardActionButton>(social, a.ToString()).action = a;
			var sprites = Place<SpriteLoader>();
			sprites.levelSprites = new[] { new SpriteLoader.LevelButtonThemeSet { buttonPrefab = LevelButtonPrefab() } };
			sprites.itemSprites.levelUp = new Sprite[3];
			Place<ViewManager>().gameViewsLoop = new[] { new GameViewLoop { bgSprite = "upper-beach", bgMusic = "Farm12" } };
			ShopAndWindows(shop);
			ScreensStart();
		});

		// 1: the intro comic; its last frame's button goes on to the menu.
		Engine.RegisterScene(1, "Comic", () =>
		{
			Camera();
			var comic = Place<ComicStripsManager>();
			Set(comic, "comicSprites", Enumerable.Range(1, 3).Select(i => Child<Transform>(comic, "Frame" + i).gameObject).ToArray());
			Set(comic, "finalPos", Enumerable.Range(1, 3).Select(i => Child<Transform>(comic, "FramePos" + i)).ToArray());
			foreach (var f in new[] { "versusBG", "goodGuys", "badGuys", "actionImage", "rotatingBG", "skipButton", "goToMenuButton" })
				Get<GameObject>(comic, f).SetActive(false);
			Wire(Get<GameObject>(comic, "skipButton"), comic.BtnSkipDelay);
			Wire(Get<GameObject>(comic, "goToMenuButton"), comic.KillScene);
		});

		// 2: the menu.
		Engine.RegisterScene(2, "Menu", () =>
		{
			Camera();
			var home = Place<HomeCanvas>();
			Wire(Child<Button>(home.loginMenu, "Play"), home.Play);
			Wire(Get<GameObject>(home, "FbLoginButton"), home.FbLogin);
			Wire(Get<GameObject>(home, "fBInfoButton"), home.ShowFbConnectInfo);
			Children(home, typeof(FbSettingButton), typeof(GooglePlayGamesButton), typeof(LeaderboardButton), typeof(AchievementsButton),
				typeof(LanguageUIButton), typeof(ContactUsButton), typeof(CharacterThemeIcon), typeof(ChristmasTime),
				typeof(ChristmasSpecial), typeof(EnglishOnly), typeof(ImageLocalization));
			Child<CurrentLanguage>(home, typeof(Text));
			ChristmasGift(home);
			Place<QuitGame>();
			ScreensMenu(home);
		});

		// 3: the level map; its sections are the additive scenes MapWorld001..025, loaded by name.
		Engine.RegisterScene(3, "Map", () =>
		{
			Camera();
			var map = Place<LevelSelectController>(typeof(TouchScroller));
			var play = map.preLevelPopup;
			Link(play, "tween", play.gameObject.AddComponent<PlaneTweener>());
			Set(play, "highestStars", Enumerable.Range(1, 3).Select(i => Child<Transform>(play, "Star" + i).gameObject).ToArray());
			Child<Transform>(Get<MoveMeManipulated>(play, "lifeSpawnerIcon"), "Heart");
			Wire(Child<Button>(play, "PlayGame"), play.PlayGame);
			Wire(Child<Button>(play, "ClosePlayDialog"), play.ClosePlayDialog);
			CrownRushMap(play);
			var boostButtons = Enum.GetValues(typeof(BoostType)).Cast<BoostType>().Where(b => b.IsPreLevelBoost() && !b.IsNeverlandBoost())
				.Select(b => { var button = Child<BoostButton>(Child<Image>(play, "Slot" + b), b.ToString()); button.myBoost = b; return button; }).ToArray();
			Set(play, "preLevelBoostsBtn", boostButtons);
			// A boost button is an image inside an image.
			foreach (var button in play.GetComponentsInChildren<BoostButton>(true))
				foreach (var t in new[] { button.transform, button.transform.parent }) if (!t.GetComponent<Image>()) t.gameObject.AddComponent<Image>();
			// Crown Rush awards its power-ups on the dialog's own boost buttons; a power-up's selection image is its button's tick.
			var crown = Get<CrownRushView>(play, "CrownRushView");
			foreach (var (part, boost) in new[] { ("ThunderPowerUp", BoostType.ThunderBubble), ("SplashPowerup", BoostType.Splash), ("ArrowPowerup", BoostType.Arrow) })
			{
				var button = boostButtons.Single(b => b.myBoost == boost);
				Link(crown, part + "Button", button);
				Get<Image>(crown, part + "SelectionImage").transform.SetParent(button.selectedObj.transform, false);
			}
			// The map's buttons and pop-ups that ShowAdPopup drives; the Neverland dialog comes from Resources on click.
			var popups = new GameObject("ShowAdPopup", typeof(ShowAdPopup)).GetComponent<ShowAdPopup>();
			var neverland = Place<NeverlandButton>();
			Link(neverland, "neverlandPreRollUI", null);
			Set(popups, "neverlandButton", neverland);
			var gift = Place<LocalGiftUI>(typeof(Button));
			Wire(gift, gift.ButtonClicked);
			// Its countdown text sits on a panel of its own, which hides when the gift is ready.
			Get<UnicodeManualText>(gift, "timerText").transform.SetParent(Child<Transform>(gift, "GiftTimer"), false);
			// The treasure window (it already refers to the button it sits under) holds three boxes; a box's button opens it.
			var treasure = Get<FreeGiftUI>(gift, "freeGiftUI");
			var plane = treasure.gameObject.AddComponent<PlaneTweener>();
			plane.showEffect = TweenMe.ShowEffect.Scale0to1;
			Link(treasure, "tween", plane);
			treasure.gameObject.SetActive(false);
			Get<System.Collections.Generic.List<GiftBox>>(treasure, "giftBoxes").AddRange(Enumerable.Range(1, 3).Select(i =>
			{
				var box = Child<GiftBox>(treasure, "GiftBox" + i);
				Link(box, "freeGiftUI", treasure);
				Box(box);
				return box;
			}));
			Set(popups, "localGiftUI", gift);
			Set(popups, "spinWheelButton", Place<SpinWheelButton>());
			Set(popups, "totalStarButton", Place<TotalStarButton>());
			// The tournament views refer to one another.
			var tourney = Place<TourneyPopup>();
			tourney.NormalTourneyName.rowId = "ID_TOURNEY";
			tourney.PremiumTourneyName.rowId = "ID_TOURYEY_VIP";
			var reward = Place<TourneyRewardPopupView>();
			var tourneyButton = Place<TourneyButton>();
			var welcome = Place<TourneyWelcomPopupView>();
			Link(tourney.PlayerNameChangePopup, "TourneyPopup", tourney);
			Link(tourney.TourneyUITransitions, "TourneyPopup", tourney);
			Link(tourney.TourneyUITransitions, "TourneyRewardPopupView", reward);
			Link(tourneyButton, "TourneyPopup", tourney);
			Link(welcome, "NameChangePopup", tourney.PlayerNameChangePopup);
			Link(welcome, "TourneyButton", tourneyButton);
			Set(popups, "TourneyWelcomPopupView", welcome);
			Set(popups, "TourneyRewardPopupView", reward);
			Set(popups, "CrownRushEventPopup", Place<CrownRushIntroPopup>());
			Set(popups, "CrownrushOverlay", Engine.CreateSceneObject("CrownrushOverlay", typeof(CrownrushOverlay)));
			// Its pop-ups start hidden.
			foreach (var hidden in new[] { tourneyButton.NoNetworkPopup, tourneyButton.NoParticipationPopup, tourney.TourneyPopupContent, tourney.GlobalParent })
				hidden.SetActive(false);
			TourneyButtons(tourney, tourneyButton, welcome);
			// What's next: one floats over the next level's button while the tourney is open, one stands in the tourney button's place while it is locked.
			var next = Child<WhatsNextButton>(new GameObject("WhatsNext"));
			Link(next, "parentObj", next.transform.parent);
			Link(map, "whatsNextButton", next);
			Set(Place<WhatsNextButton>(), "isFloatingButton", false);
			Place<QuestButton>(typeof(QuestWiggleAnimator));
			MapButtons(map, tourney, reward, tourneyButton);
			// The partner-app offer, the free social rewards and the screenshot share.
			Place<AppPromoAdButton>();
			Place<FreeSocialRewardsButton>();
			Place<ShareScreenshotButton>();
			// The lives box: the count, the refill timer and the button to the life shop.
			var lives = new GameObject("Lives");
			Child<Text>(lives, "LifeCounter", typeof(WelrinorText), typeof(LifeCounter));
			Child<LifeTimer>(lives);
			Child<BuyLifeButton>(lives);
			// The video gift swaps places with the map's fourth counter button.
			var counter = new GameObject("FourthCounterButton");
			Link(Place<RewardedVideoGiftButton>(), "fourthCounterButton", counter);
			Roots(typeof(NRewardManager));
			// A friend marker's star holds its level text and message image.
			var marker = Place<MogasFriendsMap>().friendPrefab.star;
			Child<WelrinorText>(marker, "Level", typeof(Text));
			Child<Image>(marker, "Message");
			ScreensMap(map, popups);
			Gifts();
		});
		for (int w = 1; w <= 25; w++)
			Engine.RegisterScene(6 + w, "MapWorld" + w.ToString("D3"), () =>
			{
				var world = new GameObject("MapWorld", typeof(MapWorld));
				for (int i = 0; i < UnlockManager.WORLD_SIZE; i++)
				{
					var button = new GameObject("LevelButtonParent" + (i + 1), typeof(LevelButtonParent)).transform;
					button.SetParent(world.transform, false);
					button.localPosition = new Vector3(0f, i * MapWorldManager.WORLD_Y_SIZE / UnlockManager.WORLD_SIZE, 0f);
				}
			});

		// 4: a level; 6: the Neverland board.
		Engine.RegisterScene(4, "Game", () => Game(false));
		Engine.RegisterScene(6, "Neverland", () => Game(true));
	}

	static void Game(bool neverland)
	{
		Camera();
		var scene = Place<GameSceneController>();
		foreach (var menu in new[] { scene.PauseMenu, scene.WinMenu, scene.LoseMenu }) menu.SetActive(false);
		Wire(Child<Button>(scene.PauseMenu, "QuitAndGoHome"), scene.QuitAndGoHome);
		Wire(Child<Button>(scene.PauseMenu, "QuitAndRestartGameUsingLife"), scene.QuitAndRestartGameUsingLife);
		Wire(Child<Button>(scene.WinMenu, "NextLevel"), scene.NextLevel);
		Wire(Child<Button>(scene.WinMenu, "CloseWinMenu"), scene.CloseWinMenu);
		Wire(Child<Button>(scene.LoseMenu, "RestartGameUsingLife"), scene.RestartGameUsingLife);
		Wire(Child<Button>(scene.LoseMenu, "GoToHomeScene"), scene.GoToHomeScene);
		ScreensGame(scene);
		Level(scene);
		var shooter = Place<Shooter>();
		var game = Place<GameplayController>();
		Link(game, "_bubbleBoard", Child<BubbleBoard>(shooter, neverland ? new[] { typeof(InfiniteBubbleBoard) } : new Type[0]));
		Link(game, "canon", Place<Canon>());
		Place<AimingController>(typeof(PlaneTweener));
		Roots(typeof(GameplayAnimReporter), typeof(Ash_PathToVGraph), typeof(TouchDetector));
		Effects(game);
		var bird = Child<FlyingBird>(Place<SWS.splineMove>());
		foreach (Animals a in Enum.GetValues(typeof(Animals))) if (a.IsFlyBird()) Child<AnimalItem>(bird, a.ToString()).me = a;
		var theme = Place<LevelThemeManager>();
		theme.topBgs = Enumerable.Range(1, 3).Select(i => Child<SpriteRenderer>(theme, "TopBg" + i)).ToArray();
		Gifts();
		// The characters: a spawner per player and enemy theme (their prefabs come from Resources), the rescued birds' faces.
		var characters = Place<LevelCharacterManager>();
		foreach (CharacterTheme t in Enum.GetValues(typeof(CharacterTheme)))
			if (t.IsSpecific()) Under(characters, new GameObject(t.ToString(), typeof(CharacterItemSpawner))).GetComponent<CharacterItemSpawner>().me = t;
		foreach (EnemyTheme t in Enum.GetValues(typeof(EnemyTheme)))
			if (t.IsSpecific()) Under(characters, new GameObject(t.ToString(), typeof(DragonItemSpawner))).GetComponent<DragonItemSpawner>().me = t;
		foreach (RescueBirdTheme t in Enum.GetValues(typeof(RescueBirdTheme)))
			if (t != RescueBirdTheme.None && !t.ToString().EndsWith("Obsolete")) Child<BabyBirdItem>(characters, t.ToString()).me = t;
		Child<BabyBirdController>(characters);
		if (!neverland)
		{
			// The level help: a card (icon, title, text) that tweens in, and a parent for the tutorial prefabs.
			var help = Place<NewBallHelper>();
			foreach (var f in new[] { "icon", "title", "description" }) Get<Component>(help, f).transform.SetParent(help.content.transform, false);
			Wire(Child<Button>(help.content, "Close"), help.Close);
			Place<HowToPlayHelpButton>();
			return;
		}
		// The key fly-in: an effect and the key's icon.
		var reward = Get<GameObject>(Place<NGameplayController>(), "rewardPrefab");
		Child<Transform>(reward, "Effect");
		Child<Image>(reward, "Icon");
	}

	// The level's effects: a popped colour bubble's burst, the combo praise, Splash's paint drop and the win's bonus bubbles.
	static void Effects(GameplayController game)
	{
		// The burst: a particle prefab (its pooled copies start off and switch off after a second), a colour and gradient a bubble colour (BubbleColor 1..7).
		var pfx = Place<BubblePfxSpawner>();
		var burst = Engine.CreatePrefab("BubbleBurst");
		burst.AddComponent<ParticleSystem>();
		var off = burst.AddComponent<DelayedDisable>();
		off.delay = 1f;
		off.toDisable = new[] { burst };
		burst.SetActive(false);
		Link(pfx, "bubbleBurstParticle", burst);
		Set(pfx, "bubbleBurstColors", new[] { Color.yellow, new Color(1f, 0.5f, 0.8f), Color.green, Color.blue, Color.red, new Color(0.6f, 0.2f, 0.9f), new Color(1f, 0.6f, 0f) });
		Set(pfx, "bubbleBurstGradient", Enumerable.Range(0, 7).Select(i => new Gradient()).ToArray());
		// The combo: its texts and image inside the effect (it closes itself), a style (sprite, count colour, outline colour) a sprite; the effects start hidden.
		var effects = Get<TextEffects>(game, "textEffects");
		var combo = Get<GameObject>(effects, "comboEffect");
		foreach (var f in new[] { "comboText", "comboCountText", "comboImage" }) Get<Component>(effects, f).transform.SetParent(combo.transform, false);
		Set(effects, "comboSprites", Enumerable.Range(1, 3).Select(i => Resources.Load<Sprite>("Combo" + i)).ToArray());
		Set(effects, "comboCountColor", new[] { Color.yellow, Color.cyan, Color.magenta });
		Set(effects, "comboTextOutlineColor", new[] { Color.red, Color.blue, Color.black });
		foreach (var f in new[] { "winUIEffect", "loseUIEffect", "comboEffect" }) Get<GameObject>(effects, f).SetActive(false);
		// The paint drop (Splash sends one a bubble): its sound on itself, the drop (child 0) and its splash (child 1, off), a texture of each kind a bubble colour.
		var drop = Engine.CreatePrefab("PaintDrop").AddComponent<PaintPowerupDrop>();
		Link(drop, "audioSource", drop.gameObject.AddComponent<WelrinorAudioSource>());
		Link(drop, "target", null);
		// The prefab's path: a slight bend (a bend of a full distance would carry the drop away) reaching the bubble in about a second.
		Set(drop, "curveFactor", 0.2f);
		Set(drop, "distSpeedFactor", 3f);
		Part<SpriteRenderer>(drop, "Drop");
		Part<Transform>(drop, "Splash").gameObject.SetActive(false);
		foreach (var f in new[] { "dropSprites", "splashSprites", "slpashDropSprites" })
			Set(drop, f, Enumerable.Range(1, 7).Select(i => Resources.Load<Texture2D>(f + i)).ToArray());
		Link(game, "paintDrop", drop);
		// The win's bonus: a bubble prefab (a sprite child, its own path and lifetime) a ball left flies from the cannon to the
		// board's top, 0.05 s apart, with a burst there on each arrival.
		var bonus = Get<BonusBubbleEffect>(game, "bonusBubbles");
		Set(bonus, "min_delay", 0.05f);
		Link(bonus, "startPosition", game.canon.transform);
		Get<Transform>(bonus, "endPosition").position = new Vector3(0f, GameplayController.TopWall, 0f);
		var ball = Engine.CreatePrefab("BonusBubble");
		ball.AddComponent<_TweenPosition>();
		ball.AddComponent<SelfDestroy>();
		Part<SpriteRenderer>(ball, "Sprite");
		Link(bonus, "bubblePrefab", ball);
		var arrival = Engine.CreatePrefab("BonusBurst");
		arrival.AddComponent<ParticleSystem>();
		arrival.AddComponent<SelfDestroy>().life = 1f;
		Link(bonus, "particleEffect", arrival);
	}

	// A level button as the map spawns it: a root holding the SelectLevel object (stars, label, background).
	static GameObject LevelButtonPrefab()
	{
		var root = Engine.CreatePrefab("LevelButton");
		var select = Engine.CreatePrefab("SelectLevel");
		select.transform.SetParent(root.transform, false);
		var level = select.GetComponent<SelectLevel>();
		level.bgroundSprite.gameObject.AddComponent<Animation>();
		Set(level.StarContainer, "stars", Enumerable.Range(1, 3).Select(i =>
		{
			var star = Engine.CreatePrefab("Star" + i);
			star.transform.SetParent(level.StarContainer.transform, false);
			Under(star.transform, Engine.CreatePrefab("Fill")).SetActive(false);
			return star.GetComponent<Image>();
		}).ToArray());
		return root;
	}

	static GameObject Under(Component parent, GameObject go)
	{
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// The gift fly-ins of the map and the game; their top bar is a canvas of its own.
	static void Gifts()
	{
		var bar = Place<GiftUI>().giftTopBar.gameObject;
		bar.AddComponent<Canvas>();
		bar.AddComponent<GraphicRaycaster>();
	}

	static void Camera()
	{
		var cam = Engine.CreateSceneObject("Main Camera", typeof(UnityEngine.Camera)).GetComponent<UnityEngine.Camera>();
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = 7.68f;
	}

	// One root object per class, named after it.
	static void Roots(params Type[] types)
	{
		foreach (var t in types) Engine.CreateSceneObject(t.Name, t);
	}

	static void Children(Component parent, params Type[] types)
	{
		foreach (var t in types) Engine.CreateSceneObject(t.Name, t).transform.SetParent(parent.transform, false);
	}

	static T Place<T>(params Type[] more) where T : Component =>
		Engine.CreateSceneObject(typeof(T).Name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();

	// An object under parent holding T (and more), named after T unless named.
	static T Child<T>(object parent, string name = null, params Type[] more) where T : Component
	{
		var t = Engine.CreateSceneObject(name ?? typeof(T).Name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
		t.transform.SetParent(parent is GameObject g ? g.transform : ((Component)parent).transform, false);
		return t;
	}
	static T Child<T>(object parent, params Type[] more) where T : Component => Child<T>(parent, null, more);

	// A button the scene wires to a method, as Unity's persistent onClick listeners do.
	static void Wire(Component c, UnityEngine.Events.UnityAction action) => Wire(c.gameObject, action);
	static void Wire(GameObject go, UnityEngine.Events.UnityAction action) =>
		(go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(action);

	// A serialized private field, as the scene file sets it.
	static FieldInfo Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	static void Set(object o, string name, object value) => Field(o, name).SetValue(o, value);
	static T Get<T>(object o, string name) => (T)Field(o, name).GetValue(o);

	// A reference the scene file makes to an object placed elsewhere (or to none), instead of the blank one the filling made
	// (the filling may already have found the target among the object's parents).
	static void Link(object o, string name, UnityEngine.Object target)
	{
		var blank = Get<UnityEngine.Object>(o, name);
		if (blank && blank != target) UnityEngine.Object.DestroyImmediate(blank is Component c ? c.gameObject : blank);
		Set(o, name, target);
	}
}
