/*
 * Drives the settings panel: its toggles mirror WelrinorSetting.userSetting, and its setter
 * methods write changes back. Enabling the panel syncs the toggles and pauses a running game. Show
 * picks which buttons appear for the menu, map or game scene, then sets the pivot and level label
 * and opens the PlaneTweener. Close hands off to the tweener's CloseDisable.
 */
using Welrinor;
using UnityEngine;

public class SettingToggle : MonoBehaviour
{
    public CustomToggle MusicToggle;
    public CustomToggle SoundToggle;
    public CustomToggle RecordingToggle;
    public CustomToggle NotificationToggle;
    public CustomToggle musicInGameToggle;
    public CustomToggle soundInGameToggle;
    public GameObject LanguageButton;
    public GameObject ExitButton;
    public GameObject ContactUs;
    public GameObject RateButton;
    public GameObject GameRestartButton;
    public GameObject helpButton;
    public GameObject soundToggleInGame;
    public GameObject soundToggleOld;
    public GameObject watchIntro;
    public GameObject colorBlindModeBtn;
    public GameObject aimSettingBtn;
    public AppPromoAdButton CrossPromo;
    private PlaneTweener content;
    private RectTransform myRect;
    [SerializeField]
    private GameObject notificationToggleObj;
    [SerializeField]
    private DisableTouchScroller disableTouchScroller;
    [SerializeField]
    private StopTime stopTime;
    [SerializeField]
    private GameObject levelNumber;
    [SerializeField]
    private WelrinorText levelTxt;

    private void Awake()
    {
        // Both components come from this GameObject, and Show and Close use them without null
        // checks.
        content = GetComponent<PlaneTweener>();
        myRect = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // Without a WelrinorSetting instance, the toggles keep whatever state they last had.
        if (WelrinorSingleton<WelrinorSetting>.HasInstance)
        {
            MusicToggle.SetToggle(WelrinorSetting.Instance.userSetting.musicOn, false);
            SoundToggle.SetToggle(WelrinorSetting.Instance.userSetting.soundOn, false);
            NotificationToggle.SetToggle(WelrinorSetting.Instance.userSetting.notificationOn, false);
            // The in-game music and sound toggles read the same musicOn and soundOn flags as the
            // menu toggles, so both pairs always open matching.
            musicInGameToggle.SetToggle(WelrinorSetting.Instance.userSetting.musicOn, false);
            soundInGameToggle.SetToggle(WelrinorSetting.Instance.userSetting.soundOn, false);
            // RecordingToggle is optional and is set only when assigned.
            if (RecordingToggle != null)
            {
                RecordingToggle.SetToggle(WelrinorSetting.Instance.userSetting.recordingOn, false);
            }
            if(NotificationToggle != null)
            {
                NotificationToggle.SetToggle(WelrinorSetting.Instance.userSetting.notificationOn, false);
            }
        }
        // Pauses only when gameplay exists and is not already paused; SettingCloseButton later
        // calls PauseGame(false) to resume.
        if (WelrinorSingletonScene<GameplayController>.HasInstance && !WelrinorSingletonScene<GameplayController>.Instance.gamePaused)
        {
            if(WelrinorSingletonScene<GameSceneController>.HasInstance)
            {
                WelrinorSingletonScene<GameSceneController>.Instance.PauseGame(true);
            }
        }
    }

    public void Show(WelrinorPivot pivot)
    {
        // Language and rate buttons appear only in the menu. Contact appears in the menu or map,
        // exit in the map or game, and help in the map or menu.
        LanguageButton.SetActive(Welrinor.Constants.Levels.IsMenu());
        RateButton.SetActive(Welrinor.Constants.Levels.IsMenu());
        ContactUs.SetActive(Welrinor.Constants.Levels.IsMenu() || Welrinor.Constants.Levels.IsMap());
        ExitButton.SetActive(Welrinor.Constants.Levels.IsMap() || Welrinor.Constants.Levels.IsGame());
        helpButton.SetActive(Welrinor.Constants.Levels.IsMap() || Welrinor.Constants.Levels.IsMenu());
        // Restart appears only in a game with a GameplayController, and never for the Infinte game
        // type.
        GameRestartButton.SetActive(Welrinor.Constants.Levels.IsGame() && WelrinorSingletonScene<GameplayController>.HasInstance && !(WelrinorSingletonScene<GameplayController>.Instance.GameType == GameType.Infinte));
        aimSettingBtn.SetActive(Welrinor.Constants.Levels.IsGame());
        
        // Start is invoked by hand on every Show while the promo is active and enabled, in
        // addition to Unity's own call.
        if(CrossPromo.isActiveAndEnabled)
        {
            CrossPromo.Start();
        }

        // The caller's WelrinorPivot, converted with ToVector2, sets the panel's pivot each time
        // it is shown.
        myRect.pivot = pivot.ToVector2();

        // The notification row is hidden on every Show, whatever the scene.
        notificationToggleObj.SetActive(false);

        // disableTouchScroller is enabled only on the map and disabled in every other scene.
        disableTouchScroller.enabled = Welrinor.Constants.Levels.IsMap();

        // The level number shows only in a game and not on a Neverland level. The text is still
        // written every time, padded to two digits, so level 7 reads 07.
        levelNumber.SetActive(Welrinor.Constants.Levels.IsGame() && !GlobalData.IsNeverlandLevel());
        levelTxt.Set(GlobalData.GetCurrentLevel().ToString("00"));
        content.Show();
    }

    public void Close()
    {
        content.CloseDisable();
    }
    
    public void SetMusicEnable(bool enable)
    {
        // The flag is written first, then any BgMusicManager is told of the change.
        WelrinorSetting.Instance.userSetting.musicOn = enable;
        if (WelrinorSingletonSafe<BgMusicManager>.HasInstance)
        {
            BgMusicManager.Instance.MusicSettingChanged(enable);
        }
    }

    public void SetSoundEnable(bool enable)
    {
        WelrinorSetting.Instance.userSetting.soundOn = enable;
    }

    public void SetNotificationEnable(bool enable)
    {
        // LocalNotifications.Initialize runs again after the flag changes, when that instance
        // exists.
        WelrinorSetting.Instance.userSetting.notificationOn = enable;
        if(WelrinorSingleton<LocalNotifications>.HasInstance)
        {
            LocalNotifications.Instance.Initialize();
        }
    }

    public void SetRecordingEnable(bool enable)
    {
        WelrinorSetting.Instance.userSetting.recordingOn = enable;
    }
}
