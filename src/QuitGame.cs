/*
 * Shows a yes/no exit dialog when the escape handler fires while this component is enabled, and
 * quits the application if the player picks yes. It registers with the escape singleton in
 * OnEnable. In OnDisable it removes itself, but only when that singleton still exists. A separate
 * helper opens a developer store page: on Amazon builds a fixed page, otherwise the Google URL
 * from the downloaded config when present, else a store search fallback.
 */
using UnityEngine;
using Google2u;
using System;
using Welrinor;

public class QuitGame : MonoBehaviour, IEscape {
    const string APPLE = "https://itunes.apple.com/developer/id0000000000";
    const string WSA = "http://calvolin.example/games.html";
    const string DEFAULT = "http://calvolin.example/games.html";
    const string AMAZON = "http://calvolin.example/games.html";
    private static Action<string> wg;
    string PLAY_STORE {
        get {

            // Falls back to the store search unless the config singleton exists and its
            // GoogleDevUrl is non-empty.
            if (WelrinorSingleton<ConfigDownloader>.HasInstance && !string.IsNullOrEmpty(WelrinorSingleton<ConfigDownloader>.Instance.config.setting.GoogleDevUrl))
            {
                return WelrinorSingleton<ConfigDownloader>.Instance.config.setting.GoogleDevUrl;
            }
            return "market://search?q=pub:"+"CalvoLin";
        }
    }

    void OpenDevPage()
    {
        if (WelrinorLibSetting.IsAmazon())
        {
            Application.OpenURL(AMAZON);
        }
        else
        {
            Application.OpenURL(PLAY_STORE);
        }
    }

    private void OnEnable()
    {
        WelrinorSingleton<WelrinorEscape>.Instance.Add(this);
    }

    private void OnDisable()
    {        
        if (WelrinorSingleton<WelrinorEscape>.HasInstance)
        {
            WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
        }
    }
    void IEscape.Escaped()
    {
        Close();
    }

    void Close()
    {
        //** A Blocker / Warning Dialog which can be closed only by user action : yes/no.
        WelrinorDialog dialog = WelrinorSingletonSafe<WelrinorDialog>.Instance;
        string messageForDialog = TextStrings.Get(Localization.rowIds.ID_EXIT_DIALOG);
        string title = "Frozen Pop";
        string button1 = TextStrings.Get(Localization.rowIds.ID_YES);
        string button2 = TextStrings.Get(Localization.rowIds.ID_NO);
        Sprite icon = WelrinorSingletonSafe<SpriteLoader>.Instance.others.warningIcon;

        // The player's choice is recognized by comparing the returned button text with the
        // localized yes string, so both must come from the same lookup.
        dialog.ShowExitDialog(messageForDialog, title, button1, button2, true, icon, TweenMe.ShowEffect.Scale0to1, WelrinorPivot.None, false, true, false, 0f, string.Empty, false).Closed += (string buttonText) =>
        {
            if (buttonText == TextStrings.Get(Localization.rowIds.ID_YES))
            {
                WelrinorLog.Info("Quitting Application");
                Application.Quit();
            }
            else
            {
                WelrinorLog.Info("Quit Game: Closed with button Text = " + buttonText);
            }
        };
    }
}
