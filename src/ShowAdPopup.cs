/*
 * Runs once each time the map scene starts and chooses what, if anything, interrupts the player: a
 * forced map ad, pending gifts, an ad after returning from Neverland, a level-milestone or unlock
 * popup, or one randomly weighted promotional popup. Start sets an ad-gap multiplier and launches
 * ShowPopupCoroutine. The coroutine waits for loading, gift awarding and the update dialog in that
 * order, then tries ShowLevelSpecificPopups and falls back to ShowPopup behind level, play-time
 * and gap checks. Gaps compare UTC timestamps stored in InMemoryMap under string keys. Other code
 * registers an unlock callback through SetUnlockingFunction and calls back the returned
 * OnUnlockingComplete; CanMoveLevelIndicator reports whether that and the popup decision are both
 * done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using Welrinor.Dalmelix.API;
using ValbeNex;
using UnityEngine;
using Button = UnityEngine.UI.Button;

public class ShowAdPopup : WelrinorSingletonScene<ShowAdPopup>
{
    private const string PP_NEW_NEVERLAND_TUTORIAL = "New.Neverland";
    
    private const string fbPopupKeyEvent = "FbAdPopup";
    private const string fbConnectPopupKeyEvent = "FbConnectPopupKeyEvent";
    /// <summary>
    /// Callback registered through SetUnlockingFunction; while it is null, CallUnlockingFunction
    /// does nothing and returns false.
    /// </summary>
    private Action unlockingFunction;

    [SerializeField] private LocalGiftUI localGiftUI;
    [SerializeField] private WelrinorButtonInteractable spinWheelButton;
    [SerializeField] private NeverlandButton neverlandButton;
    [SerializeField] private TotalStarButton totalStarButton;

    [SerializeField]
    private TourneyWelcomPopupView TourneyWelcomPopupView;

    [SerializeField]
    private TourneyRewardPopupView TourneyRewardPopupView;
    [SerializeField] private CrownRushIntroPopup CrownRushEventPopup;
    [SerializeField] private GameObject CrownrushOverlay;

    /// <summary>
    /// True when the MAP_FORCE ad was shown on this visit, so ShowPopup skips its own interstitial
    /// and two ads do not stack.
    /// </summary>
    private bool advertisementShown;
    
    /// <summary>
    /// Set at the end of every finished coroutine path; it stays false if OnDisable stops the
    /// coroutine first, which keeps CanMoveLevelIndicator false.
    /// </summary>
    private bool popupShowed;
    private bool isUnlockGateOrAchievement;

    /// <summary>
    /// Seconds of session play time that must pass before the general popup may appear.
    /// </summary>
    private float FIRST_POPUP_DELAY = 10.0f;
    

    /// <summary>
    /// At least 60 seconds between any two popups, checked against anyPopupKey.
    /// </summary>
    private float MIN_POPUP_GAP = 60 * 1.0f;
    /// <summary>
    /// 600 seconds between sale popups and between IAP popups, each tracked under its own key.
    /// </summary>
    private float MIN_SALE_OR_IAP_POPUP_GAP = 60*10;
    /// <summary>
    /// Multiplies the configured MinGap in GetMinGap; a lower value means interstitials may come
    /// more often.
    /// </summary>
    private float AdvGapMulti = 1;

    /// <summary>
    /// Keys under which SetTime stores the last show time that CheckDeltaTime reads.
    /// </summary>
    private string anyPopupKey = "AnyPopup";
    private string salePopupKey = "SalePopup";
    private string crossPromoKey = "CrossPromoPopup";
    private string iapPopupKey = "IapPopup";
    
    private void Start()
    {

        popupShowed = false;
        isUnlockGateOrAchievement = false;
        advertisementShown = false;
        AdvGapMulti = 1;
        // Each condition multiplies by 0.85, so both together give 0.7225; a configured MinGap of
        // 120 seconds then becomes about 86.7 seconds.
        if (LocalAnalytics.Instance.GetAppSessionCount() > 15)
        {
            // REduce Delta Gap
            AdvGapMulti *= 0.85f;
        }

        if (UniRate.Instance.usedDays > 5)
        {
            // REduce Delta Gap
            AdvGapMulti *= 0.85f;
        }

        StartCoroutine(ShowPopupCoroutine());
        Resources.UnloadUnusedAssets();
    }

    private void OnDisable()
    {
        // Stops the popup sequence if the scene object goes away mid-wait, so no popup fires on a
        // disabled scene.
        StopAllCoroutines();
    }

    private IEnumerator ShowPopupCoroutine()
    {
        // Waits until the loading overlay is hidden, then briefly more, before anything is shown
        // over the map.
        yield return new WaitUntil(WelrinorLoading.Instance.IsSnowFlakeHidden);
        yield return new WaitForSeconds(0.1f);

        // The result is kept so ShowPopup can skip a second interstitial.
        advertisementShown = AdvLocationManager.Instance.ShowAd(AdLocation.MAP_FORCE);
        GiftUI.Instance.AwardPendingGifts();

        // Waiting for gift awarding keeps later dialogs from opening over the gift animation.
        yield return new WaitUntil(GiftUI.Instance.IsNotAwardingGift);

        // Neverland return path: either no ad at all when the config turns it off, or an ad
        // attempt after 1.25 unscaled seconds and after the preroll UI closes. ShowAdvertisement
        // still applies its gap checks here.
        if (IsNeverlandReturn())
        {
            if (!ValbeNexConfig.NEVERLAND_SHOW_AD)
            {
                popupShowed = true;
                yield break;
            }
            
            yield return new WaitForSecondsRealtime(1.25f);
            while (neverlandButton.neverlandPreRollUI != null && neverlandButton.neverlandPreRollUI.isActiveAndEnabled)
                yield return null;
            ShowAdvertisement("NeverlandReturn");
            popupShowed = true;
            yield break;
        }

        var isUpdateUI = false;
        // Show signals completion through the callback; the coroutine waits on the flag that
        // callback sets.
        UpdateUI.Instance.Show(() => isUpdateUI = true);
        yield return new WaitUntil(() => isUpdateUI );

        // Short-circuit order matters: level popups and admin gifts are tried first and run for
        // their side effects, and the general popup is considered only if neither showed, the
        // level threshold is met, play time exceeds 10 seconds and 60 seconds have passed since
        // the last popup.
        if (!ShowLevelSpecificPopups() &&
            !AdminGiftChecker.Instance.AwardGiftIfAny() &&
            UnlockManager.Instance.MaxLevelUnlocked >= UnlockManager.Instance.ShowAdMapPopup &&
            LocalAnalytics.Instance.GetSessionPlayTimeInSeconds() > FIRST_POPUP_DELAY &&
            CheckDeltaTime(anyPopupKey, MIN_POPUP_GAP))
        {
            ShowPopup();
        }

        popupShowed = true;
    }

    /// <summary>
    /// Clicks the Neverland button and clears the played flag, so it returns true only once per
    /// return from Neverland.
    /// </summary>
    private bool IsNeverlandReturn()
    {
        if (NeverlandManager.Instance.NeverlandPlayed)
        {
            neverlandButton.FireClick();
            NeverlandManager.Instance.NeverlandPlayed = false;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Checks in a fixed priority order; the first match shows its UI and returns true. Branches
    /// that clear NeedShowPlayDialog keep the play dialog from opening on top, and level-reward
    /// branches set NewLevelRewardRecieved so each fires once for the newly unlocked level.
    /// </summary>
    private bool ShowLevelSpecificPopups()
    {
        if (DalmelixTourneyManager.HasInstance && DalmelixTourneyManager.Instance.IsTourneyUIEnable 
            && DalmelixTourneyManager.Instance.IsRewardAvailable()) {
            TourneyRewardPopupView.Show ();
            
            LevelSelectController.NeedShowPlayDialog = false;
            return true;
        }
        
        // Requiring the new level to equal the max unlocked level limits this to first arrival at
        // level 9, not replays.
        if (LevelSelectController.NewUnlockedLevel == 9 &&
            UnlockManager.Instance.MaxLevelUnlocked == LevelSelectController.NewUnlockedLevel &&
            !LevelSelectController.NewLevelRewardRecieved)
        {
            LocalGiftTutorial();
            LevelSelectController.NeedShowPlayDialog = false;

            LevelSelectController.NewLevelRewardRecieved = true;
            return true;
        }
        
        if (LevelSelectController.NewUnlockedLevel == 15 &&
            UnlockManager.Instance.MaxLevelUnlocked == LevelSelectController.NewUnlockedLevel &&
            !LevelSelectController.NewLevelRewardRecieved)
        {
            // A dialog with an overlay button placed over the spin wheel; tapping the overlay
            // forwards the click to the real button.
            var popup = WelrinorDialog.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_COLLECT_SPINWHEEL),
                TextStrings.Get(Google2u.Localization.rowIds.ID_MAGIC_WHEEL),
                null, false, SpriteLoader.Instance.mapIcon.spinWheel);
            var position = new Vector2(spinWheelButton.transform.position.x, spinWheelButton.transform.position.y);
            popup.ShowOverlayButton(position, () => spinWheelButton.FireClick());
            LevelSelectController.NeedShowPlayDialog = false;
            LevelSelectController.NewLevelRewardRecieved = true;
            return true;
        }
        
        if (GlobalData.IsNeverlandActive &&
            !PlayerPrefs.HasKey("Neverland.Update") &&
            LevelSelectController.NewUnlockedLevel == 25 &&
            UnlockManager.Instance.MaxLevelUnlocked == LevelSelectController.NewUnlockedLevel &&
            !LevelSelectController.NewLevelRewardRecieved)
        {
            PlayerPrefs.SetInt(PP_NEW_NEVERLAND_TUTORIAL, 1);
            NeverlandTutorial();
            LevelSelectController.NeedShowPlayDialog = false;

            LevelSelectController.NewLevelRewardRecieved = true;
            return true;
        }
        
        
        // Welcome pack offer at either of two levels when that level is the current max and the
        // pack is not owned; unlike the other branches it leaves NeedShowPlayDialog alone.
        if (LevelSelectController.NewUnlockedLevel == UnlockManager.WELCOME_PACK_LEVEL ||
            LevelSelectController.NewUnlockedLevel == UnlockManager.WELCOME_PACK_LEVEL_SECOND)
        {
            if (LevelSelectController.NewUnlockedLevel == UnlockManager.Instance.MaxLevelUnlocked &&
                !SeasonalPackManager.Instance.IsPackPurchased(SeasonalPackManager.PackType.WELCOME))
            {
                BuyDialog.Instance.BuyItem("WelcomePack", null, null, false, "MapAdPopup");
                return true;
            }
        }

        // All five lookups happen first; they are then checked in the order animal, boost, baby
        // bird theme, character theme, dragon theme, and only the first non-None is shown.
        var unlockableAnimal = UnlockManager.Instance.ToUnlockAnimal(LevelSelectController.NewUnlockedLevel);
        var unlockableBoost = UnlockManager.Instance.ToUnlockBoost(LevelSelectController.NewUnlockedLevel);
        var unlockableBabyBirdTheme = UnlockManager.Instance.ToUnlockBabyBirdTheme(LevelSelectController.NewUnlockedLevel);
        var unlockableCharacterTheme = UnlockManager.Instance.ToUnlockCharacterTheme(LevelSelectController.NewUnlockedLevel);
        var unlockableDragonTheme = UnlockManager.Instance.ToUnlockDragonTheme(LevelSelectController.NewUnlockedLevel);

        if (unlockableAnimal != Animals.None)
        {
            UnlockUI.Instance.UnlockAnimal(unlockableAnimal);
            return true;
        }

        if (unlockableBoost != BoostType.None)
        {
            UnlockUI.Instance.UnlockBoost(unlockableBoost);
            return true;
        }

        if (unlockableBabyBirdTheme != RescueBirdTheme.None)
        {
            UnlockUI.Instance.UnlockBabyBirdTheme(unlockableBabyBirdTheme);
            return true;
        }

        if (unlockableCharacterTheme != CharacterTheme.None)
        {
            UnlockUI.Instance.UnlockCharacterTheme(unlockableCharacterTheme);
            return true;
        }

        if (unlockableDragonTheme != EnemyTheme.None)
        {
            UnlockUI.Instance.UnlockDragonTheme(unlockableDragonTheme);
            return true;
        }

        // Fires when both the max level and the new level follow achievement levels and the reward
        // is not yet taken. Unlike the every-20-levels check below, this branch returns true even
        // when no unlock function is registered.
        if (WelrinorMapAchievementManager.Instance.IsAchievementLevel(UnlockManager.Instance.MaxLevelUnlocked - 1) &&
            WelrinorMapAchievementManager.Instance.IsAchievementLevel(LevelSelectController.NewUnlockedLevel - 1) && 
            !LevelSelectController.NewLevelRewardRecieved)
        {
            CallUnlockingFunction();
            return true;
        }

        // Every 20 levels: max levels 21, 41, 61 give a remainder of 0 (and so does 1). It stops
        // the chain only if a function was registered.
        if ((UnlockManager.Instance.MaxLevelUnlocked - 1) % 20 == 0)
        {
            if (CallUnlockingFunction())
                return true;
        }

        // The rating prompt is offered only while the network is reachable.
        if (WelrinorReachability.Instance.IsReachable)
        {
            if (UniRate.Instance.ShouldPromptForRating() || (!UniRate.Instance.ratedAnyVersion && UnlockManager.RATE_LEVELS.Contains(GlobalData.GetCurrentLevel())))
            {
                RateDialog.Instance.Prompt();
                return true;
            }
        }

        // Shown once per flag set, after which the flag is cleared.
        if (UnlockManager.Instance.MaxLevelUnlocked >= 6000 && LevelSelectController.NeedShowLevelsComplete)
        {
            ComingSoonButton.ShowComingSoonDialog();
            LevelSelectController.NeedShowLevelsComplete = false;
            return true;
        }
        
        #region CrownRush Event

        // Crown Rush intro at level 310 or later, once, marked shown right away together with its
        // overlay.
        if (CrownRushManager.Instance.IsCrownRushAvailable
            && UnlockManager.Instance.MaxLevelUnlocked >= 310
            && !CrownRushManager.Instance.IsIntroShown())
        {
            LevelSelectController.NeedShowPlayDialog = false;

            CrownRushEventPopup.gameObject.SetActive(true);
            CrownRushManager.Instance.SetIntroShowTrue();
            CrownrushOverlay.SetActive(true);
            return true;
        }

        #endregion
        
        #region Mogas Tourney
        
        // Tourney welcome at level 40 or later; it is marked unlocked before showing, so it cannot
        // appear twice.
        if (DalmelixTourneyManager.Instance.IsTourneyUIEnable
            && !DalmelixTourneyManager.Instance.GetIsTourneyUnlocked()
            && UnlockManager.Instance.MaxLevelUnlocked >= 40
            && DalmelixTourneyManager.Instance.IsLeagueIdAvailable())
        {
            DalmelixTourneyManager.Instance.SetIsTourneyUnlocked();

            TourneyWelcomPopupView.Show ();
            LevelSelectController.NeedShowPlayDialog = false;
            return true;
        }

        #endregion
        

        return false;
    }

    /// <summary>
    /// Replaces any earlier callback and hands back OnUnlockingComplete, which the caller must
    /// invoke when done; until then touch scrolling stays off and the level indicator stays put.
    /// </summary>
    public Action SetUnlockingFunction(Action unlockFunc)
    {
        unlockingFunction = unlockFunc;
        return OnUnlockingComplete;
    }

    public bool CallUnlockingFunction()
    {
        if (unlockingFunction != null)
        {
            isUnlockGateOrAchievement = true;
            TouchScroller.Enabled = false;
            unlockingFunction.Invoke();
            return true;
        }

        return false;
    }

    public void OnUnlockingComplete()
    {
        TouchScroller.Enabled = true;
        isUnlockGateOrAchievement = false;
    }

    /// <summary>
    /// True only after the popup decision has finished and no gate or achievement unlock is
    /// running.
    /// </summary>
    public bool CanMoveLevelIndicator()
    {
        return popupShowed && !isUnlockGateOrAchievement;
    }

    /// <summary>
    /// Tries candidates in a fixed order, and isAnyPopupShow stops later ones, so at most one popup
    /// shows. Most chances are weighted by the premium factor.
    /// </summary>
    private void ShowPopup()
    {
        var isAnyPopupShow = false;

        // Factor times 100, clamped to 10..90: a factor of 0.05 gives 10 and 0.5 gives 50; it is
        // passed as the weight of the random roll.
        var premiumAdjustFactor = Mathf.Clamp(100 * AdvManager.Instance.GetPremimumFactor(), 10, 90);

        // Show Sale Popup
        var saleInfo = SaleManager.Instance.GetIAPSaleInfo();
        if (!isAnyPopupShow && saleInfo != null &&
            WelrinorRandom.getRandomWeightageBool(premiumAdjustFactor) &&
            CheckDeltaTime(salePopupKey, MIN_SALE_OR_IAP_POPUP_GAP))
        {
            isAnyPopupShow = true;
            SetTime(salePopupKey);
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "MapAdPopup.Sale");
        }
        
        // Cross Promotion Popup
        premiumAdjustFactor = Mathf.Clamp(100 * AdvManager.Instance.GetPremimumFactor(), 20, 60);
        // The cross-promo gap scales with the premium factor: 0.5 × 60 × 4 = 120 seconds.
        // isAnyPopupShow is set only if an app to promote exists.
        if (!isAnyPopupShow && UnlockManager.Instance.MaxLevelUnlocked >= 16 &&
            WelrinorRandom.getRandomWeightageBool(premiumAdjustFactor) &&
            CheckDeltaTime(crossPromoKey, AdvManager.Instance.GetPremimumFactor() * 60 * 4))
        {
            var appToPromote = AppInstallChecker.Instance.GetAppToPromote();
            if (appToPromote != null)
            {
                isAnyPopupShow = true;
                SetTime(crossPromoKey);
                CrossPromoUI.Instance.Show(appToPromote, true);
            }
        }

        // Show Connect PopUp
        if (!isAnyPopupShow && UnlockManager.Instance.MaxLevelUnlocked >= 399 && FacebookManager.HasInstance &&
            !FacebookManager.Instance.IsLoggedIn &&
            WelrinorEventManager.Instance.IsReady(fbConnectPopupKeyEvent, true))
        {
            WelrinorEventManager.Instance.ResetRegisterEventHours(fbConnectPopupKeyEvent, 4*24);
            FBConnectUI.Instance.Show();
            isAnyPopupShow = true;
        }

        // Show Fb Invite
        if (UnlockManager.Instance.MaxLevelUnlocked >= 10 &&
            !isAnyPopupShow && FacebookManager.Instance.IsLoggedIn &&
            WelrinorEventManager.Instance.IsReady(fbPopupKeyEvent, true) &&
            FbAppRequestManager.Instance.LastInvitedHoursGap(80))
        {
            var yes = TextStrings.Get(rowIds.ID_YES);
            isAnyPopupShow = true;
            WelrinorEventManager.Instance.ResetRegisterEventHours(fbPopupKeyEvent, 40);
            
            var message = Communicator.FbInviteDialog();
            var title = TextStrings.Get(rowIds.ID_SOCIAL_REWARD_FB_INVITE);
            PopupCanvas.Instance.ShowFBPopup("ShowAdPopup", true, 99);
            WelrinorDialog.Instance.Show(message, title,
                new[] {yes}, true, SpriteLoader.Instance.others.inviteFriends,
                TweenMe.ShowEffect.Scale0to1, WelrinorPivot.None, string.Empty, true).Closed += button => {
                // Only the yes button sends invites; on any close the leaderboard plane is closed
                // if the canvas still exists.
                if (button == yes)
                    FbAppRequestManager.Instance.InviteAll();

                if (PopupCanvas.HasInstance)
                    PopupCanvas.Instance.mogasLeaderboardPlane.CloseDisable();
            };
        }

        // Show Ads Popup
        premiumAdjustFactor = 1.0f - AdvManager.Instance.GetPremimumFactor();

        // The weight is 90 × (1 − factor), with no clamp: a factor of 0.25 gives 67.5.
        // ShowAdvertisement can still refuse because of the gap, and then nothing counts as shown.
        if ((!isAnyPopupShow && !advertisementShown &&
             UnlockManager.Instance.MaxLevelUnlocked >= UnlockManager.Instance.MIN_LEVEL_FOR_AD) &&
            WelrinorRandom.getRandomWeightageBool(90 * premiumAdjustFactor) && ShowAdvertisement("Map"))
        {
            isAnyPopupShow = true;
        }

        // Show IAP
        premiumAdjustFactor = Mathf.Clamp(100 * AdvManager.Instance.GetPremimumFactor(), 10, 90);
        
        // The clamped value is multiplied by 60 here, so a factor of 0.5 gives a weight of 3000.
        if (!isAnyPopupShow && (UnlockManager.Instance.MaxLevelUnlocked >= 11 && WelrinorRandom.getRandomWeightageBool(premiumAdjustFactor * 60)) &&
            CheckDeltaTime(iapPopupKey, MIN_SALE_OR_IAP_POPUP_GAP))
        {
            isAnyPopupShow = true;
            
            SetTime(iapPopupKey);
            // A coin flip picks between a gold SKU and a product SKU.
            BuyDialog.Instance.BuyItem(
                WelrinorRandom.getRandomBool()
                    ? BuyDialog.Instance.GetProbableGoldSku()
                    : BuyDialog.Instance.GetProbableProductSku(),
                null, null, false, "MapAdPopup");
        }
        
        // The shared timestamp moves only when something was shown, so the 60-second gap counts
        // from the last real popup.
        if (isAnyPopupShow)
        {
            SetTime(anyPopupKey);
        }
        else
        {
            WelrinorLog.Warn("No popup to show");
        }
    }

    /// <summary>
    /// A key with no stored time defaults to DateTime.MinValue, so the first check for any key
    /// passes; otherwise the elapsed UTC seconds must be strictly greater than the limit.
    /// </summary>
    private bool CheckDeltaTime(string key, float second)
    {
        return DateTime.UtcNow.Subtract(InMemoryMap.Instance.Get<DateTime>(key, DateTime.MinValue)).TotalSeconds > second;
    }
    
    private void SetTime(string key)
    {
        InMemoryMap.Instance.Set(key, DateTime.UtcNow);
    }

    /// <summary>
    /// Configured minimum gap scaled by AdvGapMulti, such as 0.7225 × MinGap for long-time players.
    /// </summary>
    private float GetMinGap()
    {
        return ConfigDownloader.Instance.config.setting.MinGap * AdvGapMulti;
    }

    /// <summary>
    /// Needs both enough time since the last ad and CanShowAds; it logs an analytics event with the
    /// location before requesting the interstitial, and true means the request was made.
    /// </summary>
    private bool ShowAdvertisement(string location)
    {
        if (AdvManager.Instance.GetLastAdShownDeltaSec() > GetMinGap() && AdvManager.Instance.CanShowAds())
        {
            WelrinorGoogleAnalytics.Instance.SendEventHit("Ads", "Interstitial",
                location);
            AdvManager.Instance.ShowInterstitial();
            return true;
        }

        return false;
    }

    private void LocalGiftTutorial()
    {
        // Marks the gift ready before the dialog, so the overlay tap on the gift UI finds
        // something to collect.
        PlayGiftManager.Instance.MarkReady();
        var popup = WelrinorDialog.Instance.Show(TextStrings.Get(rowIds.ID_COLLECT_GIFT),
            TextStrings.Get(rowIds.ID_TREASURE),
            null, false, SpriteLoader.Instance.others.giftBox);
        var position = new Vector2(localGiftUI.transform.position.x, localGiftUI.transform.position.y);
        popup.ShowOverlayButton(position, () => localGiftUI.ButtonClicked());
    }

    private void NeverlandTutorial()
    {
        var popup = WelrinorDialog.Instance.Show(TextStrings.Get(rowIds.ID_NEVERLAND_UNLOCK),
            TextStrings.Get(rowIds.ID_NEVERLAND_TITLE),
            null, false, SpriteLoader.Instance.others.neverlandTicketIcon);
        var position = new Vector2(neverlandButton.transform.position.x, neverlandButton.transform.position.y);
        popup.ShowOverlayButton(position, () => neverlandButton.FireClick(), true);
    }
}
