/*
 * Shared frosted backdrop placed directly behind the topmost open pop-up. Pop-ups call ReportOpen
 * and ReportClose. The first open fades the overlay in while the frost panel shrinks into place;
 * the last close reverses both and then parks the overlay, inactive, at the scene root so it
 * survives scene loads. Between those, each change moves the overlay into the top pop-up's parent,
 * stretches it and sets its sibling index just below the pop-up. Validate runs first in Awake so
 * the image, canvas group, rect transform and frost panel exist before anything uses them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Welrinor;

public class FrostOverlay : WelrinorSingleton<FrostOverlay>
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private GameObject frostPanel;

    [SerializeField] private Color overlayColor;
    [SerializeField] private bool isTimeIndependent;

    private RectTransform rectTransform;

    private int? tweenIdAlpha;
    private int? tweenIdScale;

    private bool isActive;

    /// <summary>
    /// Open pop-ups in opening order; the overlay sits behind the last entry.
    /// </summary>
    private List<Transform> popUps = new List<Transform>();

    private Vector2 offsetMinY;
    private Vector2 offsetMaxY;

    private float maxBGAlpha = 1f;
    private float maxFrostScale = 1.5f;

    [SerializeField] private float showTime = 0.4f;
    [SerializeField] private float closeTime = 0.3f;

    [SerializeField] private bool showOnEnable = true;

    private void Awake()
    {
        Validate();
        base.Awake();

        // The offsets are stored negated and applied by SetScaleAndSize each time the overlay is
        // stretched.
        offsetMinY = WelrinorUILib.MinUIOffset * -1f;
        offsetMaxY = WelrinorUILib.MaxUIOffset * -1f;

    }

    #region Unity Methods

    private void OnEnable()
    {
        if(showOnEnable)
            Show();
    }
    private void OnDisable()
    {
        CancelTween();
    }

    #endregion

    #region Public Methods

    public void ReportOpen(Transform popup)
    {
        // Duplicate reports are ignored, so each pop-up counts once.
        if (popUps.Contains(popup))
            return;

        popUps.Add(popup);

        UpdateSiblingIndex(popup);

        if (popUps.Count == 1)
            Show();
    }

    public void ReportClose(Transform popup)
    {
        // A null pop-up or an empty list is ignored. A pop-up that is not listed leaves the count
        // unchanged and only realigns the overlay to the top one.
        if (popUps.Count <= 0 || popup == null)
            return;

        popUps.Remove(popup);

        if (popUps.Count == 0)
            Close();
        else
            UpdateSiblingIndex(popUps[popUps.Count - 1]);
    }

    public void Show()
    {
        isActive = true;
        gameObject.SetActive(true);
        CancelTween();

        canvasGroup.alpha = 0f;
        // Show fades from fully clear to maxBGAlpha while the frost panel scales from 1.5 down to
        // 1, both over showTime.
        tweenIdAlpha = LeanTween.alphaCanvas(canvasGroup, maxBGAlpha, showTime).setIgnoreTimeScale(isTimeIndependent).id;

        frostPanel.transform.localScale = Vector3.one * maxFrostScale;
        frostPanel.SetActive(true);
        tweenIdScale = LeanTween.scale(frostPanel, Vector3.one, showTime).setIgnoreTimeScale(isTimeIndependent).id;
    }

    public void Close()
    {
        canvasGroup.alpha = 1f;
        tweenIdAlpha = LeanTween.alphaCanvas(canvasGroup, 0f, closeTime).setIgnoreTimeScale(isTimeIndependent).id;

        frostPanel.transform.localScale = Vector3.one;

        // The reset runs only when the scale tween completes, so the overlay stays visible for the
        // whole fade-out.
        tweenIdScale = LeanTween.scale(frostPanel, Vector3.one * maxFrostScale, closeTime)
                .setIgnoreTimeScale(isTimeIndependent)
                .setOnComplete(() => ResetFrostOverlay()).id;
    }

    #endregion

    #region Helpers

    private void UpdateSiblingIndex(Transform popupTransform)
    {
        // A destroyed top pop-up compares equal to null here, so the overlay is reset instead of
        // being left behind it.
        if (popupTransform == null)
        {
            ResetFrostOverlay();
            return;
        }

        if (transform.parent != popupTransform.parent)
        {
            transform.SetParent(popupTransform.parent);
        }

        // Zeroing both the world position and the anchored position centres the overlay in its new
        // parent before it is stretched.
        transform.position = Vector3.zero;

        rectTransform.anchoredPosition3D = Vector3.zero;

        SetScaleAndSize();


        // Taking the pop-up's index normally pushes the pop-up one place up. If the overlay
        // started lower, the pop-up moves down instead, so the index is applied a second time.
        // With the overlay at 0 and the pop-up at 3, the first move leaves overlay 3 and pop-up 2,
        // and the second leaves overlay 2 and pop-up 3.
        transform.SetSiblingIndex(popupTransform.GetSiblingIndex());
        if (transform.GetSiblingIndex() > popupTransform.GetSiblingIndex())
        {
            transform.SetSiblingIndex(popupTransform.GetSiblingIndex());
        }
    }

    private void CancelTween()
    {
        if (tweenIdAlpha != null)
            LeanTween.cancel(tweenIdAlpha.Value);

        if (tweenIdScale != null)
            LeanTween.cancel(tweenIdScale.Value);
    }

    public void ResetFrostOverlay()
    {
        // Only an active overlay is reset, so repeated calls do nothing.
        if (!isActive)
            return;

        // Detaching first makes it a root object, which DontDestroyOnLoad requires. Deactivating
        // afterwards triggers OnDisable, which cancels any running tweens.
        transform.SetParent(null);
        DontDestroyOnLoad(gameObject);
        popUps = new List<Transform>();
        gameObject.SetActive(false);
        // Time independence is forced back on, as in Validate, so tweens ignore the time scale
        // whatever the inspector holds.
        isTimeIndependent = true;
        isActive = false;
    }

    private void SetScaleAndSize()
    {
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        rectTransform.localScale = Vector3.one;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchorMin = Vector2.zero;

        this.rectTransform.offsetMin = offsetMinY;
        this.rectTransform.offsetMax = offsetMaxY;
    }

    private void Validate()
    {
        // The colour is fixed here and overrides the serialized overlayColor.
        overlayColor = new Color32(000, 019, 103, 200);

        var image = GetComponent<Image>();
        if (image == null)
            image = gameObject.AddComponent<Image>();

        image.color = overlayColor;

        if (rectTransform == null)
            rectTransform = GetComponent<RectTransform>();

        canvasGroup = GetComponent<CanvasGroup>();

        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();

        isTimeIndependent = true;

        
        
            // Without an assigned panel, a full-stretch child is built from a Resources sprite; it
            // starts at the enlarged scale and stays hidden until Show.
            if (frostPanel == null)
            {
                var child = new GameObject("frost");
                var rtChild = child.AddComponent<RectTransform>();
                var imgChild = child.AddComponent<Image>();
                imgChild.sprite = Resources.Load<Sprite>("Frost_Overlay_v2");
                imgChild.type = Image.Type.Filled;

                child.transform.SetParent(transform);
                rtChild.localScale = Vector3.one * maxFrostScale;
                rtChild.localPosition = Vector3.zero;

                rtChild.anchorMin = Vector2.zero;
                rtChild.anchorMax = Vector2.one;
                rtChild.offsetMin = rtChild.offsetMax = Vector3.zero;

                frostPanel = child;
                frostPanel.SetActive(false);
            }
    }

    #endregion
}
