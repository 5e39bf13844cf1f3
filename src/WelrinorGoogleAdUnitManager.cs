/*
 * The game's door to Google Mobile Ads: Init starts the ads plugin (GoogleMobileAd) once and passes
 * its interstitial and rewarded-video events on as this class's events; the load and show calls
 * and the ready flags go straight to the plugin.
 */
using System;

public static class WelrinorGoogleAdUnitManager
{
	public static event Action OnInterstitialLoaded;
	public static event Action OnInterstitialOpened;
	public static event Action OnInterstitialClosed;
	public static event Action<int> OnInterstitialFailedLoading;
	public static event Action OnRewardedVideoLoaded;
	public static event Action OnRewardedVideoAdOpened;
	public static event Action OnRewardedVideoAdClosed;
	public static event Action<int> OnRewardedVideoAdFailedToLoad;
	/// <summary>
	/// An ad asked for an in-app purchase of this sku.
	/// </summary>
	public static event Action<string> OnAdInAppRequest;
	/// <summary>
	/// A rewarded video was watched to the end: reward type and amount.
	/// </summary>
	public static event Action<string, int> OnRewarded;

	private static bool isInited;

	/// <summary>
	/// Starts the ads plugin and listens to its events; later calls do nothing.
	/// </summary>
	public static void Init()
	{
		if (isInited)
		{
			return;
		}
		isInited = true;

		GoogleMobileAd.Init();
		GoogleMobileAd.OnInterstitialLoaded += () => Raise(OnInterstitialLoaded);
		GoogleMobileAd.OnInterstitialOpened += () => Raise(OnInterstitialOpened);
		GoogleMobileAd.OnInterstitialClosed += () => Raise(OnInterstitialClosed);
		GoogleMobileAd.OnInterstitialFailedLoading += (code) =>
		{
			if (OnInterstitialFailedLoading != null)
			{
				OnInterstitialFailedLoading(code);
			}
		};
		GoogleMobileAd.OnRewardedVideoLoaded += () => Raise(OnRewardedVideoLoaded);
		GoogleMobileAd.OnRewardedVideoAdOpened += () => Raise(OnRewardedVideoAdOpened);
		GoogleMobileAd.OnRewardedVideoAdClosed += () => Raise(OnRewardedVideoAdClosed);
		GoogleMobileAd.OnRewardedVideoAdFailedToLoad += (code) =>
		{
			if (OnRewardedVideoAdFailedToLoad != null)
			{
				OnRewardedVideoAdFailedToLoad(code);
			}
		};
		GoogleMobileAd.OnAdInAppRequest += (sku) =>
		{
			if (OnAdInAppRequest != null)
			{
				OnAdInAppRequest(sku);
			}
		};
		GoogleMobileAd.OnRewarded += (type, amount) =>
		{
			if (OnRewarded != null)
			{
				OnRewarded(type, amount);
			}
		};
	}

	public static bool IsInterstitialReady
	{
		get
		{
			return GoogleMobileAd.IsInterstitialReady;
		}
	}

	public static bool IsRewardedVideoReady
	{
		get
		{
			return GoogleMobileAd.IsRewardedVideoReady;
		}
	}

	public static void LoadInterstitialAd()
	{
		GoogleMobileAd.LoadInterstitialAd();
	}

	public static void ShowInterstitialAd()
	{
		GoogleMobileAd.ShowInterstitialAd();
	}

	public static void LoadRewardedVideo()
	{
		GoogleMobileAd.LoadRewardedVideo();
	}

	public static void ShowRewardedVideo()
	{
		GoogleMobileAd.ShowRewardedVideo();
	}

	private static void Raise(Action handler)
	{
		if (handler != null)
		{
			handler();
		}
	}
}
