/*
 * Shows a map gift button that offers a randomly chosen coin amount for watching a rewarded video,
 * but only while the player qualifies and an ad is ready. Ad-loaded and ad-closed events re-run
 * the visibility check, which swaps this button with fourthCounterButton. A click either plays the
 * ad at once or first opens a RewardedVideoPreRoll, loaded on first use, whose watch button calls
 * ShowAd. The ad's completion callback grants gemsToAward and draws a new amount.
 */
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;

public class RewardedVideoGiftButton : CancelAutoPlayButton
{
    public Transform preRollParent;
    private const string RESOURCE_NAME = "RewardedVideoPreRoll";
    private RewardedVideoPreRoll preRoll;
    public bool preRollEnabled = true;
    public bool checkVisibility = true;

    private int gemsToAward = AppConfig.GoldGiftRewardedVideo[0];
    public WelrinorText coins; // display only. remember to randomize this again too when claiming
    
    public GameObject fourthCounterButton;
    
    private void Awake()
    {
        base.Awake();
        // Removing the handlers before adding them keeps a single subscription each, even if Awake
        // runs again.
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoLoaded += CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed += CheckVisibility;
        
        RandomizeGems();
        CheckVisibility();
    }

    private void OnDestroy()
    {
        GoogleMobileAd.OnRewardedVideoLoaded -= CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= CheckVisibility;
    }

    void CheckVisibility()
    {
        if (checkVisibility)
        {
            // Exactly one of the two buttons is active: this one when an ad can be shown,
            // fourthCounterButton otherwise.
            var b = CanShowRewardedVideo();
            gameObject.SetActive(b);
        	fourthCounterButton.SetActive(!b);
        }
    }

    bool CanShowRewardedVideo()
    {
        // All three must hold: max unlocked level above 21, in-app spending of at most 250, and a
        // rewarded video available.
        return UnlockManager.Instance.MaxLevelUnlocked > 21 && 
               LocalAnalytics.Instance.GetDollarsInAppPurchase() <= 250 &&
               AdvManager.Instance.HasRewardedVideo(true);
    }

    private void RandomizeGems()
    {
        // The label and the granted amount come from the same draw, so the amount shown is the
        // amount paid.
        gemsToAward = WelrinorRandom.pickRandom(AppConfig.GoldGiftRewardedVideo);
        coins.Set(gemsToAward.ToString());
    }

    protected override void OnClick()
    {
        base.OnClick();

		WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "MapRewardedVideo");
		ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("RewardedVideo", "MapButton");

		// The pre-roll needs both the inspector flag and the player's saved setting, and it calls
		// ShowAd when its watch button is pressed.
		if (preRollEnabled && WelrinorSetting.Instance.userSetting.rewardedPreRoll)
        {
            ShowPreRoll();
            preRoll.Show(ShowAd);
        }
        else
        {
            ShowAd();
        }
    }

    public void ShowAd()
    {
		WelrinorGoogleAnalytics.Instance.SendEventHit("Ads", "Video", "Map", 1);

        AdvManager.Instance.ShowRewardedVideo(() =>
        {
            RewardPlayer();

        });
    }

    private void RewardPlayer()
    {
        // Unity's null check, because the ad callback can arrive after this button has been
        // destroyed.
        if (this == null)
            return;

        if (preRoll != null && preRoll.gameObject.activeInHierarchy)
        {
            preRoll.GetComponent<PlaneTweener>().Close();
        }

        var gr = new GiftManager.GiftReward(GiftManager.GiftType.GEMS, gemsToAward, ReasonLabel.RewardedVideo);
        GiftManager.Instance.GiveGift(gr);

        // A new amount is drawn after each reward, so the next offer can differ.
        RandomizeGems();
    }

    private void ShowPreRoll()
    {
        if (preRoll == null)
        {
            // Created once from Resources and then reused; SetParent with false keeps the prefab's
            // local layout under preRollParent.
            var loader = Instantiate(Resources.Load(RESOURCE_NAME)) as GameObject;
            loader.name = RESOURCE_NAME;
            loader.transform.SetParent(preRollParent, false);     
            loader.SetActive(false);
            preRoll = loader.GetComponent<RewardedVideoPreRoll>();
        }

        preRoll.gameObject.SetActive(true);
    }
}
