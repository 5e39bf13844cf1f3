/*
 * Forwards a click to the boost dialog, along with this button's boost and transform, only when
 * that boost is unlocked and a dialog instance exists.
 */
using Welrinor;
using UnityEngine;

public class TutorialBoostButton : WelrinorButtonInteractable
{
    [SerializeField] private BoostType myBoost;

    protected override void OnClick()
    {
        base.OnClick();

        if (UnlockManager.Instance.IsUnlocked(myBoost) && WelrinorSingletonSafe<BoostDialogUI>.HasInstance)
        {
            WelrinorSingletonSafe<BoostDialogUI>.Instance.BoostButtonPressed(this.myBoost, transform);
        }
    }
}
