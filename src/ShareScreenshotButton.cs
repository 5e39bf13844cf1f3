/*
 * A share button that swaps in a platform icon and position on startup. On click, it sends a share
 * analytics hit with the scene and object names, then opens the photo panel in photo or text mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Button))]
public class ShareScreenshotButton : WelrinorButtonInteractable
{
    [SerializeField] Image imgToChange;
    [SerializeField] Sprite ios, android;

    [SerializeField] bool sharePhotoOnlyIfPermission;
    [SerializeField] bool shareTextOnly;

    [SerializeField] Vector2 positioniOS, positionAndroid;

    void Awake()
    {
        base.Awake();
        SetImage();
    }

    protected void SetImage()
    {
        // On platforms other than Android and iOS, or when the matching sprite is unset, the image
        // keeps its scene setup.
        if (imgToChange != null) {
            if (Application.platform == RuntimePlatform.Android && android != null) {
                imgToChange.sprite = android;
                imgToChange.GetComponent<RectTransform>().anchoredPosition = positionAndroid;
            } else if (Application.platform == RuntimePlatform.IPhonePlayer && ios != null) {
                imgToChange.sprite = ios;
                imgToChange.GetComponent<RectTransform>().anchoredPosition = positioniOS;
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        bool isPhotoShare = !shareTextOnly;
        // Photo sharing needs shareTextOnly off and, when sharePhotoOnlyIfPermission is set,
        // HasExtPermission as well.
        if (sharePhotoOnlyIfPermission)
        {
            isPhotoShare = isPhotoShare && WelrinorPermissionRequester.Instance.HasExtPermission();
		}

		ValbeNex.ValbeNexbaseAnalytics.SendShareHit(SceneManager.GetActiveScene().name, gameObject.name);

		PhotoUI.Instance.Show(isPhotoShare);
    }

}
