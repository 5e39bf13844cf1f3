/*
 * Map button for a timed local gift. It stays locked below level 9 unless in test mode. It polls
 * PlayGiftManager each tick until the gift is ready, then animates. A click on a ready gift rolls
 * three distinct rewards and opens FreeGiftUI, whose choice comes back through GiveSelectedGift. A
 * click before that shows the remaining time in a dialog.
 */
using System;
using System.Collections.Generic;
using Welrinor;
using ValbeNex;
using UnityEngine;
using UnityEngine.UI;

public class LocalGiftUI : WelrinorUpdater
{
	[SerializeField] private UnicodeManualText timerText;
	[SerializeField] private Image icon;
	[SerializeField] private Animation anim;
	[SerializeField] private FreeGiftUI freeGiftUI;

	[SerializeField] private Material unlockMaterial;
	[SerializeField] private Material lockMaterial;
	[SerializeField] private Material lockedTextMaterial;
	[SerializeField] private Material unlockedTextMaterial;

	private bool isGiftReady = false;
	private bool isLocked = false;
	/// <summary>
	/// Kept so the open "gift in" dialog text can be updated each tick.
	/// </summary>
	private WelrinorDialogUI mogdialogUI;

	private GiftManager.GiftReward[] rewards;

	public GiftManager.GiftReward[] Rewards {
		get {
			return rewards;
		}
	}

	#region Event Methods
	
	void OnEnable() {
		base.OnEnable();
		// TEST mode bypasses the lock; otherwise levels below 9 lock the button.
		isLocked = !AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 9;

		var images = new List<Image>(GetComponentsInChildren<Image>(true));
		// Includes this object's own Image. GetComponent may return null here, which the loop
		// checks for.
		images.Add( GetComponent<Image>() );

		images.ForEach( x => { 
			if (x != null)
				x.material = isLocked ? lockMaterial : unlockMaterial;
		});

		anim.enabled = false;
		GetComponent<Button>().enabled = !isLocked;
		
		if (isLocked)
			timerText.Set(string.Empty);

		if(isLocked) return;
		ResetGift();
	}
	
	protected override void WelrinorUpdate()
	{
		// Once ready, polling stops until GiveGift clears isGiftReady.
		if(!isGiftReady && !isLocked) {
			if(PlayGiftManager.Instance.IsAvailable()) {
				MarkGiftAsReady();
			}
			else {
				timerText.SetPlain(PlayGiftManager.Instance.GetRemainingTimeString());

				if(mogdialogUI != null) {
					mogdialogUI.descriptionTxt.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_LOCAL_GIFT_IN, PlayGiftManager.Instance.GetRemainingTimeString()));
				}
			}
		}
	}

	void ResetGift() {
		anim.enabled = false;
		anim.transform.localScale = Vector3.one;
		timerText.transform.parent.gameObject.SetActive(true);
	}

	void MarkGiftAsReady() {
		isGiftReady = true;
		anim.enabled = true;
		timerText.SetUnicode(TextStrings.Get(Google2u.Localization.rowIds.ID_READY));
		timerText.transform.parent.gameObject.SetActive(false);
	}
	
	void AwardGift() {
		rewards = GetLocalGifts();

		// The 0.1 second delay shows FreeGiftUI after the current frame's work.
		LeanTween.delayedCall(gameObject, 0.1f, ()=>{
			freeGiftUI.Show();
		});
	}
	
	public void ButtonClicked() {
		WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapLocalGift");
		ValbeNexbaseAnalytics.SendButtonHit("LocalGift", "MapButton");
		if(isGiftReady) {
			AwardGift();
		}
		else {
			mogdialogUI = WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_LOCAL_GIFT_IN, PlayGiftManager.Instance.GetRemainingTimeString()),
			                                                       TextStrings.Get(Google2u.Localization.rowIds.ID_TREASURE), 
			                                                       null, true, WelrinorSingletonSafe<SpriteLoader>.Instance.others.giftBox);
		}
	}
	
	/// <summary>
	/// Indexes the rewards from the most recent AwardGift, and needs one to have run first.
	/// Afterwards it resets the timer through GiveGift.
	/// </summary>
	public void GiveSelectedGift(int selected, Vector3 position, Action onAwarded = null)
	{
		var reward = rewards [selected];
		GiveGift(reward, position, onAwarded);                
	}

	void GiveRandomGift(Vector3? initialPos = null) {
		var gift = NewLocalGift();

		GiveGift(gift, initialPos);
	}

	/// <summary>
	/// Clears the ready state and resets PlayGiftManager before handing the reward to GiftManager,
	/// so the countdown restarts.
	/// </summary>
	void GiveGift(GiftManager.GiftReward gift, Vector3? initialPos = null, Action onAwarded = null) {
		isGiftReady = false;
		ResetGift();
		WelrinorSingleton<PlayGiftManager>.Instance.Reset();
		WelrinorSingleton<GiftManager>.Instance.GiveGift(gift, initialPos, onAwarded);
	}

	/// <summary>
	/// The local array shadows the field; AwardGift stores the result into the field.
	/// </summary>
	public GiftManager.GiftReward[] GetLocalGifts(int n = 3) {

		var rewards = new GiftManager.GiftReward[n];

		for (int i = 0; i < rewards.Length; i++) {
			int t = 0;
			bool isDuplicate = false;
			// Re-rolls a gift equal to an earlier one up to five times. If the fifth roll still
			// matches, the duplicate is kept.
			do {
				rewards [i] = NewLocalGift();
				isDuplicate = false;
				for (int j = 0; j < i; j++) {
					if (rewards[i].IsSameValue(rewards[j])) {
						isDuplicate =  true;
						break;
					}
				}
				t++;
			}
			while(isDuplicate && t < 5);
		}
		
		rewards.Shuffle();
		return rewards;
	}

	GiftManager.GiftReward NewLocalGift () {


		GiftManager.GiftReward gift;

		// Players who have unlocked level 50 or above get a flag passed to the random gift roll.
		var isStar50 = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 50;

		gift = WelrinorSingleton<GiftManager>.Instance.GetRandomGift(false, true, true, isStar50);
		// The quantity and reason from GetRandomGift are replaced with local gift values.
		gift.quantity = GetMyQuantity(gift.type);
		gift.reason = ReasonLabel.LocalGift;

		return gift;
	}

	int GetMyQuantity(GiftManager.GiftType myGiftType){
		switch(myGiftType){
		case GiftManager.GiftType.GEMS:
			// Gems come from the first-gift table on the first local gift, then from the paid
			// table once any in-app spend is recorded, otherwise from the free-user table.
			if(GiftUI.IsFirstGift(ReasonLabel.LocalGift))
				return AppConfig.FirstGoldGift.GoldGiftLocal.pickRandom();
			if(WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > 0)
				return AppConfig.GoldGiftLocal.pickRandom();
			return AppConfig.GoldGiftLocal_FreeUser.pickRandom();
		case GiftManager.GiftType.INFINITE_LIFE:
			return AppConfig.InfiniteLifeGiftLocal.pickRandom();
		default:
			// Every other gift type gives one unit.
			return 1;
		}
	}

	
	#endregion
}
