/*
 * Decides whether an interstitial may show at a location and shows it. ShowAd needs AdvManager's
 * global permission and then CanShowAd's checks, in order: config is present, enough seconds since
 * the last ad, the Amazon Underground shortcut, a startup delay, no premium factor, and finally a
 * per-location level and play-time threshold. On success it logs an analytics event and asks
 * AdvManager to show the interstitial after the given delay.
 */
using UnityEngine;

namespace Welrinor
{
    public class AdvLocationManager : WelrinorSingleton<AdvLocationManager>
    {
        /// <summary>
        /// Compared with realtimeSinceStartup, so no ad shows in the first 20 seconds of a run.
        /// </summary>
        float FIRST_AD_DELAY = 20f; //Delay first Ad at application start

        private int MaxLevel
        {
            get { return WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked; }
        }

        /// <summary>
        /// Per-location minimum unlocked level comes from downloaded config; an unknown location
        /// logs an error and returns 0, so the level check passes.
        /// </summary>
        private int GetUnlockLevel(AdLocation loc)
        {
            switch(loc) {
                case AdLocation.QUEST_COMPLETE:
                    return WelrinorSingleton<ConfigDownloader>.Instance.config.setting.AdLevelQuest;
                case AdLocation.SPIN_WHEEL:
                    return WelrinorSingleton<ConfigDownloader>.Instance.config.setting.AdLevelSpinWheel;
                case AdLocation.LOCAL_GIFT:
                    return WelrinorSingleton<ConfigDownloader>.Instance.config.setting.AdLevelLocalGift;
                case AdLocation.MAP_FORCE:
                    return WelrinorSingleton<ConfigDownloader>.Instance.config.setting.AdLevelMap;
                case AdLocation.MENU_SCREEN:
                    return WelrinorSingleton<ConfigDownloader>.Instance.config.setting.AdLevelMenu;
                default:
                    WelrinorLog.Error("GetUnlockLevel: " + loc);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Play-time threshold compared with GetTotalTimePlayed: 20 for the quest, spin, gift and
        /// map locations, 40 for the menu; an unknown location returns 0.
        /// </summary>
        private float GetUnlockTotalMinutes(AdLocation loc)
        {
            switch(loc) {
                case AdLocation.QUEST_COMPLETE:
                case AdLocation.SPIN_WHEEL:
                case AdLocation.LOCAL_GIFT:
                case AdLocation.MAP_FORCE:
                    return 20f;
                case AdLocation.MENU_SCREEN:
                    return 40f;
                default:
                    WelrinorLog.Error("GetUnlockLevel: " + loc);
                    break;
            }
            return 0f;
        }

        bool CanShowAd(AdLocation location)
        {
            if(WelrinorSingleton<ConfigDownloader>.Instance.config.setting == null) {
                WelrinorLog.Error("Setting is null: " + WelrinorSingleton<ConfigDownloader>.Instance.config);
                return false;
            }
            // This gap check runs before the Underground branch, so it applies there too.
            if(WelrinorSingleton<AdvManager>.Instance.GetLastAdShownDeltaSec() < WelrinorSingleton<ConfigDownloader>.Instance.config.setting.MinGapAdLocation) {
                return false;
            }
            // Underground builds return here and skip the startup delay, premium and play-time
            // checks.
            if(WelrinorLibSetting.IsAmazonUnderground())
            {
                return (MaxLevel >= WelrinorSingleton<ConfigDownloader>.Instance.config.setting.AdLevelUnderground);
            }
            if(Time.realtimeSinceStartup < FIRST_AD_DELAY) {
                return false;
            }
            // Any positive premium factor blocks every location.
            if(WelrinorSingleton<AdvManager>.Instance.GetPremimumFactor() > 0) {
                return false;
            }

            int unlockLevel = GetUnlockLevel(location);
            float unlockTotalMinutes = GetUnlockTotalMinutes(location);

            // For example, with AdLevelMenu at 10, a menu ad passes at max level 12 with 45
            // played, but fails with 30 played.
            return (MaxLevel >= unlockLevel && WelrinorSingleton<LocalAnalytics>.Instance.GetTotalTimePlayed() >= unlockTotalMinutes);
        }

        public bool ShowAd(AdLocation location, float delay = 0f)
        {
            // Short-circuit && means CanShowAd's checks and error logs run only when ads are
            // allowed at all; the result is true only when a show was requested.
            if(WelrinorSingleton<AdvManager>.Instance.CanShowAds() && CanShowAd(location)) {
                // Log to GA
                WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Ads", "Interstitial", location.ToString(), 1, null, null, null, false);
                
                // Show Ad
                WelrinorSingleton<AdvManager>.Instance.ShowInterstitial(delay);
                return true;
            }
            return false;
        }
    }
}
