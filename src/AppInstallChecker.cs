/*
 * Tracks which partner apps from the downloaded config are not installed and picks one of them to
 * promote. Update checks one app with status NONE per frame and copies apps found not installed
 * into canPromote. Android replies later through OnPackageCheckResult, while iOS and other
 * platforms answer at once. When no app is left unchecked, Update sets AllChecked and makes a
 * weighted pick, and a config update clears AllChecked to start a rescan. Per-URL view counts are
 * stored in ObscuredPrefs and decide which icon and interstitial image get pre-cached.
 */
using Welrinor;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public class AppInstallChecker : WelrinorSingleton<AppInstallChecker>
{
    public bool AllChecked = false;
    string PP_KEY = "AppInstallChecker.ViewCount";
    Dictionary<string, int> viewCount = new Dictionary<string, int>();

    PromoApp toPromoteNext;
    bool isChecking = false;
    List<PromoApp> EMPTY_LIST = new List<PromoApp>();
    public List<PromoApp> canPromote = new List<PromoApp>();


    public void Initialize()
    {
        // Replaces the in-memory counts with the stored ones, and uses an empty dictionary when
        // nothing is deserialized.
        viewCount = WelrinorJsonConvert.DeserializeObscuredPrefs<Dictionary<string, int>>(PP_KEY);
        if (viewCount == null)
        {
            viewCount = new Dictionary<string, int>();
        }
    }
    int GetViewCount(string url)
    {
        if (viewCount.ContainsKey(url))
        {
            return viewCount[url];
        }
        return 0;
    }
    /// <summary>
    /// The strict comparison keeps the earliest URL on ties: with counts a=2, b=1, c=1 the result
    /// is b. A null or empty list gives null.
    /// </summary>
    public string GetLowestViewed(List<string> urls)
    {
        if (urls == null || urls.Count == 0)
        {
            return null;
        }
        string lowest = urls[0];
        foreach (var url in urls)
        {
            if (GetViewCount(lowest) > GetViewCount(url))
            {
                lowest = url;
            }
        }
        return lowest;
    }
    public void Viewed(string url)
    {
        if (!viewCount.ContainsKey(url))
        {
            viewCount[url] = 0;
        }
        viewCount[url]++;
        // Clearing the cached choice makes the next GetAppToPromote call do a fresh weighted pick.
        toPromoteNext = null;
    }

    protected override void Save()
    {
        base.Save();
        ObscuredPrefs.SetString(PP_KEY, WelrinorJsonConvert.Serialize(viewCount));
    }

	protected override void RefreshPause ()
	{
        base.RefreshPause();
		Initialize();
	}

    public List<PromoApp> toPromote
    {
        get {
			// Falls back to a shared empty list when no config is loaded, so callers can iterate
			// without null checks.
			if (ConfigDownloader.HasInstance && ConfigDownloader.Instance.config != null && ConfigDownloader.Instance.config.toPromote != null)
			{
				return ConfigDownloader.Instance.config.toPromote;
			}
			else
			{
				return EMPTY_LIST;
			}
        }
    }

    private void AddtoCanPromote(PromoApp orig)
    {
        // Stores a copy whose image URLs are prefixed with the config's PromoAppDir, while the
        // config entry itself keeps holding the status.
        var copy = new PromoApp(orig, ConfigDownloader.Instance.config.PromoAppDir);
        canPromote.Add(copy);
    }

    private bool CanPromoteContains(PromoApp orig)
    {
        foreach (var app in canPromote)
        {
            // Apps are matched by iosId and package rather than by reference, because canPromote
            // holds copies.
            if (app.iosId == orig.iosId && app.package == orig.package)
            {
                return true;
            }
        }
        return false;
    }

    private void OnPackageCheckResult(AN_PackageCheckResult result)
    {
        if (this == null) // singleton destroyed. (scene changed) just return
        {
            return;
        }
        UpdateStatusAndroid(result.packageName, result.IsSucceeded);
        isChecking = false;
    }
    private void UpdateStatusAndroid(string packageName, bool isInstalled)
    {
        foreach (var pa in toPromote)
        {
            if (GetPackage(pa) == packageName)
            {
                // A succeeded check counts as installed, and only the first app with this package
                // is updated.
                pa.status = isInstalled ? PromoApp.Status.INSTALLED : PromoApp.Status.NOT_INSTALLED;
                return;
            }
        }
        WelrinorLog.Error("Package not found: "+packageName);
    }
    string GetPackage(PromoApp p)
    {
        // Amazon builds look up apps by amazonPackage, all others by package.
        if (WelrinorLibSetting.IsAmazon())
        {
            return p.amazonPackage;
        }
        return p.package;
    }
    bool IsValidApp(PromoApp p) {
        if (p == null)
        {
            return false;
        }
        return !string.IsNullOrEmpty(GetPackage(p));
    }

    // Update is called once per frame
    void Update()
    {
        if (AllChecked || toPromote == null)
        {
            return;
        }
        foreach (var app in toPromote)
        {
            if (IsValidApp(app))
            {
                // NOT_INSTALLED apps are added once, and INSTALLED ones are skipped.
                if (app.status == PromoApp.Status.NOT_INSTALLED && !CanPromoteContains(app))
                {
                    AddtoCanPromote(app);
                }
                else if (app.status == PromoApp.Status.NONE)
                {
                    Check(app);
                    // Returning here limits the work to one app per frame. While an Android check
                    // is pending, Check returns early, so Update keeps returning here until the
                    // reply sets a status.
                    return;
                }
            }
        }
        // Reached only when no valid app is left with status NONE.
        AllChecked = true;
        GetAppToPromote();
    }
    private void Start()
    {
        // Unsubscribing before subscribing keeps a single registration for each event.
        ConfigDownloader.ConfigUpdated -= UpdatePromoApps;
        ConfigDownloader.ConfigUpdated += UpdatePromoApps;
        AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
        AndroidNativeUtility.OnPackageCheckResult += OnPackageCheckResult;
        WelrinorLog.Info("Initialize: "+AndroidNativeUtility.Instance.name);
    }

    protected override void AppIsQuiting()
    {
        base.AppIsQuiting();
        ConfigDownloader.ConfigUpdated -= UpdatePromoApps;
        AndroidNativeUtility.OnPackageCheckResult -= OnPackageCheckResult;
    }

    public void UpdatePromoApps()
    {
        AllChecked = false;
        canPromote.Clear();
        toPromoteNext = null;
    }

    public PromoApp GetAppToPromote()
    {
        if (toPromoteNext == null)
        {
            toPromoteNext = CalculateNextAppToPromote();
        }
        return toPromoteNext;
    }
    PromoApp CalculateNextAppToPromote()
    {
        if (canPromote == null || canPromote.Count == 0)
        {
            return null;
        }
        // For a weighted pick with weights 3 and 1, sum is 4 and idx runs from 0 to 3. Values 0 to
        // 2 go negative on the first app, and only 3 reaches the second.
        int sum = 0;
        foreach (var p in canPromote)
        {
            sum += p.weightage;
        }

        var idx = UnityEngine.Random.Range(0, sum);
        foreach (var p in canPromote)
        {
            idx -= p.weightage;
            if (idx < 0)
            {
                return CacheApp(p);
            }
        }
        // Used when the loop finds nothing, for example when all weights are zero, and then picks
        // uniformly.
        return CacheApp(WelrinorRandom.pickRandom(canPromote));
    }

    PromoApp CacheApp(PromoApp app)
    {
        if (app != null)
        {
            // The downloads only warm the image cache, using the least-viewed URL of each list.
            DownloadImage.Instance.Download(GetLowestViewed(app.iconUrls), CacheOnly, false);
            DownloadImage.Instance.Download(GetLowestViewed(app.interstitialUrls), CacheOnly, false);
        }
        return app;
    }
    void CacheOnly(Texture2D dummy)
    {
    }

    private void Check(PromoApp app)
    {
        if (isChecking)
        {
            return;
        }
        if (app == null)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            var pack = GetPackage(app);
            // An app whose package equals Communicator.PACKAGE is marked installed without a
            // native query.
            if (pack == Communicator.PACKAGE)
            {
                app.status = PromoApp.Status.INSTALLED;
            }
            else if (!string.IsNullOrEmpty(pack) && AndroidNativeUtility.HasInstance)
            {
                Debug.Log("CheckIsPackageInstalled: " + pack);
                isChecking = true;
                // The result arrives later through OnPackageCheckResult, which clears isChecking.
                AndroidNativeUtility.Instance.CheckIsPackageInstalled(pack);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // This fixed iosId is marked installed without a check.
            if (app.iosId == "YOUR_IOS_APP_ID")
            {
                app.status = PromoApp.Status.INSTALLED;
            }
            else if (!string.IsNullOrEmpty(app.iosUrl))
            {
                // A URL the device can open counts as installed.
                app.status = SA.IOSNative.System.SharedApplication.CheckUrl(app.iosUrl)
                ?PromoApp.Status.INSTALLED: PromoApp.Status.NOT_INSTALLED;
            }
            else
            {
                // Without an iOS URL the app cannot be checked or opened, so it is not promoted.
                app.status = PromoApp.Status.INSTALLED;
            }
        }
        else
        {
            // Other platforms have no install check, so every app there counts as promotable.
            app.status = PromoApp.Status.NOT_INSTALLED;
        }
    }
}
