/*
 * Loads, shows and reloads full-screen (interstitial) and rewarded video ads through the static
 * WelrinorGoogleAdUnitManager. Start subscribes to its events and schedules the first loads with
 * LeanTween, and OnDestroy cancels those timers and unsubscribes again. Open and close events are
 * passed on to AdvManager, and every close schedules the next load right away. A rewarded callback
 * runs only if the reward event arrives before the video closes.
 */
using Welrinor;
using System;
using UnityEngine;

public class WelrinorGoogleAdsManager : MonoBehaviour
{
    /// <summary>
    /// Ids of the delayed LeanTween load calls, kept so OnDestroy can cancel them if the object
    /// goes away before they fire.
    /// </summary>
    private int? cacheInterstitial;
    private int? cacheVideo;

    /// <summary>
    /// The callback saved by ShowRewardedVideo. It runs on close only if OnRewarded has set
    /// awardReward first.
    /// </summary>
    private Action toReward;
    private bool awardReward;

    private void Start()
    {
        WelrinorGoogleAdUnitManager.Init();
        //Interstitial
        WelrinorGoogleAdUnitManager.OnInterstitialLoaded += OnInterstisialsLoaded;
        WelrinorGoogleAdUnitManager.OnInterstitialOpened += OnInterstisialsOpen;
        WelrinorGoogleAdUnitManager.OnInterstitialFailedLoading += OnInterstitialFailedLoading;
        WelrinorGoogleAdUnitManager.OnInterstitialClosed += OnInterstisialsClosed;
        WelrinorGoogleAdUnitManager.OnAdInAppRequest += OnAdInAppRequest;

        // The interstitial loads after 10 seconds and the video after 15, so the two loads start
        // at different times.
        cacheInterstitial = LeanTween.delayedCall(this.gameObject, 10f, CacheInterstitial).id;
        WelrinorGoogleAdUnitManager.OnRewardedVideoLoaded += OnRewardedVideoLoaded;
        WelrinorGoogleAdUnitManager.OnRewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
        WelrinorGoogleAdUnitManager.OnRewardedVideoAdOpened += OnRewardedVideoAdOpened;
        WelrinorGoogleAdUnitManager.OnRewardedVideoAdClosed += OnRewardedVideoAdClosed;
        cacheVideo = LeanTween.delayedCall(this.gameObject, 15f, CacheVideo).id;

    }

    private void OnDestroy()
    {
        if (cacheInterstitial != null)
            LeanTween.cancel((int)cacheInterstitial);
        if (cacheVideo != null)
            LeanTween.cancel((int)cacheVideo);



        // The events are static, so without these removals the manager would keep calling handlers
        // on a destroyed instance.
        WelrinorGoogleAdUnitManager.OnInterstitialLoaded -= OnInterstisialsLoaded;
        WelrinorGoogleAdUnitManager.OnInterstitialOpened -= OnInterstisialsOpen;
        WelrinorGoogleAdUnitManager.OnInterstitialFailedLoading -= OnInterstitialFailedLoading;
        WelrinorGoogleAdUnitManager.OnInterstitialClosed -= OnInterstisialsClosed;
        WelrinorGoogleAdUnitManager.OnAdInAppRequest -= OnAdInAppRequest;

        WelrinorGoogleAdUnitManager.OnRewardedVideoLoaded -= OnRewardedVideoLoaded;
        WelrinorGoogleAdUnitManager.OnRewardedVideoAdFailedToLoad -= OnRewardedVideoAdFailedToLoad;
        WelrinorGoogleAdUnitManager.OnRewardedVideoAdOpened -= OnRewardedVideoAdOpened;
        WelrinorGoogleAdUnitManager.OnRewardedVideoAdClosed -= OnRewardedVideoAdClosed;
        WelrinorGoogleAdUnitManager.OnRewarded -= OnRewarded;
    }

    public void CacheInterstitial()
    {
        // Premium users never load an interstitial, so for them ShowInterstitial never finds one
        // ready.
        if (!Welrinor.WelrinorSingleton<Welrinor.AdvManager>.Instance.IsPremiumUser())
            WelrinorGoogleAdUnitManager.LoadInterstitialAd();
    }

    public void ShowInterstitial()
    {
        // When no ad is ready, this call only starts a load; the caller has to try showing again
        // later.
        if (WelrinorGoogleAdUnitManager.IsInterstitialReady)
            WelrinorGoogleAdUnitManager.ShowInterstitialAd();
        else
            CacheInterstitial();
    }

    /// Interstitial
    private void OnInterstisialsLoaded()
    {
        Debug.Log("googleads  OnInterstisialsLoaded");
    }

    private void OnInterstitialFailedLoading(int errorCode)
    {
        Debug.Log("googleads  OnInterstitialFailedLoading is DUMMY: " + errorCode);
    }

    private void OnInterstisialsOpen()
    {
        WelrinorLog.Info("googleads  OnInterstisialsOpen");
        Welrinor.WelrinorSingleton<Welrinor.AdvManager>.Instance.AdOpen();
    }

    private void OnInterstisialsClosed()
    {
        WelrinorLog.Info("googleads  OnInterstisialsClosed");
        Welrinor.WelrinorSingleton<Welrinor.AdvManager>.Instance.AdClosed();

        // Loads the next interstitial as soon as this one closes, so one is ready for the next
        // request.
        CacheInterstitial();
    }

    private void OnAdInAppRequest(string sku)
    {
        WelrinorLog.Info("googleads OnAdInAppRequest : " + sku);


        // The purchase is passed on with a null second argument.
        Welrinor.WelrinorSingleton<Welrinor.BillingManager>.Instance.Purchase(sku, null);
    }

    /// <summary>
    /// check if video is ready to be shown.
    /// </summary>
    /// <returns><c>true</c> if this instance is video loaded; otherwise, <c>false</c>.</returns>
    public bool IsVideoLoaded
    {
        get { return WelrinorGoogleAdUnitManager.IsRewardedVideoReady; }
    }

    public void CacheVideo()
    {
        WelrinorLog.Info("googleads CacheVideo : ");
        // Skips the load while AdvManager reports that an ad is showing.
        if (!Welrinor.WelrinorSingleton<Welrinor.AdvManager>.Instance.isAdShowing)
            WelrinorGoogleAdUnitManager.LoadRewardedVideo();

    }

    //*** Video
    void OnRewardedVideoLoaded()
    {
        Debug.Log("googleads  OnRewardedVideoLoaded");
    }
    void OnRewardedVideoAdFailedToLoad(int error)
    {
        Debug.Log("googleads  OnRewardedVideoAdFailedToLoad : " + error);
    }
    void OnRewardedVideoAdOpened()
    {
        Debug.Log("googleads  OnRewardedVideoAdOpened");
        Welrinor.WelrinorSingleton<Welrinor.AdvManager>.Instance.AdOpen();
    }
    void OnRewardedVideoAdClosed()
    {
        Debug.Log("googleads  OnRewardedVideoAdClosed");
        Welrinor.WelrinorSingleton<Welrinor.AdvManager>.Instance.AdClosed();
        // If the video closes without a reward event, awardReward stays false and the callback
        // does not run; the next ShowRewardedVideo replaces it.
        if (awardReward && toReward != null)
        {
            awardReward = false;
            toReward();
            toReward = null;
        }
        CacheVideo();
    }


    public void ShowRewardedVideo(Action toReward = null)
    {
        Debug.Log("googleads  ShowRewardedVideo: " + IsVideoLoaded);
        // Replaces any callback still pending and clears the reward flag left by the last show.
        this.toReward = toReward;
        awardReward = false;
        if (IsVideoLoaded)
        {
            // Removing before adding keeps OnRewarded subscribed only once, even after repeated
            // calls.
            WelrinorGoogleAdUnitManager.OnRewarded -= OnRewarded;
            WelrinorGoogleAdUnitManager.OnRewarded += OnRewarded;
            WelrinorGoogleAdUnitManager.ShowRewardedVideo();
        }
        else
        {
            CacheVideo();
        }
    }

    void OnRewarded(string dummy, int dumm)
    {
        Debug.Log("SM_GoogleMobileAd.OnRewarded" + IsVideoLoaded);
        // Unsubscribes after the first reward event, so a single show can set the flag only once.
        WelrinorGoogleAdUnitManager.OnRewarded -= OnRewarded;
        awardReward = true;
    }
}
