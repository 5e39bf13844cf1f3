// Stand-in for Stan's Assets GoogleMobileAd (static ads API): an interstitial load is ready at once, a rewarded video is reported loaded on the next
// frame (as the SDK calls back later); an interstitial opens and closes at once, a rewarded video opens, rewards and closes at once.
using System;

public static class GoogleMobileAd
{
	public static event Action OnInterstitialLoaded = delegate { };
	public static event Action<int> OnInterstitialFailedLoading = delegate { };
	public static event Action OnInterstitialOpened = delegate { };
	public static event Action OnInterstitialClosed = delegate { };
	public static event Action<string> OnAdInAppRequest = delegate { };
	public static event Action OnRewardedVideoLoaded = delegate { };
	public static event Action<int> OnRewardedVideoAdFailedToLoad = delegate { };
	public static event Action OnRewardedVideoAdOpened = delegate { };
	public static event Action OnRewardedVideoAdClosed = delegate { };
	public static event Action<string, int> OnRewarded = delegate { };

	public static bool IsInited { get; private set; }
	public static bool IsInterstitialReady { get; private set; }
	public static bool IsRewardedVideoReady { get; private set; }

	public static void Init()
	{
		IsInited = true;
		UnityEngine.Host.Engine.Resetting -= Forget;
		UnityEngine.Host.Engine.Resetting += Forget;
	}

	// A new process has no ad loaded.
	static void Forget() { IsInited = IsInterstitialReady = IsRewardedVideoReady = false; }

	public static void LoadInterstitialAd()
	{
		IsInterstitialReady = true;
		OnInterstitialLoaded();
	}

	public static void ShowInterstitialAd()
	{
		if (!IsInterstitialReady) LoadInterstitialAd();
		IsInterstitialReady = false;
		UnityEngine.Debug.Log("GoogleMobileAd: interstitial shown and closed");
		OnInterstitialOpened();
		OnInterstitialClosed();
	}

	public static void LoadRewardedVideo()
	{
		UnityEngine.Host.Engine.NextFrame(() =>
		{
			IsRewardedVideoReady = true;
			OnRewardedVideoLoaded();
		});
	}

	public static void ShowRewardedVideo()
	{
		IsRewardedVideoReady = false;
		UnityEngine.Debug.Log("GoogleMobileAd: rewarded video watched to the end");
		OnRewardedVideoAdOpened();
		OnRewarded("reward", 1);
		OnRewardedVideoAdClosed();
	}
}
