/*
 * Decides whether this player has a pending gift and grants it. Check scans three sources in a
 * fixed order: the downloaded config's toAward list filtered by IsItMine and IsValidGift, a gift
 * delivered through ReceivedPushAdminGift, and a churn gift gated by ValbeNexConfig flags and an
 * event timer. It sets MyGiftAvailable and then raises Checked. AwardGiftIfAny walks the same
 * order and awards the first match through a dialog whose Closed callback grants rewards via
 * AddGiftRewards and records the redemption. Redeemed admin gift ids live in giftUsed, which is
 * persisted as JSON in ObscuredPrefs, so Initialize runs ReadList before its first Check.
 */
using System;
using System.Collections.Generic;
using SA.Common.Models;
using SA.iOS.GameKit;
using Newtonsoft.Json;
using UnityEngine;
using ValbeNex;
using Welrinor;
using Welrinor.Dalmelix;
using CodeStage.AntiCheat.ObscuredTypes;
using Google2u;

/// <summary>
/// Gift description read from JSON, from either the config list or a push payload. Id is what gets
/// recorded once redeemed, the four id fields decide ownership in IsItMine, and each positive count
/// becomes one reward in AddGiftRewards.
/// </summary>
[Serializable]
public class AdminGift {
    public string Id {
        get;
        set;
    }
    public string Title {
        get;
        set;
    }
    public string Message {
        get;
        set;
    }
    public string AdvertiserId {
        get;
        set;
    }
    public string DeviceId {
        get;
        set;
    }
    public string PlayerId {
        get;
        set;
    }
    public string MogasId {
        get;
        set;
    }
    /// <summary>
    /// Granted as the GEMS reward type in AddGiftRewards.
    /// </summary>
    public int AwardCoins {
        get;
        set;
    }
    /// <summary>
    /// Amount of the INFINITE_LIFE reward; zero or less grants nothing.
    /// </summary>
    public int InfiniteLifeMinutes {
        get;
        set;
    }
    /// <summary>
    /// Only values above zero trigger the level unlock in AddGiftRewards.
    /// </summary>
    public int UnlockTillLevel {
        get;
        set;
    }
    /// <summary>
    /// Compared with DateTime.UtcNow in IsValidGift. A gift that leaves this unset keeps
    /// DateTime.MinValue and so always counts as expired.
    /// </summary>
    public DateTime ExpiryUtc {
        get;
        set;
    }
    public int AwardBombs {
        get;
        set;
    }
    public int AwardColorful {
        get;
        set;
    }
    public int AwardFireball {
        get;
        set;
    }
    public int AwardSnake {
        get;
        set;
    }
    public int AwardArrow {
        get;
        set;
    }
    /// <summary>
    /// Renders every property as JSON through WelrinorJsonConvert.
    /// </summary>
    public override string ToString() {
        return WelrinorJsonConvert.Serialize(this);
    }
}

public class AdminGiftChecker : WelrinorSingleton<AdminGiftChecker> {
    /// <summary>
    /// Prefs key for the JSON array of redeemed admin gift ids.
    /// </summary>
    private const string PP_GIFT_ID_USED = "AdminGiftChecker.AdminGiftUsed";
    /// <summary>
    /// Read from InMemoryMap, not prefs, so it only lasts for the session. It holds the UTC time
    /// before which AwardGiftIfAny offers nothing, and is set one hour ahead when the player
    /// postpones.
    /// </summary>
    private const string PP_KEY = "AdminGiftChecker.GiftSilenced";

    /// <summary>
    /// Event that must be ready before the churn gift is offered. After a redemption it is
    /// re-registered for 24 * 7 = 168 hours.
    /// </summary>
    private const string EVENT_GIVE_CHURN_GIFT = "AdminGiftChecker.EVENT_GIVE_CHURN_GIFT";
    private const int EVENT_GIVE_CHURN_GIFT_HOURS = 24 * 7;
    /// <summary>
    /// Set true when the churn gift is collected; while it is true the churn gift is not offered.
    /// </summary>
    private const string PP_FIREBASE_CHURN_GIVEN = "AdminGiftChecker.PP_FIREBASE_CHURN_GIVEN";

    /// <summary>
    /// Result of the last Check; AwardGiftIfAny does nothing while this is false.
    /// </summary>
    public bool MyGiftAvailable = false;

    /// <summary>
    /// Latest pushed gift; a new push replaces it, so only one pushed gift is held at a time.
    /// </summary>
    private AdminGift pushGift;
    private List<string> giftUsed = new List<string>();

    /// <summary>
    /// Raised at the end of every Check; the empty default lets it be invoked without a null check.
    /// </summary>
    public static Action Checked = () => { };

    public void Initialize() {
        // Removing before adding means repeated Initialize calls still leave exactly one Check
        // handler on each event.
        ConfigDownloader.ConfigUpdated -= Check;
        ConfigDownloader.ConfigUpdated += Check;

        ValbeNexConfigManager.ConfigUpdated -= Check;
        ValbeNexConfigManager.ConfigUpdated += Check;

        // On first run an empty list is written so that ReadList always finds a JSON array to
        // deserialize.
        if(!ObscuredPrefs.HasKey(PP_GIFT_ID_USED)) {
            SaveList();
        }
        ReadList();
        Check();
    }

    protected override void RefreshPause() {
        base.RefreshPause();

        // A resume that LocalAnalytics treats as a continued session does not trigger a re-check.
        if(!LocalAnalytics.Instance.IsContinuedSession) {
            Check();
        }
    }

    public void Check() {
        // Reset first so a gift that was redeemed or has expired since the last run stops
        // counting.
        MyGiftAvailable = false;

        if(ConfigDownloader.Instance.config.toAward != null) {
            foreach(AdminGift gift in ConfigDownloader.Instance.config.toAward) {
                if(IsItMine(gift) && IsValidGift(gift)) {
                    WelrinorLog.Warn("I have a personal gift from admin");
                    MyGiftAvailable = true;
                    break;
                }
            }
        }

        // The pushed gift still has to pass IsValidGift, but not IsItMine.
        if(pushGift != null && IsValidGift(pushGift)) {
            MyGiftAvailable = true;
        }

        if(IsFirebaseChurnGiftAvailable()) {
            MyGiftAvailable = true;
        }

        Checked();
    }

    private bool IsFirebaseChurnGiftAvailable() {
        return ValbeNexConfig.PREDICTED_CHURN &&
               (ValbeNexConfig.WILL_CHURN_STRATEGY & ValbeNexConfig.WillChurnStrategy.GiveGift) == ValbeNexConfig.WillChurnStrategy.GiveGift &&
               WelrinorEventManager.Instance.IsReady(EVENT_GIVE_CHURN_GIFT, true) &&
               !ObscuredPrefs.GetBool(PP_FIREBASE_CHURN_GIVEN);
    }

    public bool AwardGiftIfAny() {
        // Two gates apply: the last Check must have found a gift, and the postpone time must be in
        // the past. With no postpone stored, the DateTime.MinValue default always passes. Sources
        // are then tried in Check's order, and only the first match is awarded per call.
        if(MyGiftAvailable && InMemoryMap.Instance.Get<DateTime>(PP_KEY, DateTime.MinValue) < UnbiasedTime.Instance.UtcNow()) {
            if(ConfigDownloader.Instance.config.toAward != null) {
                foreach(AdminGift gift in ConfigDownloader.Instance.config.toAward) {
                    if(IsItMine(gift) && IsValidGift(gift)) {
                        AwardAdminGift(gift);
                        return true;
                    }
                }
            }

            if(pushGift != null && IsValidGift(pushGift)) {
                AwardAdminGift(pushGift);
                return true;
            }

            if(IsFirebaseChurnGiftAvailable()) {
                AwardFirebaseGift();
                return true;
            }
        }

        return false;
    }

    private void AwardFirebaseGift() {
        AdminGift gift = new AdminGift();

        // Only one reward type is given: coins when getRandomWeightageBool(25) is true, infinite
        // life otherwise. Each amount is picked from its AppConfig list.
        if(WelrinorRandom.getRandomWeightageBool(25)) {
            gift.AwardCoins = WelrinorRandom.pickRandom(AppConfig.GoldWillChurn);
        } else {
            gift.InfiniteLifeMinutes = WelrinorRandom.pickRandom(AppConfig.InifiniteLifeWillChurn);
        }
        gift.Title = TextStrings.Get(Localization.rowIds.ID_CHURN_GIFT_TITLE);
        gift.Message = TextStrings.Get(Localization.rowIds.ID_CHURN_GIFT_MESSAGE);
        // This id is never added to giftUsed; repeats are blocked by PP_FIREBASE_CHURN_GIVEN
        // instead.
        gift.Id = "FirebaseChurnGift." + WelrinorIdentifiers.Instance.WelrinorAdvertiserId;

        WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(gift.Message, gift.Title, new string[] { TextStrings.Get(Localization.rowIds.ID_COLLECT) }, false, WelrinorSingletonSafe<SpriteLoader>.Instance.others.adminGift, TweenMe.ShowEffect.Scale0to1).Closed += (string buttonText) => {
            // Rewards are granted only once the dialog's Closed callback fires, whatever button
            // text it reports.
            AddGiftRewards(gift, ReasonLabel.FirebaseChurnGift);

            MyGiftAvailable = false;
            ObscuredPrefs.SetBool(PP_FIREBASE_CHURN_GIVEN, true);
            // Restarts the churn event timer for 168 hours.
            WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_GIVE_CHURN_GIFT, EVENT_GIVE_CHURN_GIFT_HOURS);
            ValbeNexbaseAnalytics.SendFirebaseChurnGiftHit(gift);
            WelrinorGoogleAnalytics.Instance.SendEventHit("FirebaseChurnGift", "Redeemed", gift.Id, gift.AwardCoins);
            Check();
        };
    }

    private void AddGiftRewards(AdminGift gift, ReasonLabel reasonLabel) {
        // Unlock levels
        if(gift.UnlockTillLevel > 0) {
            // Level unlocks go to ScoreManager directly, not through GiftManager.
            ScoreManager.Instance.CheckLevelsAreUnlocked(gift.UnlockTillLevel);
        }

        // Each positive field adds one reward tagged with reasonLabel; a gift with all counts at
        // zero sends nothing to GiftManager.
        List<GiftManager.GiftReward> rewards = new List<GiftManager.GiftReward>();

        if(gift.AwardCoins > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, gift.AwardCoins, reasonLabel));
        }
        if(gift.AwardBombs > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.BOMB, gift.AwardBombs, reasonLabel));
        }
        if(gift.AwardColorful > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.COLORFUL, gift.AwardColorful, reasonLabel));
        }
        if(gift.AwardFireball > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.FIREBALL, gift.AwardFireball, reasonLabel));
        }
        if(gift.AwardSnake > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.SNAKE, gift.AwardSnake, reasonLabel));
        }
        if(gift.AwardArrow > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.ARROW, gift.AwardArrow, reasonLabel));
        }
        if(gift.InfiniteLifeMinutes > 0) {
            rewards.Add(new GiftManager.GiftReward(GiftManager.GiftType.INFINITE_LIFE, gift.InfiniteLifeMinutes, reasonLabel));
        }

        if(rewards.Count > 0) {
            GiftManager.Instance.GiveGifts(rewards);
        }
    }

    private void AwardAdminGift(AdminGift gift) {
        if(!string.IsNullOrEmpty(gift.Message)) {
            WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(gift.Message, gift.Title, new string[] { TextStrings.Get(Localization.rowIds.ID_OK) }, true, WelrinorSingletonSafe<SpriteLoader>.Instance.others.adminGift, TweenMe.ShowEffect.Scale0to1).Closed += (string buttonText) => {
                // The OK text redeems the gift; any other button takes the postpone branch.
                if(buttonText == TextStrings.Get(Localization.rowIds.ID_OK)) {
                    AddGiftRewards(gift, ReasonLabel.AdminGift);

                    // Recording and saving the id before Check makes IsValidGift reject this gift
                    // from now on.
                    giftUsed.Add(gift.Id);
                    SaveList();
                    MyGiftAvailable = false;
                    ValbeNexbaseAnalytics.SendAdminGiftHit(gift);
                    WelrinorGoogleAnalytics.Instance.SendEventHit("AdminGift", "Redeemed", gift.Id, -1);
                    Check();
                } else { // Later
                    // Postpones for one hour. MyGiftAvailable stays true and the gift stays valid,
                    // but AwardGiftIfAny returns false until then.
                    InMemoryMap.Instance.Set(PP_KEY, UnbiasedTime.Instance.UtcNow().AddHours(1));
                }
            };
        }
    }

    /// <summary>
    /// A single matching identifier is enough, checked as device id, advertiser id, game-service
    /// player id, then Dalmelix user id. Empty ids on the gift never match.
    /// </summary>
    private bool IsItMine(AdminGift gift) {
        if(!string.IsNullOrEmpty(gift.DeviceId) && gift.DeviceId.Equals(WelrinorIdentifiers.Instance.DeviceId)) {
            return true;
        }

        if(!string.IsNullOrEmpty(gift.AdvertiserId) && gift.AdvertiserId.Equals(WelrinorIdentifiers.Instance.WelrinorAdvertiserId)) {
            return true;
        }

        // The player-id and Dalmelix checks only match when those services have an instance;
        // otherwise they are skipped.
        if(!string.IsNullOrEmpty(gift.PlayerId) && UM_GameServiceManager.HasInstance && UM_GameServiceManager.Instance.Player != null && gift.PlayerId == UM_GameServiceManager.Instance.Player.PlayerId) {
            return true;
        }

        if(!string.IsNullOrEmpty(gift.MogasId) && Dalmelix.HasInstance && gift.MogasId == Dalmelix.Instance.UserId) {
            return true;
        }

        return false;
    }


    private bool IsValidGift(AdminGift gift) {
        // Already-redeemed ids are rejected before expiry is looked at.
        if(giftUsed.Contains(gift.Id)) {
            WelrinorLog.Warn("Already used this gift: " + gift.Id);
            return false;
        }

        if(gift.ExpiryUtc < DateTime.UtcNow) {
            WelrinorLog.Warn("Gift is expired: " + gift.Id);
            return false;
        }

        return true;
    }

    private void SaveList() {
        // Rewrites the whole list each time it is saved.
        ObscuredPrefs.SetString(PP_GIFT_ID_USED, JsonConvert.SerializeObject(giftUsed));
    }

    private void ReadList() {
        // Replaces the in-memory list with whatever the prefs hold.
        giftUsed = JsonConvert.DeserializeObject<List<string>>(ObscuredPrefs.GetString(PP_GIFT_ID_USED));
    }

    public void ReceivedPushAdminGift(string giftPushJson) {
        // Replaces any earlier pushed gift, then re-checks so MyGiftAvailable reflects it at once.
        pushGift = WelrinorJsonConvert.DeserializeObject<AdminGift>(giftPushJson);
        Check();
    }
}
