// The level's parts of the scene list (build index 4, and Neverland 6): the boost bar and side boost panel, Level Up, the continue menu,
// the scenery and Crown Rush; the boost dialog's buy items (scene 0) and the map's Crown Rush parts (scene 3).
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Welrinor;

public static partial class Scenes
{
	const int CrownRushLevels = 5;

	static void Level(GameSceneController scene)
	{
		// The boost bar under the bottom panel: a slot (an image) a boost, its button inside, Peek first (GameSceneController.GetBoostButtonRectTransform).
		var boosts = Get<CanvasGroup>(scene, "boostCanvasGroup");
		boosts.transform.SetParent(Get<TweenMe>(scene, "bottomPanel").transform, false);
		var bar = Child<HorizontalLayoutGroup>(boosts, "boosterBar");
		Link(scene, "boosterBar", bar);
		var barBoosts = new[] { BoostType.PeekUp, BoostType.Bomb, BoostType.Magic, BoostType.Fireball, BoostType.Snake };
		foreach (var b in barBoosts)
			Child<BoostButton>(Child<Image>(bar, "Slot" + b), b.ToString(), typeof(Image)).myBoost = b;
		// A boost's tutorial (from Resources) points at its button by its first child, a button that opens the boost's dialog.
		foreach (var (name, boost) in new[] { (NewBallHelper.PrefabNames.BOMB, BoostType.Bomb), (NewBallHelper.PrefabNames.MAGIC, BoostType.Magic),
			(NewBallHelper.PrefabNames.FIREBALL, BoostType.Fireball), (NewBallHelper.PrefabNames.SNAKE, BoostType.Snake) })
		{
			var tutorial = Resources.Load<GameObject>(name).transform;
			if (tutorial.childCount == 0) Set(Part<TutorialBoostButton>(tutorial, "Pointer"), "myBoost", boost);
		}
		// The side toggle opens its own boost panel (its close button closes it): a row a boost, its info or its lock.
		var side = Child<VerticalBoostButton>(boosts);
		Wire(side.closeButton, side.FireClick);
		foreach (var b in barBoosts)
		{
			var info = Child<BoosterInfoUI>(side.myTweener, "Info" + b);
			Set(info, "myBoost", b);
			Set(info, "enableWithBoost", new[] { Child<Transform>(info, "Unlocked").gameObject });
			Set(info, "disableWithBoost", new[] { Child<Transform>(info, "Locked").gameObject });
		}
		// Level Up: the icon is the button; the glow and the first-time help start hidden.
		var levelUp = Get<Canvas>(scene, "levelUpButton").gameObject.AddComponent<LevelUpBoostVisibility>();
		var icon = Child<LevelUpButton>(levelUp, "LevelUpButton", typeof(Image));
		Link(levelUp, "levelUpIconImage", icon.GetComponent<Image>());
		Link(levelUp, "levelUpBtn", icon);
		var help = Child<LevelUpTutorial>(levelUp, typeof(PlaneTweener));
		Link(levelUp, "LevelHelpScreen", help);
		help.gameObject.SetActive(false);
		Wire(Get<GameObject>(help, "LevelUpBtnTutorial"), help.OnTutorialClick);
		Wire(Get<GameObject>(help, "PressFreeLevelUpTutorial"), help.OnFreeClick);
		// The lit button's panel offers Level Up to buy at once.
		InApp(Child<LevelUpShop>(levelUp.content)).productId = BillingManager.Ids.LEVELUP_1;
		// The continue menu tweens itself in and starts hidden.
		var menu = scene.ContinueMenu;
		menu.AddComponent<PlaneTweener>();
		var cont = menu.AddComponent<ContinueUI>();
		Link(cont, "myTweener", menu.GetComponent<PlaneTweener>());
		menu.SetActive(false);
		Wire(Child<Button>(menu, "ContinuePressed"), cont.ContinuePressed);
		Wire(Child<Button>(menu, "RewardedVideoPressed"), cont.RewardedVideoPressed);
		Wire(Child<Button>(menu, "ClosePressed"), () => cont.ClosePressed(false));
		Wire(Get<GameObject>(cont, "StarterPackPurchaseButton"), cont.OnStarterPackPressed);
		var pack = Get<GameObject>(cont, "bubblePackObj");
		Set(cont, "boostItemsObj", Enumerable.Range(0, 3).Select(i => Child<BoostItem>(pack, "BoostItem" + i).gameObject).ToArray());
		Set(cont, "boostItems", Get<GameObject[]>(cont, "boostItemsObj").Select(o => o.GetComponent<BoostItem>()).ToArray());
		Set(cont, "countTexts", Get<GameObject[]>(cont, "boostItemsObj").Select(o => Child<WelrinorText>(o, "Count", typeof(Text))).ToArray());
		var crContent = Get<GameObject>(cont, "CrownRushContent");
		Set(cont, "CRBoostHighlights", Enumerable.Range(1, CrownRushLevels).Select(i => Child<Image>(crContent, "Highlight" + i)).ToArray());
		Set(cont, "CRBoostChecks", Enumerable.Range(1, CrownRushLevels).Select(i => Child<Transform>(crContent, "Check" + i).gameObject).ToArray());
		// Crown Rush in the level: a crown a streak level, a highlight and a check a power-up.
		var crPanel = Get<TweenMe>(scene, "CrownRushPanel");
		Set(scene, "CRCrowns", Enumerable.Range(1, CrownRushLevels).Select(i => Resources.Load<Sprite>("Crown" + i)).ToArray());
		Set(scene, "CRBoostHighlights", Enumerable.Range(1, CrownRushLevels).Select(i => Child<Image>(crPanel, "Highlight" + i)).ToArray());
		Set(scene, "CRBoostChecks", Enumerable.Range(1, CrownRushLevels).Select(i => Child<Transform>(crPanel, "Check" + i).gameObject).ToArray());
		// The weather, one object an effect (all off), and the walking animals (the setting may hide them).
		var weather = Place<EnvironmentEffects>();
		weather.effects = ((EnvironmentEffects.EffectName[])System.Enum.GetValues(typeof(EnvironmentEffects.EffectName))).Skip(1)
			.Select(n => new EnvironmentEffects.Effect { name = n, obj = Child<Transform>(weather, n.ToString()).gameObject }).ToArray();
		foreach (var e in weather.effects) e.obj.SetActive(false);
		// The walker picks its animal, so the scene leaves that field unset.
		var walker = Place<AnimalWalk>(typeof(AnimalSettingVisibility));
		Link(walker, "animal", null);
		var walk = Child<SWS.splineMove>(walker);
		foreach (Animals a in System.Enum.GetValues(typeof(Animals))) if (!a.IsFlyBird()) Child<AnimalAnimator>(walk, a.ToString(), typeof(Animator)).me = a;
		Link(Place<FbFriend>(), "gameSceneController", scene);
	}

	// The boost dialog's buy items: 1, 2 (the free one), 5 and 10 of a boost.
	static void BuyBoostItems(BoostDialogUI dialog)
	{
		foreach (var n in new[] { 1, 2, 5, 10 }) Child<BuyBoostItemUI>(dialog.content, "Buy" + n).count = n;
	}

	// The play dialog's Crown Rush parts: its timer, a power-up row a streak level, the help's tiers.
	static void CrownRushMap(PreLevelPopUp play)
	{
		var view = Get<CrownRushView>(play, "CrownRushView");
		Link(play.gameObject.AddComponent<CrownRushTimer>(), "CrownRushView", view);
		view.CrownRushPowerups.AddRange(Enumerable.Range(1, CrownRushLevels).Select(i => Child<CrownRushPowerupUI>(view, "Powerup" + i)));
		view.CrownRushHelp.LevelTiers.AddRange(Enumerable.Range(1, CrownRushLevels).Select(i => Child<HelpTier>(view.CrownRushHelp, "Tier" + i)));
		view.CrownRushHelp.gameObject.SetActive(false);
		Child<CrownRushCrown>(view).CrownSprites = Enumerable.Range(1, CrownRushLevels).Select(i => Resources.Load<Sprite>("Crown" + i)).ToArray();
	}
}
