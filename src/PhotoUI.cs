/*
 * Captures the screen, plays a zoom-in reveal of the capture, then shares it along with a prompt
 * text that is also copied to the clipboard. Show either starts an asynchronous capture through
 * the screenshot singleton or, when photos are not wanted, shares text only. The capture callback
 * tweens the preview and then asks for permission before ShareNow runs. The last capture is kept
 * in prevTex so it can be attached to the share, and it is destroyed when replaced or when the
 * panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using UnityEngine.SceneManagement;

public class PhotoUI : WelrinorSingletonSafe<PhotoUI>
{
    public Image myImageToShow;

    public PlaneTweener myTweener;

    /// <summary>
    /// Blocks a second Show while a capture is pending; it is cleared only in HandleScreenCaptured.
    /// </summary>
    private bool isCapturing;
    public Image blackBground;

    public GameObject screenshotItems;

    public AudioClip cameraClicked;

    private LeanTweenType scaleEase = LeanTweenType.easeInCirc;
    private float initialScale = 2.2f;
    private float scaleTweenTime = 0.9f;
    private Texture2D prevTex;
    private bool canSharePhoto = true;

    void Start()
    {
        blackBground.gameObject.SetActive(false);
        myTweener.gameObject.SetActive(false);
        screenshotItems.SetActive(false);
        // Removing the handler before adding it keeps it registered once, even if Start runs
        // again.
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
    }

    private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
    {
        if (myTweener.gameObject.activeSelf)
        {
            Close();
        }
    }

    public void Show(bool canSharePhoto)
    {
        if (isCapturing)
        {
            return;
        }
        
        // Stored because ShareNow reads it later, after the permission callback has returned.
        this.canSharePhoto = canSharePhoto;
        if (this.canSharePhoto)
        {
            isCapturing = true;
            // The handler is subscribed before the capture is requested so the callback cannot be
            // missed.
            WelrinorScreenshot.Instance.ScreenCaptured += HandleScreenCaptured;
            screenshotItems.SetActive(true);
            WelrinorScreenshot.Instance.CaptureScreen(0);
        }
        else
        {
            ShareNow();
        }
    }

    void HandleScreenCaptured(Texture2D screenCapture)
    {
        // The handler unsubscribes on every callback, so one capture gives one call. A null
        // capture still clears the busy flag but shows nothing.
        WelrinorScreenshot.Instance.ScreenCaptured -= HandleScreenCaptured;
        isCapturing = false;
        screenshotItems.SetActive(false);
        if (screenCapture != null)
        {
            if (prevTex != null)
            {
                // The old texture is destroyed before it is replaced, so only one capture is held
                // at a time.
                Destroy(prevTex);
            }
            prevTex = screenCapture;
            myImageToShow.sprite = WelrinorUILib.SpriteFromTexture2d(screenCapture);
            var tr = myImageToShow.transform.parent;
            // OnStart sets the parent to 2.2 scale and plays the click, then the parent shrinks to
            // 1 over 0.9 s with an ease-in curve. After a further 0.15 s the backdrop appears and
            // sharing begins.
            LeanTween.scale(tr.gameObject, Vector3.one, scaleTweenTime).setOnStart(() =>
            {
                tr.localScale = initialScale * Vector3.one;
                BaseManager.Instance.CreatePlayAudioObject(cameraClicked);
            }).setOnComplete(() => 
            {
                LeanTween.delayedCall(tr.gameObject, 0.15f, () =>
                {
                    tr.localScale = Vector3.one;
                    blackBground.gameObject.SetActive(true);
                    SharePhoto();
                });
            }).setEase(scaleEase);
            myTweener.Show(null);
        }
    }

    /// <summary>
    /// On screenshot captured, it will call this
    /// </summary>
    public void SharePhoto()
    {
        WelrinorPermissionRequester.Instance.RequestExtPermForPhoto(() => { ShareNow(); });
    }

    private void ShareNow()
    {
        var sharingText = Communicator.GetSharingText();
        UniPasteBoard.SetClipBoardString(sharingText);
        // The image is attached only if photos are enabled, the external permission is held and a
        // capture is kept; otherwise only the text is shared.
        if (canSharePhoto && WelrinorPermissionRequester.Instance.HasExtPermission() && prevTex != null)
        {
            WelrinorSocialShareUtility.ShareMedia("Frozen Pop", sharingText, prevTex);
        }
        else
        {
            Debug.Log("(todel): Sharing Text: " + sharingText);
            WelrinorSocialShareUtility.ShareMedia("Frozen Pop", sharingText);
        }
    }

    void OnDisable()
    {
        SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        LeanTween.cancel(gameObject);
    }

    public void Close()
    {
        myTweener.Close(() =>
        {
            blackBground.gameObject.SetActive(false);
            myTweener.gameObject.SetActive(false);
            // Checking this != null skips the destroy if the component was destroyed before the
            // close animation finished.
            if (this != null && prevTex != null)
            {
                Destroy(prevTex);
            }
        });
    }
}
