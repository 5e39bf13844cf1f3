/*
 * Sets up the cloud-backed score, social map and user data services and decides when they start
 * work. Initialize must run first: it attaches the AWS initializer, adds five manager components
 * to this GameObject, hooks Facebook login and scene loading, and tries a Facebook login at once.
 * Activate then waits in a coroutine until login is complete and an identifier is present,
 * initializes the managers, and raises OnInitialized. Once the network is also reachable it raises
 * OnConnected and starts a refresh. RefreshPause runs at most once every ten minutes, and
 * UserLoggedOut resets that limit and starts Activate again.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welrinor.Dalmelix
{
    public class Dalmelix : WelrinorSingleton<Dalmelix>
    {
        /// <summary>
        /// These start as empty lambdas, so the class can invoke them without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public static Action OnInitialized = () => { };
        public static Action OnConnected = () => { };
        public static Action OnDataLoaded = () => { };

        [HideInInspector]
        public DalmelixScoreManager ScoreManager;
        [HideInInspector]
        public DalmelixSocialMapManager SocialMapManager;
        [HideInInspector]
        public MogasScoreLoader ScoreLoader;
        [HideInInspector]
        public DalmelixScoreSaver ScoreSaver;
        [HideInInspector]
        public DalmelixUserDataManager UserDataManager;

        /// <summary>
        /// Holds the Facebook user id from the last Facebook login, so FbLoggedIn can tell whether
        /// a different account has signed in since.
        /// </summary>
        const string PP_KEY_FB_USER_ID = "FacebookManaager.FbUserId";
        /// <summary>
        /// MinValue makes the first RefreshPause after start or after UserLoggedOut pass the
        /// ten-minute check.
        /// </summary>
        DateTime lastRefresh = DateTime.MinValue;

        public bool ENABLED { get { return true; } }
        public bool CAN_POST_SCORE { get { return !WelrinorLibSetting.IsAmazonUnderground(); } }
        public string IdentityPoolId { get; private set; }
        public string GameId { get { return WelrinorSingleton<API.DalmelixAPI>.Instance.DalmelixGameId; } }
        /// <summary>
        /// True only when a DalmelixLogin instance exists, reports IsLoggedIn, and
        /// WelrinorIdentifiers reports HasAdvId. IsConnected and IsAuthConnected build on this
        /// check.
        /// </summary>
        public bool IsInitialized
        {
            get
            {
                return
                     WelrinorSingleton<DalmelixLogin>.HasInstance && WelrinorSingleton<DalmelixLogin>.Instance.IsLoggedIn &&
             WelrinorSingleton<WelrinorIdentifiers>.Instance.HasAdvId;
            }
        }
        public bool IsConnected { get { return IsInitialized && WelrinorSingleton<WelrinorReachability>.Instance.IsReachable; } }
        public bool IsAuthConnected { get { return IsConnected && WelrinorSingleton<DalmelixLogin>.Instance.IsAuthLoggedIn; } }

        public string UserId { get { return WelrinorSingleton<DalmelixLogin>.Instance.CognitoId; } }

        /// <summary>
        /// Fills the manager fields that WaitForInitialization and RefreshPause use, so it must run
        /// before Activate.
        /// </summary>
        public void Initialize(string identityPool, bool enableLoggin = false)
        {
            if (!ENABLED)
            {
                return;
            }
            Amazon.UnityInitializer.AttachToGameObject(gameObject);
            IdentityPoolId = identityPool;
            if (enableLoggin)
            {
                SetAwsLogging();
            }
            ScoreManager = gameObject.AddComponent<DalmelixScoreManager>();
            SocialMapManager = gameObject.AddComponent<DalmelixSocialMapManager>();
            ScoreLoader = gameObject.AddComponent<MogasScoreLoader>();
            ScoreSaver = gameObject.AddComponent<DalmelixScoreSaver>();
            UserDataManager = gameObject.AddComponent<DalmelixUserDataManager>();
            WelrinorSingleton<WelrinorIdentifiers>.Instance.Initialize();
            // Each handler is removed before it is added, so calling Initialize more than once
            // still leaves one subscription per event.
            FacebookManager.OnLogin -= FbLoggedIn;
            FacebookManager.OnLogin += FbLoggedIn;
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneLoaded += OnSceneLoaded;
            // Called directly as well as through the event, so a Facebook session that is already
            // valid is used without waiting for a new login.
            FbLoggedIn();
        }

        /// <summary>
        /// The handler removes itself when the menu scene loads, so the anonymous login happens
        /// once per Initialize.
        /// </summary>
        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.buildIndex == Constants.Levels.MenuScene())
            {
                SceneManager.sceneLoaded -= OnSceneLoaded;
                WelrinorSingleton<DalmelixLogin>.Instance.LoginAnonymous();
            }
        }
        void FbLoggedIn()
        {
            if (WelrinorSingleton<FacebookManager>.Instance.IsValidLogin)
            {
                bool loginNewProvider = false;
                // A device that is logged in but not authenticated gets the new provider linked.
                if (WelrinorSingleton<DalmelixLogin>.Instance.IsLoggedIn && (WelrinorSingleton<DalmelixLogin>.Instance.IsAuthLoggedIn == false))
                {
                    loginNewProvider = true;
                }
                // When an earlier Facebook id is stored, this comparison alone decides the flag
                // and replaces the result above. The flag is true only if the current Facebook
                // user differs from the stored one.
                if (ObscuredPrefs.HasKey(PP_KEY_FB_USER_ID))
                {
                    loginNewProvider = (ObscuredPrefs.GetString(PP_KEY_FB_USER_ID) != WelrinorSingleton<FacebookManager>.Instance.UserId);
                }
                WelrinorSingleton<DalmelixLogin>.Instance.LoginFacebook(loginNewProvider);
                ObscuredPrefs.SetString(PP_KEY_FB_USER_ID, WelrinorSingleton<FacebookManager>.Instance.UserId);
                SPFacebook.OnLogOut -= FbLoggedOut;
                SPFacebook.OnLogOut += FbLoggedOut;
            }
            else
            {
                WelrinorLog.Info("Dalmelix: Fb login is invalid");
            }
        }
        void FbLoggedOut()
        {
            WelrinorSingleton<DalmelixLogin>.Instance.Logout();
        }
        public void Activate()
        {
            StartCoroutine(WaitForInitialization());
        }
        /// <summary>
        /// Two waits run in order. Managers are initialized once login and the identifier are
        /// ready, and connection callbacks run only after the network is also reachable.
        /// </summary>
        IEnumerator WaitForInitialization()
        {
            while (!IsInitialized)
            {
                yield return null;
            }
            ScoreManager.Initialize();
            SocialMapManager.Initialize();
            UserDataManager.Initialize();
            OnInitialized();
            while (!IsConnected)
            {
                yield return null;
            }
            WelrinorLog.Warn("[" + WelrinorSingleton<DalmelixLogin>.Instance.IsAuthLoggedIn + "] Dalmelix is connected : " + WelrinorSingleton<DalmelixLogin>.Instance.CognitoId);
            OnConnected();
            if (WelrinorSingleton<AppsFlyerTrackerCallbacks>.HasInstance)
            {
                WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.SetCustomerId(UserId);
            }

			// After a one-second wait, RefreshPause runs the first refresh. Because lastRefresh is
			// MinValue at this point, the ten-minute check passes.
			yield return new WaitForSeconds(1.0f);
			RefreshPause();

		}
        protected override void RefreshPause()
        {
            base.RefreshPause();
            if (ENABLED && IsConnected)
            {
                // Example: if the last refresh ran five minutes ago, nothing happens. At eleven
                // minutes, 11 > 10, so it refreshes and resets the timer.
                if (DateTime.Now.Subtract(lastRefresh).TotalMinutes > 10)
                {
                    lastRefresh = DateTime.Now;
                    WelrinorLog.Info("----Dalmelix.RefreshPause---");
                    WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendCustomDimensions();
                    SocialMapManager.Refresh();
                    ScoreSaver.Refresh();
                    ScoreLoader.Refresh();
                }
            }
        }
        protected override void Save()
        {
            base.Save();
            // This also stops a pending WaitForInitialization, so Activate has to be called again
            // to reach OnInitialized and OnConnected.
            StopAllCoroutines();
        }
        public void UserLoggedOut()
        {
            if (ENABLED)
            {
                WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendCustomDimensions();
                // The loader and saver are told about the new identity before lastRefresh is
                // cleared. The restarted Activate then refreshes at once for the new user.
                ScoreLoader.IdentityChanged();
                ScoreSaver.IdentityChanged();
                lastRefresh = DateTime.MinValue;
                Activate();
            }
        }

        void SetAwsLogging()
        {
            Amazon.Util.LoggingConfig logConfig = Amazon.AWSConfigs.LoggingConfig;
            logConfig.LogTo = Amazon.LoggingOptions.UnityLogger;
            logConfig.LogMetrics = true;
            logConfig.LogResponses = Amazon.ResponseLoggingOption.Always;
            // Response logs are limited to 4 * 1024 = 4096 bytes.
            logConfig.LogResponsesSizeLimit = 4 * 1024; // 4KB
            logConfig.LogMetricsFormat = Amazon.LogMetricsFormatOption.JSON;
        }
    }
}
