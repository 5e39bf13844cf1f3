/*
 * After the base click handling, shows the configured popup type at the configured pivot, but only
 * when a PopupCanvas instance exists.
 */
using Welrinor;
using UnityEngine;

public class PopupTypeButton : WelrinorButtonInteractable
{
    public PopupCanvas.PopupType myType;

    public WelrinorPivot pivot;

    protected override void OnClick()
    {
        base.OnClick();
        if (WelrinorSingletonSafe<PopupCanvas>.HasInstance)
        {
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(this.myType, string.Empty, this.pivot);
        }
    }
}
