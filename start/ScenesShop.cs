// The shop's products and sale displays, the menu's Christmas gift, and the windows the game loads from Resources
// (spin wheel, quests, update prompt, rate dialog, Neverland pre-roll) with their buttons and tweens.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Welrinor;

public static partial class Scenes
{
	// Start-up scene: the diamond shop's contents and the Resources windows.
	static void ShopAndWindows(ShopUI shop)
	{
		// The products on the shop's plane.
		var items = Child<Transform>(shop.myTweener, "InAppItems");
		foreach (var id in new[] { BillingManager.Ids.GOLD_S, BillingManager.Ids.GOLD_M, BillingManager.Ids.GOLD_L, BillingManager.Ids.GOLD_XL, BillingManager.Ids.GOLD_XXL })
			InApp(Child<InAppItem>(items, id)).productId = id;
		// The plane scales in (its hosts and sale show once it is in); the sale footer tweens in while a sale is on, the sale's
		// remaining time shows with it.
		shop.myTweener.showEffect = TweenMe.ShowEffect.Scale0to1;
		Child<WelrinorText>(shop.saleFooter, "Text", typeof(Text));
		shop.saleFooter.gameObject.AddComponent<SaleFooter>();
		shop.saleFooter.gameObject.SetActive(false);
		shop.saleObjs = new[] { Child<SaleRemainingTimeText>(shop.myTweener, typeof(Text)).gameObject };
		Wire(Child<Button>(shop.myTweener, "CloseShop"), shop.Close);

		// The spin wheel screen the map loads from Resources: a plane that tweens in, its timer text on a panel of its own,
		// the buy and close buttons and the free-spin notification toggle.
		var spin = Resources.Load<GameObject>("SpinWheelUI").AddComponent<SpinWheelUI>();
		Link(spin, "spinUITween", spin.gameObject.AddComponent<PlaneTweener>());
		var timer = Engine.CreatePrefab("SpinTimer").transform;
		timer.SetParent(spin.transform, false);
		spin.nextFreeSpinText.transform.SetParent(timer, false);
		Persist(spin.buySpinButton, spin, nameof(SpinWheelUI.BuySpinClicked));
		Persist(spin.close, spin, nameof(SpinWheelUI.CloseSpinWheel));
		Part<SpinWheelNotificationToggleButton>(Get<GameObject>(spin, "spinWheelNotification"));
		// The quest window the map loads from Resources: a row for each of up to three tasks, the reward button.
		var quest = Resources.Load<GameObject>("WelrinorQuestUI").AddComponent<WelrinorQuestUI>();
		quest.taskList = Enumerable.Range(1, 3).Select(i =>
		{
			var row = Engine.CreatePrefab("Task" + i);
			row.transform.SetParent(quest.transform, false);
			return row.GetComponent<WelrinorQuestTaskUI>();
		}).ToArray();
		Persist(quest.rewardButton, quest, nameof(WelrinorQuestUI.ClaimReward));
		// The update prompt: its close button and the button to the store page.
		var update = Resources.Load<GameObject>("UpdateUIContent").AddComponent<UpdateUIContent>();
		Persist(Get<WelrinorButtonInteractable>(update, "btnClose"), update, nameof(UpdateUIContent.Close));
		Persist(Part<Button>(update, "ShowStorePage"), update, nameof(UpdateUIContent.ShowStorePage));
		// The rate dialog closes itself (so the next prompt opens it again); its Later and Rate buttons.
		var rate = Resources.Load<GameObject>("RateDialogUI").AddComponent<RateDialogUI>();
		Link(rate, "tweenObj", rate.gameObject.AddComponent<PlaneTweener>());
		Persist(Part<Button>(rate, "LaterClicked"), rate, nameof(RateDialogUI.LaterClicked));
		Persist(Part<Button>(rate, "RateNow"), rate, nameof(RateDialogUI.RateNow));
		// The Neverland pre-roll (the prefab is saved switched off): its plane scales in (the saved keys fly to their chests once it is in), its buttons,
		// a boost button (an image inside an image) for each Neverland boost, the score board and the ticket notification toggle.
		var preRoll = Resources.Load<GameObject>("NeverlandPreRoll[Off]").AddComponent<NeverlandPreRollUI>();
		preRoll.gameObject.SetActive(false);
		Get<PlaneTweener>(preRoll, "tweenMe").showEffect = TweenMe.ShowEffect.Scale0to1;
		Persist(Get<GameObject>(preRoll, "playBtnObj").transform, preRoll, nameof(NeverlandPreRollUI.ButtonEvent_Play));
		Persist(Get<GameObject>(preRoll, "paidBtnObj").transform, preRoll, nameof(NeverlandPreRollUI.ButtonEvent_PayCoin));
		Persist(Get<GameObject>(preRoll, "rewardedVideoButton").transform, preRoll, nameof(NeverlandPreRollUI.ButtonEvent_WatchAd));
		Persist(Get<WelrinorButtonInteractable>(preRoll, "closeButton"), preRoll, nameof(NeverlandPreRollUI.ButtonEvent_Close));
		Persist(Get<Component>(preRoll, "silverKeyChest"), preRoll, nameof(NeverlandPreRollUI.ButtonEvent_SilverChest));
		Persist(Get<Component>(preRoll, "goldKeyChest"), preRoll, nameof(NeverlandPreRollUI.ButtonEvent_GoldChest));
		Set(preRoll, "boostButtons", Enum.GetValues(typeof(BoostType)).Cast<BoostType>().Where(b => b.IsNeverlandBoost()).Select(b =>
		{
			var button = Part<BoostButton>(Part<Image>(preRoll, "Slot" + b), b.ToString());
			button.myBoost = b;
			return button;
		}).ToArray());
		Part<NLeaderboardButton>(preRoll);
		Part<NeverlandNotificationToggleButton>(Get<GameObject>(preRoll, "notifyMeObj"));
	}

	// Menu: the Christmas panel's gift button offers the Christmas pack; the pack's deal counts down.
	static void ChristmasGift(Component home)
	{
		var christmas = home.GetComponentInChildren<ChristmasSpecial>(true);
		Set(christmas, "giftButtons", new[] { Child<WelrinorButtonInteractable>(christmas, "GiftButton") });
		Child<PackSaleFooter>(christmas);
	}

	// A product button: its pre-sale count sits on a panel of its own (hidden without a sale), its sale badge's percent on a text inside.
	static InAppItem InApp(InAppItem item)
	{
		item.preSaleCount.transform.SetParent(Child<Transform>(item, "PreSale"), false);
		Child<WelrinorText>(item.hangerDiscount, "Text", typeof(Text));
		return item;
	}

	// A part of a Resources prefab under parent holding T, named after T unless named.
	static T Part<T>(object parent, string name = null) where T : Component
	{
		var go = Engine.CreatePrefab(name ?? typeof(T).Name);
		go.transform.SetParent(parent is GameObject g ? g.transform : ((Component)parent).transform, false);
		return go.GetComponent<T>();
	}

	// A prefab's button wired to a method of the prefab's own component (with an argument, if any): the copy's button calls it on the copy.
	static void Persist(Component button, Component target, string method, object argument = null)
	{
		var click = button.GetComponent<Button>().gameObject.AddComponent<PersistentClick>();
		click.target = target;
		click.method = method;
		click.argument = argument;
	}
}
