/*
 * Settings button that shows the player's login state and toggles it. While enabled it listens for
 * login, logout and leaderboard data-refresh events, and each one reruns Check to update the
 * photo, frame and connect label. A click logs in when logged out, or asks for confirmation before
 * logging out.
 */
using UnityEngine;
using UnityEngine.UI;

using Welrinor;
using Localization = Google2u.Localization;

public class FbSettingButton : WelrinorButtonInteractable {
    public Image photo;
    public Image frame;
    public WelrinorText connectText;

    void OnEnable() {
        // Each handler is removed before it is added, so a repeated OnEnable without OnDisable
        // still leaves a single subscription.
        base.OnEnable();
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
        SPFacebook.OnLogOut -= Check;
        SPFacebook.OnLogOut += Check;
        MogasLBCanvas.DataRefreshed -= Check;
        MogasLBCanvas.DataRefreshed += Check;
        Check();
    }

    void OnDisable() {
        base.OnDisable();
        FacebookManager.OnLogin -= Check;
        SPFacebook.OnLogOut -= Check;
        MogasLBCanvas.DataRefreshed -= Check;
    }

    void Check() {
        if (FacebookManager.Instance.IsLoggedIn) {
            // The photo is replaced only when a valid downloaded texture exists; otherwise the
            // current sprite stays.
            if (DownloadImage.Instance.IsValidTex2D(MogasLBCanvas.Instance.MyPhoto)) {
                photo.overrideSprite = WelrinorUILib.SpriteFromTexture2d(MogasLBCanvas.Instance.MyPhoto);
            }

            frame.gameObject.SetActive(true);
            connectText.Set(TextStrings.Get(Localization.rowIds.ID_DISCONNECT));
        }
        else {
            photo.overrideSprite = null;
            frame.gameObject.SetActive(false);
            connectText.Set(TextStrings.Get(Localization.rowIds.ID_CONNECT));
        }
    }

    void ShowDisconnectDialog() {
        WelrinorDialog.Instance.Show(
            TextStrings.Get(Localization.rowIds.ID_FB_LOGOUT_WARNING),
            TextStrings.Get(Localization.rowIds.ID_LOGOUT),
            new string[] { TextStrings.Get(Localization.rowIds.ID_YES), TextStrings.Get(Localization.rowIds.ID_NO) },
            true,
            SpriteLoader.Instance.others.warningIcon
        ).Closed += (result) => {
            // The dialog reports the chosen button's label, so the answer is compared with the
            // localized Yes text.
            if (result == TextStrings.Get(Localization.rowIds.ID_YES)) {
                SPFacebook.Instance.Logout();
            }
        };
    }

    protected override void OnClick() {
        base.OnClick();
        if (FacebookManager.Instance.IsLoggedIn) {
            ShowDisconnectDialog();
        }
        else {
            FacebookManager.Instance.Login();
        }
    }
}
