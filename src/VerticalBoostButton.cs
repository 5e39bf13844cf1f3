/*
 * Toggle button that shows or hides a tweened boost panel, which starts hidden in Awake. While the
 * panel is visible, gameplay touch input on the scene's GameplayController is off and the icon
 * shows its close sprite. Check re-syncs the touch state, close button and icon from the panel's
 * active state.
 */
using Welrinor;
using System;
using UnityEngine;
public class VerticalBoostButton : WelrinorButtonInteractable
{
    public TweenSize myTweener;

    public GameObject closeButton;
    public UnityEngine.UI.Image icon;
    public Sprite open, close;

    GameplayController controller
    {
        get { return WelrinorSingletonScene<GameplayController>.Instance; }
    }

    public bool IsVisible
    {
        get { return myTweener != null && myTweener.gameObject.activeInHierarchy; }
    }

    protected override void Awake()
    {
        base.Awake();
        myTweener.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Check();
    }

    void Check()
    {
        // Unity's overloaded null check skips the work once this component is destroyed. This
        // matters when Check runs later from the hide tween's callback.
        if (this != null)
        {
            controller.IsGameTouchActive = !IsVisible;
            closeButton.SetActive(IsVisible);
            icon.sprite = (IsVisible ? close : open);
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if (myTweener.gameObject.activeInHierarchy)
        {
            System.Action callback = delegate
            {
                if (this != null)
                {
                    myTweener.gameObject.SetActive(false);
                    Check();
                }
            };
            myTweener.Hide(true, callback);

            // The icon flips right away, but touch input and the close button wait until the hide
            // tween ends.
            icon.sprite = open;
        }
        else
        {
            myTweener.gameObject.SetActive(true);
            myTweener.ShowAnimated();
            Check();
        }
    }
}
