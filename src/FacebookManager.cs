/*
 * Manages the Facebook SDK session for the game. Initialize starts the SDK, and once it reports
 * ready, a restored session goes through Login. Login and LoginWithFriendsPermission either open
 * the SDK login or, when the session already qualifies, go straight to LoggedIn. LoggedIn waits
 * for connectivity if offline. Then it copies the token's permissions, raises OnLogin and starts a
 * coroutine that loads user and friend data, unlocks a game-service achievement and initializes
 * invite state. The current access token is the only source of the user id and token string.
 */
using System;
using System.Collections;
using Facebook.Unity;
using Welrinor;
using Welrinor.Dalmelix.API;
using SA.Common.Pattern;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;

public class FacebookManager : WelrinorSingleton<FacebookManager>
{
    private const string ACHIEVEMENT_FB_ID = "Facebook";

    /// <summary>
    /// Raised by LoggedIn after the permissions are loaded, so subscribers such as the social
    /// rewarder can read HasGrantedFriendsPermissions right away.
    /// </summary>
    public static Action OnLogin = delegate { };

    /// <summary>
    /// A session counts as valid only when the SDK is logged in and the current token gives a
    /// non-empty user id and a non-empty token string.
    /// </summary>
    public bool IsValidLogin { get { return IsLoggedIn && !string.IsNullOrEmpty(UserId) && !string.IsNullOrEmpty(TokenString); } }
    /// <summary>
    /// Reads the permissions list that LoggedIn last loaded from the token, so it reflects
    /// permissions as of the last completed LoggedIn.
    /// </summary>
    public bool HasGrantedFriendsPermissions { get { return IsValidLogin && WelrinorSingleton<WelrinorSPFacebook>.Instance.HasFriendsPermission; } }
    public bool IsLoggedIn { get { return FB.IsLoggedIn; } }

    public string UserId
    {
        get
        {
            // Falls back to empty when there is no session or token, which makes IsValidLogin
            // false.
            if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null)
                return AccessToken.CurrentAccessToken.UserId;
            return string.Empty;
        }
    }

    public string TokenString
    {
        get
        {
            if (FB.IsLoggedIn && AccessToken.CurrentAccessToken != null)
                return AccessToken.CurrentAccessToken.TokenString;
            return string.Empty;
        }
    }

    public void Initialize()
    {
        // Removing before adding keeps repeated Initialize calls from registering OnInit twice.
        SPFacebook.OnInitCompleteAction -= OnInit;
        SPFacebook.OnInitCompleteAction += OnInit;
        SPFacebook.Instance.Init();
        WelrinorSingleton<WelrinorSPFacebook>.Instance.Initialize();
    }

    private void OnInit()
    {
        // Unsubscribes so the handler runs once per Initialize. An SDK that already reports a
        // login continues through Login, which skips the dialog when the token is valid.
        SPFacebook.OnInitCompleteAction -= OnInit;
        if (IsLoggedIn)
            Login();
    }

    public void LoginWithFriendsPermission()
    {
        WelrinorLog.Info("FacebookManager.LoginWithFriendsPermission HasGrantedFriendsPermissions : " + HasGrantedFriendsPermissions);
        // Stricter than Login: a valid session that lacks the user_friends permission still goes
        // through the SDK login again.
        if (!HasGrantedFriendsPermissions)
        {
            SPFacebook.OnAuthCompleteAction -= OnAuth;
            SPFacebook.OnAuthCompleteAction += OnAuth;
            SPFacebook.Instance.Login();
        }
        else
            LoggedIn();
    }

    public void Login()
    {
        if (!IsValidLogin)
        {
            SPFacebook.OnAuthCompleteAction -= OnAuth;
            SPFacebook.OnAuthCompleteAction += OnAuth;
            SPFacebook.Instance.Login();
        }
        else
            LoggedIn();
    }

    public static string GetMyName()
    {
        // Falls back in order: Facebook profile, game-service player name, Google Play account
        // name, tourney manager lookup, then the localized guest label.
        if (SPFacebook.HasInstance && SPFacebook.Instance.userInfo != null && !string.IsNullOrEmpty(SPFacebook.Instance.userInfo.Name))
            return SPFacebook.Instance.userInfo.FirstName;

        if (Singleton<UM_GameServiceManager>.HasInstance && Singleton<UM_GameServiceManager>.Instance.Player != null)
        {
            if (!string.IsNullOrEmpty(Singleton<UM_GameServiceManager>.Instance.Player.Name))
                return Singleton<UM_GameServiceManager>.Instance.Player.Name;

            if (Singleton<GooglePlayManager>.HasInstance && !string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.currentAccount))
                return Singleton<GooglePlayManager>.Instance.currentAccount;
        }

        if (WelrinorSingleton<DalmelixTourneyManager>.HasInstance)
            return WelrinorSingleton<DalmelixTourneyManager>.Instance.TryToGetPlayerName();

        return TextStrings.Get(rowIds.ID_GUEST);
    }

    private void OnAuth(FB_LoginResult result)
    {
        // Success is judged from the current token rather than from the result; only the error
        // text is read from result.
        if (IsValidLogin)
            LoggedIn();
        else
            WelrinorLog.Warn("Failed to Facebook log in:" + result.Error);
    }

    private void LoggedIn()
    {
        // While offline, LoggedIn reschedules itself on InternetAvailable. Removing then adding
        // keeps a single subscription even after several calls.
        if (WelrinorSingleton<WelrinorReachability>.Instance.IsOffline)
        {
            WelrinorReachability.InternetAvailable -= LoggedIn;
            WelrinorReachability.InternetAvailable += LoggedIn;
            return;
        }

        // The connection is back, so the retry subscription is dropped. Permissions must load
        // before the coroutine and before OnLogin, because both read HasGrantedFriendsPermissions.
        WelrinorReachability.InternetAvailable -= LoggedIn;
        WelrinorSingleton<WelrinorSPFacebook>.Instance.LoadPermissions();
        StartCoroutine(LoggedInCoroutine());
        OnLogin();
    }

    private IEnumerator LoggedInCoroutine()
    {
        // Handlers are removed before being added to avoid duplicates, and each one removes itself
        // after its first result.
        SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;
        SPFacebook.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded;
        SPFacebook.OnUserDataRequestCompleteAction += OnUserDataLoaded;
        SPFacebook.OnFriendsDataRequestCompleteAction += OnFriendsDataLoaded;

        SPFacebook.Instance.LoadUserData();
        // Friend data is requested only when the user_friends permission is present, with 50
        // passed as the limit.
        if (HasGrantedFriendsPermissions)
            SPFacebook.Instance.LoadFrientdsInfo(50);

        // After a one-second pause, the achievement is unlocked only when the game-service login
        // is connected and its progress is not already 100.
        yield return new WaitForSeconds(1f);

        if (WelrinorSingleton<LoginManager>.Instance.IsConnected &&
            Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress(ACHIEVEMENT_FB_ID) != 100f)
            Singleton<UM_GameServiceManager>.Instance.UnlockAchievement(ACHIEVEMENT_FB_ID);

        yield return new WaitForSeconds(0.5f);

        // Initializing FbAppRequestManager here resets its first-invite ordering and reloads the
        // last invite time from prefs.
        WelrinorSingleton<FbAppRequestManager>.Instance.Initialize();
        WelrinorSingleton<WelrinorLoginReporter>.Instance.ReportFbLogin();
    }

    private void OnUserDataLoaded(FB_Result result)
    {
        SPFacebook.OnUserDataRequestCompleteAction -= OnUserDataLoaded;
        if (result.IsSucceeded)
            WelrinorLog.Info("Facebook User Data loaded successfully");
        else
            WelrinorLog.Error("Failed to load Facebook user data: " + result.Error);
    }

    private void OnFriendsDataLoaded(FB_Result result)
    {
        SPFacebook.OnFriendsDataRequestCompleteAction -= OnFriendsDataLoaded;
        if (result.IsSucceeded)
            WelrinorLog.Info("Facebook Friends Data loaded successfully");
        else
            WelrinorLog.Error("Failed to load Facebook user friends data: " + result.Error);
    }
}
