/*
 * Drives the home screen. Start plays menu music, subscribes to the login, user-data and referral
 * events, refreshes the Facebook buttons, requests a menu ad and sets the referral gift
 * visibility. Check is the shared refresh that hides both Facebook buttons once the login is
 * valid; Start, FbLogin and every login event call it. CheckReferalFriendUpdated shows the
 * referral gift dialog to new players who are logged out. OnDestroy removes the three static
 * handlers added in Start.
 */
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using SA.Common.Pattern;

public class HomeCanvas : MonoBehaviour
{
    public CanvasGroup loginMenu;
    [SerializeField]
    private GameObject FbLoginButton;
    [SerializeField]
    private GameObject fBInfoButton;
    [SerializeField]
    private Animator titleSceneAnimator;
    [SerializeField]
    GameObject ReferalGift;

    void Start()
    {
        WelrinorSingletonSafe<BgMusicManager>.Instance.PlayMenuClip();

        Debug.Log("Welrinor AdvId = " + WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId);

        // Each handler is removed before it is added, so this instance holds only one subscription
        // per event.
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;

        SPFacebook.OnUserDataRequestCompleteAction -= CheckFb;
        SPFacebook.OnUserDataRequestCompleteAction += CheckFb;

        DalmelixLinkFriendsManager.ReferalFriendUpdated -= CheckReferalFriendUpdated;
        DalmelixLinkFriendsManager.ReferalFriendUpdated += CheckReferalFriendUpdated;

        Check ();
        WelrinorSingleton<AdvLocationManager>.Instance.ShowAd (AdLocation.MENU_SCREEN, 0f);
        WelrinorSingleton<GoalManager>.Instance.MenuSceneLoaded ();

        // The gift icon shows only when the player has already been referred and is not logged
        // into Facebook.
        if (WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.LocalLinkFriendData.IsAlreadyReferred && !WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn) {
            ReferalGift.SetActive (true);
        } else {
            ReferalGift.SetActive (false);
        }

        Singleton<ImmersiveMode>.Instance.EnableImmersiveMode ();
    }

    void OnEnable ()
    {
        // The short intro plays when the previous scene index is 3, or when a SeasonalPackManager
        // exists and it is not Christmas; with no SeasonalPackManager and any other previous
        // scene, the full intro plays.
        if (WelrinorSceneManager.PreSceneIndex == 3 || (WelrinorSingleton<SeasonalPackManager>.HasInstance && !WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas))
        {
            titleSceneAnimator.SetTrigger("short");
        }
        else
        {
            titleSceneAnimator.SetTrigger("full");
        }
    }

    void OnDestroy ()
    {
        FacebookManager.OnLogin -= Check;
        SPFacebook.OnUserDataRequestCompleteAction -= CheckFb;
        DalmelixLinkFriendsManager.ReferalFriendUpdated -= CheckReferalFriendUpdated;
    }

    /// <summary>
    /// Adapter that matches the SPFacebook event signature; the result it receives is ignored.
    /// </summary>
    void CheckFb (FB_Result obj)
    {
        Check();
    }

    public void FbLogin() {
		WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject (WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.button, 0.3f);
		Check ();

        WelrinorSingleton<FacebookManager>.Instance.Login();
    }

    /// <summary>
    /// The default argument lets this method serve both as the ReferalFriendUpdated handler and as
    /// a direct call.
    /// </summary>
    public void CheckReferalFriendUpdated (LinkFriend friend = null) {
        LinkFriend referalFriend = WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.GetReferalFriend();

        // All four conditions must hold: a referral friend exists, the highest unlocked level is
        // at most 1, the player is not logged in, and the player has not already been referred.
        if (referalFriend != null && (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked <=1)
            && !WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn && !WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.LocalLinkFriendData.IsAlreadyReferred) {
            WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.SetReferralStatus(true);
            // The friend's name fills the placeholder in the localized message.
            string msg = string.Format(TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIEND_NEW_USER_INFO), referalFriend.FriendName);
            string title = TextStrings.Get(Google2u.Localization.rowIds.ID_INVITE_FRIEND_GIFT_TITLE);
            WelrinorDialog diag = WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(msg, title, new string[] { TextStrings.Get(Google2u.Localization.rowIds.ID_OK) }, false, WelrinorSingletonSafe<SpriteLoader>.Instance.others.giftBox);
            // The gift icon appears only after the dialog closes.
            diag.Closed += (info) => {
                ReferalGift.SetActive (true);
            };
            Debug.Log("referal popup shown");
        } else {
            Debug.Log("link frnd :" + (WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.LocalLinkFriendData.ReferralLinkFriend != null)
                + ",  max level :" + WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked 
                + ", fb status :" + WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn
            );
        }
    }

    public void Play()
    {
		WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject (WelrinorSingletonSafe<BaseManager>.Instance.sfxUI.button, 0.3f);
		BranchPairSetup.ResetAllValue ();

        // Menu input is turned off here so that further taps cannot start another load.
        loginMenu.interactable = false;

        // A player still on level 1 for whom IsNewFreshUser(300f) is true goes straight into level
        // 1 with loading effect 4; every other player gets effect 3.
        if (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == 1 && WelrinorSingleton<LocalAnalytics>.Instance.IsNewFreshUser(300f))
        {
            LevelSelectController.LastVisit = 1;
            GlobalData.SetCurrentLevel(1);
            WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(4);
        }
        else
        {
            WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(3);
        }
    }

    public void ShowUpdateUI()
    {
        WelrinorSingletonSafe<UpdateUI>.Instance.Show(null);
    }

    public void ShowFbConnectInfo ()
    {
        WelrinorSingletonSafe<FBConnectUI>.Instance.Show();
    }

    void Check ()
    {
        // Unity's destroyed-object check stops a login callback that arrives after destruction
        // from touching the buttons.
        if (this == null) return;

        FbLoginButton.SetActive(!WelrinorSingleton<FacebookManager>.Instance.IsValidLogin);
        fBInfoButton.SetActive(!WelrinorSingleton<FacebookManager>.Instance.IsValidLogin);
    }
}
