/*
 * Shows a cross-promotion button once the player has unlocked enough levels. Start hides the
 * button, shows the backup button, asks AppInstallChecker for an app and starts downloading one of
 * its icons. IconDownloaded then swaps the backup out for this button, marks that icon as viewed
 * and requests one more icon and one interstitial image for later. A click either opens the app
 * directly or shows the CrossPromoUI panel; with no app it logs an error and plays a rewarded
 * video instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Google2u;
using Welrinor;

/// <summary>
/// App promo ad button. Downloads and shows cross promo ad.
/// </summary>
public class AppPromoAdButton : CancelAutoPlayButton
{
	public UnityEngine.UI.Image img;
	public Animation anim;
	/// <summary>
	/// When this is set and the analytics max level is at least 41, a click opens the promoted app
	/// directly instead of the CrossPromoUI panel.
	/// </summary>
	public bool directAppStore = false;
	public WelrinorPivot pivot;
	public WelrinorText gameName;
	private PromoApp myApp;
    public GameObject backupButton;
	private string iconUrl;

	void Awake() {
		// Keeps the base class setup. When no Image is assigned, it falls back to the one on this
		// object.
		base.Awake();
		if (img == null)
			img = GetComponent<UnityEngine.UI.Image>();
	}

    /// <summary>
    /// Scene build index 4 raises the unlock requirement to 21; every other scene uses 16.
    /// </summary>
    int GetMinCrossPromoteLevel()
    {
        if (SceneManager.GetActiveScene().buildIndex == 4)
            return 21;
        else
            return 16;
    }

	public void Start () {
        // The button stays hidden, with the backup shown, until an icon arrives. If the level
        // check fails or no app is returned, that state stays.
        gameObject.SetActive(false);
        if (backupButton != null)
            backupButton.SetActive(true);

        if (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < GetMinCrossPromoteLevel())
            return;

        myApp = WelrinorSingleton<AppInstallChecker>.Instance.GetAppToPromote();
        if (myApp != null)
        {
            DownloadPromoAppIcons(myApp);
        }
	}

	/// <summary>
	/// Download Promo App Icon from web
	/// </summary>
	private void DownloadPromoAppIcons(PromoApp app) {
		myApp = app;
		if (gameName != null)
			gameName.Set(GetRandomName(app.name));
		// An empty URL means no download starts and the button never appears.
		iconUrl = WelrinorSingleton<AppInstallChecker>.Instance.GetLowestViewed(app.iconUrls);
		if (!string.IsNullOrEmpty(iconUrl))
			WelrinorSingleton<DownloadImage>.Instance.Download(iconUrl, IconDownloaded, false);
	}

	/// <summary>
	/// Called when icon is downloaded
	/// </summary>
	private void IconDownloaded(Texture2D icon)
    {
        // A destroyed Unity object compares equal to null, so a failed download or a callback that
        // arrives after this button is gone exits without touching the UI.
        if (icon != null && this != null)
        {
            if (backupButton != null)
                backupButton.SetActive(false);

            gameObject.SetActive(true);
            img.sprite = Welrinor.WelrinorUILib.SpriteFromTexture2d(icon);
            if (anim != null)
                anim.Play();
        }
        else
            return;

        // cross promo viewed
        if (!string.IsNullOrEmpty(iconUrl))
            WelrinorSingleton<AppInstallChecker>.Instance.Viewed(iconUrl);

        // preload both icons (if not already) for next possible promotion
        string url3 = WelrinorSingleton<AppInstallChecker>.Instance.GetLowestViewed(myApp.iconUrls);
        if(!string.IsNullOrEmpty(url3))
            WelrinorSingleton<DownloadImage>.Instance.DownloadValid(url3, CacheOnFile, false);

        string url2 = WelrinorSingleton<AppInstallChecker>.Instance.GetLowestViewed(myApp.interstitialUrls);
        if(!string.IsNullOrEmpty(url2))
            WelrinorSingleton<DownloadImage>.Instance.DownloadValid(url2, CacheOnFile, false);
	}

    /// <summary>
    /// Download callback for the later images. The texture is not kept; it is destroyed as soon as
    /// it arrives.
    /// </summary>
    void CacheOnFile(Texture2D icon)
    {
        Destroy(icon);
    }

    /// <summary>
    /// implement virtual
    /// </summary>
	protected override void OnClick()
	{
		base.OnClick();
        // The label is MapCrossPromo only for build index 3; every other scene reports
        // GameCrossPromo.
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "WelrinorCrossPromo", SceneManager.GetActiveScene().buildIndex == 3 ? "MapCrossPromo" : "GameCrossPromo");

		if (myApp != null)
		{
            if (directAppStore && WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.GetMaxLevel() >= 41)
                WelrinorSingletonSafe<CrossPromoUI>.Instance.OpenApp(myApp);
            else
                WelrinorSingletonSafe<CrossPromoUI>.Instance.Show(myApp, false, this.pivot);
		}
		else
		{
			// this should not happen, but sometimes happen. (f2000 tablet)

			// log this in error log
			WelrinorLog.Error("Showing cross promotion icon for null advertisement");

			// fallback
            WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Ads", "Video", "AppPromoAdButton", 1);
			// With no app to show, the click falls back to a rewarded video with a null callback.
			WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(null);
		}
	}

	public string GetRandomName(string gameName)
	{
		// 75% w/ gameName, 15% w/ Free!, 10% w/ New!
		float f = Random.value;

        // Trace: f = 0.8 is above 0.75 and below 0.90, so the localized free-game text is used; f
        // = 0.95 gets the new-game text.
        return (f < 0.75f) ? gameName : (f > 0.75f && f < 0.90f) ? TextStrings.Get(Localization.rowIds.ID_FREE_GAME) : TextStrings.Get(Localization.rowIds.ID_NEW_GAME);
	}
}
