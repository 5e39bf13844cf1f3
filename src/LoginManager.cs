/*
 * Connects the player to the native game service and keeps a disconnect count in PlayerPrefs, so
 * auto-connect stops after repeated declines. Connect subscribes OnConnected and OnDisconnected,
 * and whichever one fires stores the outcome and unsubscribes both through ConnectionFinished. A
 * successful connection also reports the login, loads friends either live or from an ObscuredPrefs
 * cache, and may unlock an achievement.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using SA.Common.Pattern;
using System.Collections.Generic;
using UnityEngine;

public class LoginManager : WelrinorSingleton<LoginManager>
{
    private const string DISCONNECT_PP_KEY = "NoLogin";
    /// <summary>
    /// Holds -1 after a successful connection and a positive number of disconnects otherwise; it is
    /// mirrored to PlayerPrefs under DISCONNECT_PP_KEY.
    /// </summary>
    int disconnectCount;

    public bool IsEnabled {
        get { 
            if (WelrinorLibSetting.IsAmazon()) return false; 
                return true;
        }
    }
    public bool IsConnected { get { return Singleton<UM_GameServiceManager>.Instance.IsConnected; } }

    public bool CanAutoConnect()
    {
        // Refreshes the field from PlayerPrefs, so Initialize's warning shows the stored count.
        // Example: after two disconnects the stored 2 is not below the limit of 2, so auto-connect
        // is refused.
        disconnectCount = PlayerPrefs.GetInt(DISCONNECT_PP_KEY, 0);
        return IsEnabled && disconnectCount < MaxDisconnectCount();
    }

    private int MaxDisconnectCount()
    {
        // On Android a limit of 0 blocks auto-connect entirely until GetTotalDaysPlayed reaches 5;
        // elsewhere two disconnects are tolerated.
        if (Application.platform == RuntimePlatform.Android && WelrinorSingleton<LocalAnalytics>.Instance.GetTotalDaysPlayed() < 5)
            return 0;
        return 2;
    }

    public void Initialize()
    {
        if (WelrinorSingleton<LoginManager>.Instance.CanAutoConnect())
            WelrinorSingleton<LoginManager>.Instance.Connect();
        else
            WelrinorLog.Warn(IsEnabled + " Cannot auto connect, player have declined " + disconnectCount + " times");
    }

    public void Connect()
    {
        WelrinorLog.Warn("Connecting to game service");
        // Removing before adding keeps each handler subscribed once, even when Connect runs
        // several times.
        UM_GameServiceManager.OnPlayerConnected -= OnConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnDisconnected;
        UM_GameServiceManager.OnPlayerConnected += OnConnected;
        UM_GameServiceManager.OnPlayerDisconnected += OnDisconnected;
        Singleton<UM_GameServiceManager>.Instance.Connect();
    }

    void OnConnected()
    {
        // A connection stores -1, which is below any limit, so one later disconnect still only
        // brings the count to 1.
        disconnectCount = -1;
        PlayerPrefs.SetInt(DISCONNECT_PP_KEY, disconnectCount);
        ConnectionFinished();

        WelrinorSingleton<WelrinorLoginReporter>.Instance.ReportNativeLogin();

        if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_LOAD_NATIVE_FRIENDS,true))
        {
            //still call delayedCall, because we can do other things.
            LeanTween.delayedCall(7, () =>
            {
                // The callback runs 7 seconds later; this check stops it when the component has
                // been destroyed in the meantime.
                if (this == null) return;
                UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;
                UM_GameServiceManager.ActionFriendsListLoaded += NativeFriendsLoaded;
                Singleton<UM_GameServiceManager>.Instance.LoadFriends();
            });
        }
        else
        {
            // Drops any pending live-load handler and gives the service the cached list, or null
            // when nothing was ever cached.
            UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;
            //Load from Player prefs, almost right away
            Singleton<UM_GameServiceManager>.Instance.FriendsLoadedFromCache(WelrinorJsonConvert.DeserializeObscuredPrefs<List<string>>(PP_KEY_NATIVE_FRIENDS, null));
        }

        if (WelrinorSingleton<FacebookManager>.HasInstance && WelrinorSingleton<FacebookManager>.Instance.IsValidLogin && Singleton<UM_GameServiceManager>.Instance.GetAchievementProgress("Facebook") != 100)
        {
            Singleton<UM_GameServiceManager>.Instance.UnlockAchievement("Facebook");
        }
    }

    const string EVENT_LOAD_NATIVE_FRIENDS = "LoginManager.LoadNativeFriends";
    const string PP_KEY_NATIVE_FRIENDS = "LoginManager.NativeFriends";

    void NativeFriendsLoaded(UM_Result res)
    {
        UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;
        if (res.IsSucceeded)
        {
            WelrinorLog.Warn("Native Friends: " + Singleton<UM_GameServiceManager>.Instance.FriendsList.ToWelrinorString());
            // Together with the IsReady check in OnConnected, this decides when the next live load
            // happens; until then OnConnected uses the list cached on the next line.
            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_LOAD_NATIVE_FRIENDS, 12);
            ObscuredPrefs.SetString(PP_KEY_NATIVE_FRIENDS, WelrinorJsonConvert.Serialize(Singleton<UM_GameServiceManager>.Instance.FriendsList));
        }
        else
            WelrinorLog.Warn("NativeFriendsLoaded Error: " + res.Error);
    }

    void OnDisconnected()
    {
        disconnectCount++;
        // Starting from -1 after a connection, the increment gives 0, so the count is raised to 1
        // to still record this disconnect.
        if (disconnectCount < 1) disconnectCount = 1;
        PlayerPrefs.SetInt(DISCONNECT_PP_KEY, disconnectCount);
        ConnectionFinished();
    }

    void ConnectionFinished()
    {
        UM_GameServiceManager.OnPlayerConnected -= OnConnected;
        UM_GameServiceManager.OnPlayerDisconnected -= OnDisconnected;
    }

    public void LoadNativeUserPhoto(UM_Player user, System.Action<Texture2D> downloaded)
    {
        // A valid cached texture is handed back synchronously; otherwise the callback is
        // subscribed once and fires when the photo has loaded.
        var usrTex = user.SmallPhoto;
        if (WelrinorSingleton<DownloadImage>.Instance.IsValidTex2D(usrTex))
        {
            downloaded(usrTex);
        }
        else
        {
            user.SmallPhotoLoaded -= downloaded;
            user.SmallPhotoLoaded += downloaded;
            user.LoadSmallPhoto();
        }
    }
}
