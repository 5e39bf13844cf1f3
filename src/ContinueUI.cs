/*
 * Runs the continue offer after a lost level. ShowUI(true) prices the continue, starts a
 * countdown, and switches between the timer panel, a starter-pack offer, a crown rush warning and
 * a rewarded-video button. Paying gems, a free continue from billing or a watched video adds balls
 * outside Infinte mode and then calls controller.GameContinued. Closing or timing out reports the
 * decline and calls GameOverAfterContinue once the close tween ends. continueCounter indexes
 * AppConfig.ContinueCost, so prices step up within a level, while TotalContinueCount is persisted
 * in ObscuredPrefs and sets how often the starter pack is offered.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class ContinueUI : MonoBehaviour
{

    public CountdownTimer timer;
    /// <summary>
    /// Index into AppConfig.ContinueCost. It starts higher on later classic levels and is clamped
    /// to the array's last index whenever it rises.
    /// </summary>
    int continueCounter;
    int continuePrice;
    /// <summary>
    /// Balls granted by a rewarded video, picked at random from
    /// AppConfig.CONTINUE_REWARDED_VIDEO_BALLS each time SetStyle runs.
    /// </summary>
    int videoBubbles;
    int bubbleCount;
    public WelrinorText costText;
    public WelrinorText CostText_Red;
    public WelrinorText title;
    public WelrinorText description;

    [SerializeField]
    PlaneTweener myTweener;

    [SerializeField]
    WelrinorAudioSource audioSource;

    [SerializeField]
    GameObject rewardedAd;

    [SerializeField]
    WelrinorText videoBubbleText;

    [SerializeField]
    WelrinorText coinBubbleText;

    [SerializeField]
    WelrinorText continueBubbleText;

    [SerializeField]
    GameObject CrownRushContent;

    [SerializeField]
    Image[] CRBoostHighlights;

    [SerializeField]
    GameObject[] CRBoostChecks;

    [SerializeField]
    GameObject[] boostItemsObj;

    [SerializeField]
    BoostItem[] boostItems;

    [SerializeField]
    WelrinorText[] countTexts;
    [SerializeField]
    GameObject onlyBubbleObj;
    [SerializeField]
    GameObject bubblePackObj;

    [SerializeField]
    GameObject TimerUI;
    [SerializeField]
    GameObject StarterPackUI;
    [SerializeField]
    GameObject CrownRushWarningUI;

    [SerializeField]
    GameObject StarterPackPurchaseButton;

    /// <summary>
    /// The panel currently shown; ShowUI(UI) does nothing when asked for this same panel. Starts as
    /// None.
    /// </summary>
    UI CurrentActiveUI;

    enum UI
    {
        None,
        TimerUI,
        StarterPackUI,
        CrownRushWarningUI
    }

    const string PP_KEY_TOTAL_CONTINUE_COUNT = "ContinueUI.PP_KEY_TOTAL_CONTINUE_COUNT";
    /// <summary>
    /// Counts every opening of the popup across levels and sessions.
    /// </summary>
    int TotalContinueCount
    {
        get
        {
            return ObscuredPrefs.GetInt(PP_KEY_TOTAL_CONTINUE_COUNT, 0);
        }
        set
        {
            ObscuredPrefs.SetInt(PP_KEY_TOTAL_CONTINUE_COUNT, value);
        }
    }


    GameplayController controller
    {
        get
        {
            return WelrinorSingletonScene<GameplayController>.Instance;
        }
    }

    bool IsCrownRushActive
    {
        get
        {
            return WelrinorSingleton<CrownRushManager>.HasInstance && WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive() &&
            WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel() > 0;
        }
    }

    public const float CONTINUE_TIME = 9f;
    /// <summary>
    /// Must run at level start: it resets the price step and subscribes to the ad callbacks.
    /// Classic levels start one step higher past each of 200, 400, 600 and 800, so level 450 starts
    /// at index 2.
    /// </summary>
    public void LevelStarted()
    {
        continueCounter = 0;
        if (controller.GameType == GameType.Classic)
        {
            if (GlobalData.GetCurrentLevel() > 200)
            {
                continueCounter++;
            }
            if (GlobalData.GetCurrentLevel() > 400)
            {
                continueCounter++;
            }

            if (GlobalData.GetCurrentLevel() > 600)
            {
                continueCounter++;
            }

            if (GlobalData.GetCurrentLevel() > 800)
            {
                continueCounter++;
            }
        }
        // Removing before adding keeps exactly one subscription when LevelStarted runs again for
        // each new level.
        GoogleMobileAd.OnRewardedVideoLoaded -= this.CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= this.CheckVisibility;
        GoogleMobileAd.OnRewardedVideoLoaded += this.CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed += this.CheckVisibility;
    }

    void OnEnable()
    {
        // Unsubscribing first keeps a single handler when the object is enabled again.
        BillingManager.FreeContinue -= ContinueForFree;
        BillingManager.FreeContinue += ContinueForFree;
    }
    void OnDestroy()
    {
        GoogleMobileAd.OnRewardedVideoLoaded -= this.CheckVisibility;
        GoogleMobileAd.OnRewardedVideoAdClosed -= this.CheckVisibility;
        BillingManager.FreeContinue -= ContinueForFree;
    }

    void ContinueForFree()
    {
        // In Infinte mode a free continue only resumes play and adds no balls.
        if (controller.GameType != GameType.Infinte)
        {
            int ballsToAdd = 9;
            controller.AddMoreBall(ballsToAdd);
            WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BALLS, ballsToAdd), 4.0f);
            // The clamp keeps the index valid for ContinueCost; with five prices it stops at 4.
            continueCounter = Mathf.Clamp(continueCounter + 1, 0, AppConfig.ContinueCost.Length - 1);
            if (WelrinorSingleton<LevelPlayMonitor>.HasInstance)
            {
                WelrinorSingleton<LevelPlayMonitor>.Instance.ContinuedByStarterPack(TotalContinueCount);
            }
        }
        controller.GameContinued();
        StarterPackUI.GetComponent<TweenMe>().CloseDisable();
    }

    void SetStyle()
    {
        rewardedAd.SetActive(false);
        videoBubbles = WelrinorRandom.pickRandom(AppConfig.CONTINUE_REWARDED_VIDEO_BALLS);
        if (controller.GameType == GameType.Infinte)
        {
            // Minutes played, limited to 1..3, scale the Infinte price. With factor 1 and 2
            // minutes the price is min(100, 10*1*2) = 20.
            float t = Mathf.Clamp(WelrinorSingletonScene<NGameplayController>.Instance.GameplayDuration / 60f, 1f, 3f);
            title.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_CONTINUE_TITLE_2));
            description.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_NEVERLAND_CONTINUE));
            continuePrice = (int)Mathf.Min(100, 10 * AppConfig.ConfigAdjustFactor * t);
            costText.Set(WelrinorStringLib.getNumberString(continuePrice));
            if (CostText_Red != null) CostText_Red.Set(WelrinorStringLib.getNumberString(continuePrice));
        }
        else
        {
            title.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_CONTINUE_TITLE));
            int ballsToAdd = 0;

            ballsToAdd = 9;

            // Wraps the ball count in rich-text size and color tags. For right-to-left languages
            // the string also goes through ValidateRTL.
            string ballStr = string.Format("<size=60><color=#FACF00FF>{0}</color></size>", ballsToAdd);
            if (TextStrings.IsRTL)
            {
                ballStr = ballStr.ValidateRTL();
            }
            description.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_CONTINUE_DESCRIPTION, ballStr));
            continueBubbleText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_CONTINUE_DESCRIPTION, ballStr));



            // The price is the step cost times the config factor, capped at MAX_CONTINUE_COST. A
            // step cost of 30 with factor 1.5 gives 45 unless the cap is lower.
            continuePrice = Mathf.Min(AppConfig.MAX_CONTINUE_COST, (int)(AppConfig.ConfigAdjustFactor * AppConfig.ContinueCost[continueCounter]));
            costText.Set(WelrinorStringLib.getNumberString(continuePrice));
            CostText_Red.Set(WelrinorStringLib.getNumberString(continuePrice));
            videoBubbleText.Set("+" + videoBubbles.ToString());

            // Exactly one cost label is shown, the red one when the player has fewer gems than the
            // price.
            costText.gameObject.SetActive(continuePrice <= ItemManager.Gems);
            CostText_Red.gameObject.SetActive(continuePrice > ItemManager.Gems);
        }
    }

    /// <summary>
    /// Hides every panel but leaves CurrentActiveUI as it is; only ShowUI(UI) updates it.
    /// </summary>
    void HideUI()
    {
        StarterPackUI.SetActive(false);

        TimerUI.SetActive(false);

        CrownRushWarningUI.SetActive(false);

        StarterPackPurchaseButton.SetActive(false);
    }

    void ShowUI(UI ui)
    {
        if (CurrentActiveUI != ui)
        {
            HideUI();

            switch (ui)
            {
                case UI.TimerUI:
                    {
                        TimerUI.SetActive(true);
                    }
                    break;
                case UI.StarterPackUI:
                    {
                        StarterPackUI.SetActive(true);
                        StarterPackPurchaseButton.SetActive(true);
                    }
                    break;
                case UI.CrownRushWarningUI:
                    {
                        CrownRushWarningUI.SetActive(true);
                    }
                    break;
            }
            CurrentActiveUI = ui;
        }
    }

    public void ShowUI(bool enabled)
    {
        if (enabled)
        {
            // The count rises before CanShowStarterPack reads it, so the first opening is checked
            // as 1.
            TotalContinueCount++;
            Debug.Log("Continue count :" + TotalContinueCount);
            // Must come before the monitor call and CanShowStarterPack, because both read the
            // continuePrice set here.
            SetStyle();
            if (WelrinorSingleton<LevelPlayMonitor>.HasInstance && controller.GameType != GameType.Infinte)
            {
                WelrinorSingleton<LevelPlayMonitor>.Instance.ContinueShown(continuePrice);
            }

            // When a starter pack is due, a 3-second timer switches to the pack instead of
            // closing. Otherwise the popup closes as a timeout after CONTINUE_TIME.
            if (CanShowStarterPack())
            {
                timer.StartTimer(3, () => { ShowUI(UI.StarterPackUI); });
            }
            else
            {
                timer.StartTimer(CONTINUE_TIME, () => { ClosePressed(true); });
            }

            audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.continuePopUp, 0.50f, true);
            if (controller.GameType == GameType.Infinte)
            {
                rewardedAd.SetActive(CanShowRewardedVideo());
                myTweener.Show();
            }
            else
            {
                ShowUI(UI.TimerUI);
                SetupCrownRushContent();
                SetupBoostPack();
                // The video button tweens in only after the popup has finished showing.
                myTweener.Show(() =>
                {
                    if (CanShowRewardedVideo())
                    {
                        rewardedAd.GetComponent<TweenMe>().Show();
                    }
                });
            }
        }
        else
        {
            // In Classic mode, hiding also closes the crown rush content and turns off the video
            // button.
            gameObject.SetActive(false);
            if (CrownRushContent != null && controller.GameType == GameType.Classic)
            {
                CrownRushContent.GetComponent<TweenMe>().CloseDisable();
            }
            if (rewardedAd.activeSelf && controller.GameType == GameType.Classic)
            {
                rewardedAd.SetActive(false);
            }
        }
    }

    public void ClosePressed(bool isTimeOut)
    {
        // Only a manual close outside Infinte mode can turn into the crown rush warning. Timeouts
        // always close.
        if (!isTimeOut && controller.GameType != GameType.Infinte)
        {
            bool showCrownRushWarning;
            if (WelrinorSingleton<CrownRushManager>.HasInstance && WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel() < 3)
            {
                // Range(0, 9) yields 0..8, and only 6, 7 or 8 pass, so the chance is one in three.
                // From crown rush level 3 on, the warning always qualifies.
                showCrownRushWarning = UnityEngine.Random.Range(0, 9) > 5;
            }
            else
            {
                showCrownRushWarning = true;
            }

            // Closing again while the warning is showing closes the popup.
            if (IsCrownRushActive && CurrentActiveUI != UI.CrownRushWarningUI && showCrownRushWarning)
            {
                ShowUI(UI.CrownRushWarningUI);
            }
            else
            {
                ClosePopup();
            }
        }
        else
        {
            ClosePopup();
        }
    }

    void ClosePopup()
    {
        if (WelrinorSingleton<LevelPlayMonitor>.HasInstance && controller.GameType != GameType.Infinte)
        {
            WelrinorSingleton<LevelPlayMonitor>.Instance.ContinueDeclined(continuePrice);
        }
        // The game-over call waits for the close tween to finish.
        myTweener.Close(() =>
        {
            audioSource.Stop();
            controller.GameOverAfterContinue();
        });

        if (controller.GameType == GameType.Infinte)
        {
            rewardedAd.SetActive(false);
        }
        else
        {
            if (rewardedAd.activeSelf)
            {
                rewardedAd.GetComponent<TweenMe>().CloseDisable();
            }
        }
    }

    public void ContinuePressed()
    {
        audioSource.Stop();
        // On success the game continues. On failure the countdown stops and the player is sent to
        // the starter pack or the diamond shop.
        if (WelrinorSingleton<ItemManager>.Instance.TrySpendGems(continuePrice, ReasonLabel.ContinueBuy))
        {
            if (controller.GameType != GameType.Infinte)
            {
                int ballsToAdd = 9;
                controller.AddMoreBall(ballsToAdd);
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BALLS, ballsToAdd), 4.0f);
                continueCounter = Mathf.Clamp(continueCounter + 1, 0, AppConfig.ContinueCost.Length - 1);

                if (WelrinorSingleton<LevelPlayMonitor>.HasInstance)
                {
                    WelrinorSingleton<LevelPlayMonitor>.Instance.ContinuePurchased(continuePrice);
                }
            }
            if (StarterPackUI != null && StarterPackUI.activeSelf)
            {
                StarterPackUI.GetComponent<TweenMe>().CloseDisable();
            }
            controller.GameContinued();
        }

        else
        {
            timer.Stop();
            // CheckForStarterPack shows the pack only when the store client is connected;
            // otherwise nothing further opens here.
            if (CanShowStarterPack())
            {
                CheckForStarterPack();
            }
            else
            {
                WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Continue");
            }
        }
    }
    public void SetupBoostPack()
    {
        // The booster-pack row replaces the plain ball offer only when the controller marks it
        // active and no rewarded video is offered.
        if (!controller.IsContinueBoosterPackActive || CanShowRewardedVideo())
        {
            bubblePackObj.SetActive(false);
            onlyBubbleObj.SetActive(true);
            return;
        }
        // ContinueCount picks the pack: a count of 1 uses the first entry, and counts past the
        // array length use the last entry.
        Pack[] packObj = AppConfig.ContinueBoosterPacks[Mathf.Clamp(controller.ContinueCount, 0,
            AppConfig.ContinueBoosterPacks.Length) - 1].boostersPack;

        continueBubbleText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_CONTINUE_DESCRIPTION_1));

        for (int i = 0; i < boostItemsObj.Length; i++)
        {
            boostItemsObj[i].SetActive(false);
        }

        // Slot 0 always shows the 9 balls and pack entries fill from slot 1. boostItemsObj,
        // boostItems and countTexts therefore need one more slot than the largest pack.
        boostItemsObj[0].SetActive(true);
        countTexts[0].Set("x" + 9);

        for (int i = 0; i < packObj.Length; i++)
        {
            boostItemsObj[i + 1].SetActive(true);
            boostItems[i + 1].me = (BoostType)packObj[i].id;
            countTexts[i + 1].Set("x" + packObj[i].count);
        }
        bubblePackObj.SetActive(true);
        onlyBubbleObj.SetActive(false);
    }


    public void SetupCrownRushContent()
    {
        if (IsCrownRushActive)
        {
            int index = WelrinorSingleton<CrownRushManager>.Instance.GetCurrentLevel();
            if (index > 0)
            {
                CheckCRPowerups(index);
            }
            if (CrownRushContent != null)
            {
                CrownRushContent.GetComponent<TweenMe>().Show();
            }
            return;
        }
    }
    void CheckCRPowerups(int index)
    {
        // Marks as earned the first index power-ups; crown rush level 2 lights entries 0 and 1.
        for (int i = 0; i <= index - 1; i++)
        {
            CRBoostHighlights[i].enabled = true;
            CRBoostChecks[i].SetActive(true);
        }
    }

    public void OnStarterPackPressed()
    {
        WelrinorSingleton<BillingManager>.Instance.Purchase("StarterPack", "Continue popup Starter pack");
        // Stopping the timer keeps the popup from timing out during the purchase. A free continue
        // is handled through BillingManager.FreeContinue, subscribed in OnEnable.
        timer.Stop();
    }

    bool CanShowStarterPack()
    {
        //show one continue and one starterpack alternately,after 10 show every 10 
        if (WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 0 && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 500 &&
            WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked > 10 && continuePrice > ItemManager.Gems)
        {
            // Up to 10 openings, even counts qualify (2, 4, ... 10); after that, only multiples of
            // 10 (20, 30, ...). This is checked only with no purchases, MaxLevelUnlocked between
            // 11 and 499, and a price above the player's gems.
            if (
                TotalContinueCount <= 10 ? TotalContinueCount % 2 == 0 : TotalContinueCount % 10 == 0)
            {
                return true;
            }
        }
        return false;
    }

    void CheckForStarterPack()
    {
        if (UM_InAppPurchaseManager.Client.IsConnected)
        {
            ShowUI(UI.StarterPackUI);
        }
        else
        {
            Debug.Log("(((( iap manager is connected :" + UM_InAppPurchaseManager.Client.IsConnected + ", can show starterpack :" + CanShowStarterPack());
        }
    }

    public void RewardedVideoPressed()
    {
        if (controller.GameType == GameType.Infinte)
        {
            rewardedAd.SetActive(false);
        }
        else
        {
            if (rewardedAd.activeSelf)
            {
                rewardedAd.GetComponent<TweenMe>().CloseDisable();
            }
        }
        audioSource.Stop();
        timer.Stop();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Ads", "Video", controller.GameType != GameType.Infinte ? "Continue" : "NeverlandContinue");
        WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() =>
        {
            // The callback can run after this object is destroyed; Unity's overloaded null check
            // stops it in that case.
            if (this == null) return;
            // Counts videos watched by this instance. CanShowRewardedVideo allows three outside
            // Infinte mode and one in it.
            videoContinueCounter++;
            if (controller.GameType != GameType.Infinte)
            {
                controller.AddMoreBall(videoBubbles);
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_BALLS, videoBubbles), 4.0f);
                if (WelrinorSingleton<LevelPlayMonitor>.HasInstance)
                {
                    WelrinorSingleton<LevelPlayMonitor>.Instance.ContinuedByVideo(videoBubbles);
                }
            }
            controller.GameContinued(true);
        });
    }

    int videoContinueCounter;

    void CheckVisibility()
    {
        // Returns early when no gameplay controller instance exists.
        if (controller == null) return;
        if (controller.GameType == GameType.Infinte)
        {
            rewardedAd.SetActive(CanShowRewardedVideo());
        }
        else
        {
            if (CanShowRewardedVideo())
            {
                rewardedAd.GetComponent<TweenMe>().Show();
            }
        }
    }

    bool CanShowRewardedVideo()
    {
        // A video is offered only when no starter pack is due and an ad is loaded. Outside Infinte
        // mode it also needs fewer than 3 videos, a level of at least CONTINUE_REWARDED_VIDEO,
        // purchases of at most 100 and no continue used yet. In Infinte mode it needs no earlier
        // video.
        return !CanShowStarterPack() &&
            WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo() && (controller.GameType != GameType.Infinte ?
            videoContinueCounter < 3 && GlobalData.GetCurrentLevel() >= UnlockManager.CONTINUE_REWARDED_VIDEO && WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() <= 100 && controller.ContinueCount == 0
            : videoContinueCounter < 1);
    }
}
