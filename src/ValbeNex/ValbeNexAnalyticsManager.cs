/*
 * Keeps Firebase user properties in step with the player's identifiers, language and build, and
 * logs app-open and login events through ValbeNexbaseAnalytics. Initialize subscribes
 * SetFirebaseUserProperties to connection, login, language and config events, and starts a
 * coroutine that waits for the advertiser ID. AppIsQuiting removes the same handlers. Each
 * property is cached in a field and sent only when its new value is non-empty and differs from the
 * cached one, so repeated triggers send nothing new.
 */
using System;
using System.Collections;
using Firebase.Analytics;
using Welrinor;
using Welrinor.Dalmelix;
using SA.Analytics.Google;
using SA.Common.Pattern;
using UnityEngine;

namespace ValbeNex
{
    public class ValbeNexAnalyticsManager : WelrinorSingleton<ValbeNexAnalyticsManager>
    {
        /// <summary>
        /// Set after the first refresh, so screen size and aspect ratio are sent once per instance.
        /// </summary>
        bool oneTimeSend = false;
        /// <summary>
        /// Last values sent for each property; NeedUpdate compares against these fields.
        /// </summary>
        string advertiserId = string.Empty;
        string deviceId = string.Empty;
        string userId = string.Empty;
        string gameServiceId = string.Empty;
        string fbId = string.Empty;
        string gameLanguage = string.Empty;
        string appVersion = string.Empty;
        string buildTime = string.Empty;
        string buildVersion = string.Empty;
        Coroutine advIdRoutine;

        public void Initialize()
        {
            // Unsubscribing first means a second Initialize leaves each handler attached once, and
            // it stops the earlier wait coroutine.
            AppIsQuiting();
            Dalmelix.OnConnected += SetFirebaseUserProperties;
            UM_GameServiceManager.OnPlayerConnected += SetFirebaseUserProperties;
            FacebookManager.OnLogin += OnFbLogin;

            TextStrings.LanguageChanged += SetFirebaseUserProperties;

            Welrinor.ConfigDownloader.ConfigUpdated += SetTester;

            advIdRoutine = StartCoroutine(WaitForAdvId());
        }

        protected override void RefreshPause()
        {
            // Runs the base pause handling, then logs an app-open event each time this is called.
            base.RefreshPause();

            // Log app open event
            ValbeNexbaseAnalytics.Log(FirebaseAnalytics.EventAppOpen);
        }

        protected override void AppIsQuiting()
        {
            base.AppIsQuiting();

            Dalmelix.OnConnected -= SetFirebaseUserProperties;
            UM_GameServiceManager.OnPlayerConnected -= SetFirebaseUserProperties;
            FacebookManager.OnLogin -= OnFbLogin;

            TextStrings.LanguageChanged -= SetFirebaseUserProperties;

            Welrinor.ConfigDownloader.ConfigUpdated -= SetTester;

            if (advIdRoutine != null)
            {
                StopCoroutine(advIdRoutine);
                advIdRoutine = null;
            }
        }

        IEnumerator WaitForAdvId()
        {
            var start = Time.realtimeSinceStartup;
            // Polls once per frame for up to 7 seconds of real time, unaffected by time scale,
            // then sets properties either way. IDs that are still empty at that point are skipped
            // by NeedUpdate and picked up on a later trigger.
            while (!WelrinorSingleton<WelrinorIdentifiers>.Instance.HasAdvId && Time.realtimeSinceStartup - start < 7)
            {
                yield return null;
            }

            SetFirebaseUserProperties();
        }

        static bool IsTester()
        {
            // Counts as not a tester when no ConfigDownloader instance exists yet.
            return WelrinorSingleton<Welrinor.ConfigDownloader>.HasInstance ? WelrinorSingleton<Welrinor.ConfigDownloader>.Instance.config.IsTester : false;
        }

        void SetTester()
        {
            // Auto collection is passed as off for testers and on otherwise, and it is reapplied
            // on every property refresh and config update.
            ValbeNexbaseAnalytics.SetAutoCollection(!IsTester());
        }

        bool NeedUpdate(string oldVal, string newVal)
        {
            // The comparison ignores case: old "EN" with new "en" gives false and nothing is sent,
            // while new "fr" gives true.
            return !string.IsNullOrEmpty(newVal) && !string.Equals(newVal, oldVal, StringComparison.OrdinalIgnoreCase);
        }

        void OnFbLogin()
        {
            // The login event is logged even when the refresh that follows finds no changed
            // property.
            ValbeNexbaseAnalytics.Log(FirebaseAnalytics.EventLogin);
            SetFirebaseUserProperties();
        }

        public void SetFirebaseUserProperties()
        {
            SetTester();

            if (NeedUpdate(advertiserId, WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId))
            {
                advertiserId = WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId;
                ValbeNexbaseAnalytics.SetUserProperty("adv_id", advertiserId);
            }

            if (NeedUpdate(deviceId, WelrinorSingleton<WelrinorIdentifiers>.Instance.DeviceId))
            {
                deviceId = WelrinorSingleton<WelrinorIdentifiers>.Instance.DeviceId;
                ValbeNexbaseAnalytics.SetUserProperty("device_id", deviceId);
            }

            // Optional services are checked with HasInstance and null tests, so their properties
            // wait until the service and its player or user info exist.
            if (WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.HasInstance && NeedUpdate(userId, WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId))
            {
                userId = WelrinorSingleton<Dalmelix>.Instance.UserId;
                ValbeNexbaseAnalytics.SetUserProperty("mogas_id", userId);
            }

            if (Singleton<UM_GameServiceManager>.HasInstance && Singleton<UM_GameServiceManager>.Instance.Player != null && NeedUpdate(gameServiceId, Singleton<UM_GameServiceManager>.Instance.Player.PlayerId))
            {
                gameServiceId = Singleton<UM_GameServiceManager>.Instance.Player.PlayerId;
                ValbeNexbaseAnalytics.SetUserProperty("game_service_id", gameServiceId);
            }

            if (Singleton<SPFacebook>.HasInstance && Singleton<SPFacebook>.Instance.IsLoggedIn && Singleton<SPFacebook>.Instance.userInfo != null && NeedUpdate(fbId, Singleton<SPFacebook>.Instance.userInfo.Id))
            {
                fbId = Singleton<SPFacebook>.Instance.userInfo.Id;
                ValbeNexbaseAnalytics.SetUserProperty("fb_id", fbId);
            }

            if (WelrinorSingleton<TextStrings>.HasInstance && NeedUpdate(gameLanguage, WelrinorSingleton<TextStrings>.Instance.LanguageValue))
            {
                gameLanguage = WelrinorSingleton<TextStrings>.Instance.LanguageValue;
                ValbeNexbaseAnalytics.SetUserProperty("game_language", gameLanguage);
            }

            if (NeedUpdate(appVersion, GA_Settings.Instance.AppVersion))
            {
                appVersion = GA_Settings.Instance.AppVersion;
                ValbeNexbaseAnalytics.SetUserProperty("app_version", appVersion);
            }

            // The build stamp and version are fixed strings, so after the first call these two
            // branches never send again.
            if (NeedUpdate(buildTime, "2019-08-06T10:38:27.9928530Z"))
            {
                buildTime = "2019-08-06T10:38:27.9928530Z";
                ValbeNexbaseAnalytics.SetUserProperty("build_time", buildTime);
            }

            if (NeedUpdate(buildVersion, 72.ToString()))
            {
                buildVersion = 72.ToString();
                ValbeNexbaseAnalytics.SetUserProperty("build_version", buildVersion);
            }

            if (!oneTimeSend)
            {
                oneTimeSend = true;
                // Example: a 1080 by 1920 screen sends "1080x1920", and 1920/1080 = 1.777… is
                // formatted with two decimals as 1.78 in the current culture.
                ValbeNexbaseAnalytics.SetUserProperty("screen_resolution", $"{Screen.width}x{Screen.height}");
                ValbeNexbaseAnalytics.SetUserProperty("aspect_ratio", ((double)Screen.height / Screen.width).ToString("N2"));
            }
        }
    }
}
