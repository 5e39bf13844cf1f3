/*
 * Decides whether ads may be shown and tracks when one is on screen. CanShowAds combines a
 * spending-based premium factor, past in-app purchase dollars and the ValbeNexConfig buyer
 * prediction. Interstitial and rewarded calls pass through to a WelrinorGoogleAdsManager that
 * Initialize adds to this game object, so Initialize must run first. AdOpen and AdClosed mute
 * music and stop time, then restore both, and isAdShowing stops either step running twice in a
 * row.
 */
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using ValbeNex;
using System;
using UnityEngine;

namespace Welrinor {
public class AdvManager : WelrinorSingleton<AdvManager> {
    WelrinorGoogleAdsManager welrinorGoogleAds;

    public bool isAdShowing = false;

    /// <summary>
    /// Starting at -100 makes GetLastAdShownDeltaSec report at least 100 seconds before the first
    /// interstitial.
    /// </summary>
    float lastInterstitialShown = -100;

    const bool testGUI = false;

        /// <summary>
        /// Tier value from the last purchase fetch, or 0 when the manager or its data is absent.
        /// </summary>
        public float GlobalTierValue {
            get {
                if(DalmelixAPIUserDeviceManager.HasInstance && DalmelixAPIUserDeviceManager.Instance.lastFetchPurchases != null) // do not use Mogas because it creates the gameObject
				{
                    return DalmelixAPIUserDeviceManager.Instance.lastFetchPurchases.TierValue;
                }
                return 0; // failed
			}
        }

        bool CanShowAdsToPredictedBuyer() {
            // Blocks ads only when a purchase is predicted and WILL_BUY_STRATEGY has the NoAds bit
            // set.
            if(ValbeNex.ValbeNexConfig.PREDICTED_BUY && (ValbeNex.ValbeNexConfig.WILL_BUY_STRATEGY & ValbeNex.ValbeNexConfig.WillBuyStrategy.NoAds) == ValbeNex.ValbeNexConfig.WillBuyStrategy.NoAds) {
                return false;
            }
            return true;
        }

        public bool CanShowAds() {
            // Any recorded purchase dollars above zero disable ads on their own, even when the
            // premium factor is below 1.
            return !IsPremiumUser() && LocalAnalytics.Instance.GetDollarsInAppPurchase() <= 0 && CanShowAdsToPredictedBuyer(); 
		
		}

		public float GetLastAdShownDeltaSec()
		{
			return Time.realtimeSinceStartup - lastInterstitialShown;
		}

		public bool IsPremiumUser()
		{

// Only a factor of exactly 1 counts, which means 10 dollars or more spent.
return GetPremimumFactor() >= 1;
		}

		/// <summary>
		/// if User premium may be lighter Ad
		/// max = 1
		/// min = 0
		/// </summary>
		/// <returns>The premimum factor.</returns>
		public float GetPremimumFactor()
		{
			// Amazon Underground builds get 0 before any spending is considered.
			if(WelrinorLibSetting.IsAmazonUnderground())
			{
				return 0;
			}


			// Thresholds run from highest to lowest and the first match wins. For example, 6
			// dollars with tier 30 gives 0.5, and tier 40 with 2 dollars gives 0.9.
			if(LocalAnalytics.Instance.GetDollarsInAppPurchase () >= 10)
			{
				return 1f;
			}else if(GlobalTierValue >= 40)
			{
				return 0.9f;
			}
			else
				if(LocalAnalytics.Instance.GetDollarsInAppPurchase () >= 5
					|| GlobalTierValue >= 25
				)
			{
				return 0.5f;
			}else if(LocalAnalytics.Instance.GetDollarsInAppPurchase () >= 1
				|| GlobalTierValue >= 5
			)
			{
				return 0.2f;
			}else if(GlobalTierValue >= 1)
			{
				return 0.1f;
			}

			return 0;
		}

    public void Initialize() {
      welrinorGoogleAds = gameObject.AddComponent<WelrinorGoogleAdsManager>();
    }

    public void ShowInterstitial(float delay) {
      // The delay counts in unscaled time, so a zero time scale does not hold it back.
      LeanTween.delayedCall(delay, () => ShowInterstitial()).setIgnoreTimeScale(true);
    }

    public void ShowInterstitial() {
			if(CanShowAds()) {
      	welrinorGoogleAds.ShowInterstitial();
      	// The timestamp is taken whenever ads are allowed and the show call is made.
      	lastInterstitialShown = Time.realtimeSinceStartup;
      }
    }

    public bool HasRewardedVideo(bool cache = true) {
    	if(welrinorGoogleAds == null){
    		return false;
    	}

    	if(!welrinorGoogleAds.IsVideoLoaded ){
        // With cache true, a missing video also asks the ads manager to start loading one; with
        // false it only reports.
        if(cache){
      	  welrinorGoogleAds.CacheVideo();
        }
        return false;
      }
    	return true;
    }

    public void ShowRewardedVideo(Action rewardPlayer = null) {
      WelrinorLog.Info("--ShowRewardedVideo--:");
      bool videoLoaded = welrinorGoogleAds.IsVideoLoaded;

      if(videoLoaded){
				welrinorGoogleAds.ShowRewardedVideo(rewardPlayer);
			} else {
				// No video is loaded, so this starts caching and rewardPlayer is not called.
				HasRewardedVideo(cache: true);
				
			}
    }

    public void AdOpen() {
        Debug.Log("-- AdvManager. Ad Open ---");

            // The guard keeps a repeated open from muting and stopping time twice.
            if(!isAdShowing){
    			WelrinorSingletonSafe<BgMusicManager>.Instance.Mute();
    			WelrinorSingleton<TimeScalor>.Instance.StopTime();
            	isAdShowing = true;
			}
    }

    public void AdClosed() {
        Debug.Log("-- AdvManager. Ad Closed ---");

        if(isAdShowing){
    		WelrinorSingletonSafe<BgMusicManager>.Instance.UnMute();
    		WelrinorSingleton<TimeScalor>.Instance.StartTime();
        	isAdShowing = false;
		}
    }

	private void OnGUI() {
	}

}
}
