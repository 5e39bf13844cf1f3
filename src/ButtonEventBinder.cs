/*
 * Binds a click action to a button that becomes usable only after a delay.
 */
using UnityEngine;
using Welrinor;

public class ButtonEventBinder : MonoBehaviour
{
    [SerializeField]
    private WelrinorButtonInteractable button;
    private void Start()
    {
        button.IsInteractable = false;
    }

    public void BindEvent(System.Action onClick, float dealyEnableDuataion)
    {
        // The handler is added at once, but the button stays non-interactable until the delay has
        // passed. The delay is counted in unscaled time, so a paused game does not hold it back,
        // and the this-check skips the callback if the component was destroyed meanwhile.
        this.button.IsInteractable = false;
        LeanTween.delayedCall(gameObject, dealyEnableDuataion, () =>
        {
            if (this != null)
            {
                button.IsInteractable = true;
                button.gameObject.SetActive(true);
            }
        }).setUseEstimatedTime(true);
        this.button.AddOnClick(onClick);
    }
}
