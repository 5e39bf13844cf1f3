/*
 * Share button that checks the recorder each time it is enabled. If a recording is in progress, it
 * stops it, shows the video sprite, and shows the gift icon when a gift can be awarded. Otherwise
 * it clears the override sprite and falls back to the base screenshot image.
 */
using UnityEngine;
using UnityEngine.UI;

using Welrinor;

[System.Obsolete("Not doing recording")]
public class IosRecorderShareButton : ShareScreenshotButton
{
    public Sprite videoShareSprite;
    public Image giftIcon;

    void OnEnable()
    {
        base.OnEnable();
        Check();
    }

    void Check()
    {
        if (WelrinorIosRecorder.Instance.IsRecording)
        {
            WelrinorIosRecorder.Instance.StopRec();

            GetComponent<Image>().overrideSprite = videoShareSprite;
            giftIcon.gameObject.SetActive(GiftSharingManager.Instance.CanAwardGift());
        }
        else
        {
            GetComponent<Image>().overrideSprite = null;
            SetImage();
            giftIcon.gameObject.SetActive(false);
        }
    }

    protected override void OnClick()
    {
        if (WelrinorIosRecorder.Instance.HasRecording)
        {
            WelrinorIosRecorder.Instance.ShareRec();
            // Runs Check again one second after sharing, using a LeanTween timer on this object
            // that OnDestroy cancels.
            LeanTween.delayedCall(gameObject, 1f, () => Check());
        }
        else
        {
            base.OnClick();
        }
    }

    void OnDestroy()
    {
        LeanTween.cancel(this.gameObject);
    }
}
