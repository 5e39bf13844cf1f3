/*
 * Shows the player's own profile photo and highest unlocked level on a button. While enabled, it
 * re-applies MogasLBCanvas.MyPhoto each time MogasLBCanvas raises DataRefreshed. Each tap moves
 * one step through Facebook login, backend connection and friend permission, then retries the
 * photo.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Image))]
public class MyPhotoButton : WelrinorButtonInteractable
{
    private Image img;
    public WelrinorText maxLevelText;

    void Awake()
    {
        base.Awake();

        img = GetComponent<Image>();
        // Falls back to the first WelrinorText under this object when none is assigned.
        if (maxLevelText == null)
            maxLevelText = GetComponentInChildren<WelrinorText>();
    }

    void OnEnable()
    {
        base.OnEnable();

        // Removing before adding keeps a single subscription even if OnEnable runs more than once.
        MogasLBCanvas.DataRefreshed -= DownloadMyImage;
        MogasLBCanvas.DataRefreshed += DownloadMyImage;
        DownloadMyImage();

        if (maxLevelText != null)
        {
            maxLevelText.Set(WelrinorStringLib.getNumberString(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked, true));
        }
    }

    void OnDisable()
    {
        base.OnDisable();

        MogasLBCanvas.DataRefreshed -= DownloadMyImage;
    }

    void DownloadMyImage()
    {
        // Only a valid texture is applied, through overrideSprite, so the Image's own sprite shows
        // until one arrives.
        if (this != null && WelrinorSingleton<DownloadImage>.Instance.IsValidTex2D(WelrinorSingletonSafe<MogasLBCanvas>.Instance.MyPhoto))
        {
            img.overrideSprite = WelrinorUILib.SpriteFromTexture2d(WelrinorSingletonSafe<MogasLBCanvas>.Instance.MyPhoto);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        // Each tap does at most one step: Facebook login, then LoginManager connect, then friend
        // permission.
        if (!WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn)
        {
            WelrinorSingleton<FacebookManager>.Instance.Login();
        }
        else if (!WelrinorSingleton<LoginManager>.Instance.IsConnected)
        {
            WelrinorSingleton<LoginManager>.Instance.Connect();
        }
        else if (!WelrinorSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions)
        {
            WelrinorSingleton<FacebookManager>.Instance.LoginWithFriendsPermission();
        }

        // Retries the photo after every tap, whichever step ran.
        DownloadMyImage();
    }

}
