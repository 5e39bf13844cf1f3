/*
 * Forwards each click on this button to dupButton, either at once or after delayTime seconds. With
 * timeIndependent set, the LeanTween delay runs on real time, ignoring the time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(Button))]
public class DuplicateButton : WelrinorButtonInteractable
{
    public WelrinorButtonInteractable dupButton;

    public bool addDelay;

    [SerializeField]
    private bool timeIndependent = false;
    [SerializeField]
    private float delayTime = 0.5f;

    /// <summary>
    /// Base handling runs before forwarding, so this button's own click response comes first.
    /// </summary>
    protected override void OnClick()
    {
        base.OnClick();
        if (addDelay)
        {
            LeanTween.delayedCall(gameObject, delayTime, () => { Fire(); })
                .setUseEstimatedTime(timeIndependent);
        }
        else
        {
            Fire();
        }
    }

    private void Fire()
    {
        // Interactability is checked when the click fires, so a button disabled during the delay
        // is not clicked.
        if (dupButton != null && dupButton.IsInteractable)
        {
            dupButton.FireClick();
        }
    }
}
