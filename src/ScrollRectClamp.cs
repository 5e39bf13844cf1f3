/*
 * Listens to a scroll rect and shows or hides ClampedButton according to where the row at index
 * Rank sits against the viewport. Row height comes from Reference, and Content's starting offset
 * is recorded in Start.
 */
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectClamp : MonoBehaviour {
    public RectTransform Content;
    public RectTransform Reference;
    public RectTransform ScrollViewPort;
    public GameObject ClampedButton;
    public ScrollRect ClampingScrollRect;
    [HideInInspector]
    public int Rank = 0;

    private float ClampPosition;
    private float ReferenceHeight;
    private float ContentStartPosition;
    private float NumberOfitems;
    public bool CanClamp = false;

   void Start()
    {
        // Captured once, so the clamp math assumes Content's first position is its unscrolled
        // state.
        ContentStartPosition = Content.anchoredPosition.y;
        ReferenceHeight = Reference.rect.height;
        ClampedButton.SetActive(false);
    }
    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps exactly one listener while the
        // component is active.
        ClampingScrollRect.onValueChanged.AddListener(OnScroll);

    }
    
    private void OnDisable()
    {
        ClampingScrollRect.onValueChanged.RemoveListener(OnScroll);
    }

    void OnScroll(Vector2 arg0)
    {
        CheckClamping();
    }

    public void CheckClamping()
    {
        ReferenceHeight = Reference.rect.height;
        // Rows that fit in the viewport, possibly fractional. Example: viewport 500 and row 100
        // give 5. With Rank 12 and start 0, ClampPosition is 700. A y below 700 shows the button,
        // 700 to 1200 hides it, and above 1200 leaves it unchanged.
        NumberOfitems = ScrollViewPort.rect.height / ReferenceHeight;
        ClampPosition = ContentStartPosition + ((Rank - NumberOfitems) * ReferenceHeight);
        if (Content.anchoredPosition.y > ClampPosition + (NumberOfitems * ReferenceHeight))
        {
            return;
        }
        else if (Content.anchoredPosition.y < ClampPosition)
        {
            ClampedButton.SetActive(true);
        }
        else
        {
            ClampedButton.SetActive(false);
        }

    }
}
