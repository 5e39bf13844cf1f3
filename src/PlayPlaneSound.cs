/*
 * Plays the panel-open sound 0.1 s after the object is enabled and the close sound when it is
 * disabled. Flags pair each close with exactly one earlier open.
 */
using UnityEngine;
using Welrinor;

public class PlayPlaneSound : MonoBehaviour
{
    bool canPlayOpen;
    bool canPlayClose;
    int? tweenId;

    void OnEnable()
    {
        canPlayOpen = true;
        // OnDisable cancels this call, so a panel disabled within 0.1 s plays neither sound.
        tweenId = LeanTween.delayedCall(gameObject, 0.1f, PlayPlaneOpen).id;
    }

    public void PlayPlaneOpen()
    {
        if (WelrinorSingletonSafe<BaseManager>.HasInstance && canPlayOpen)
        {
            canPlayOpen = false;
            WelrinorSingletonSafe<BaseManager>.Instance.PlaneOpen();
            // Close is armed only after open has played, so disabling never plays an unmatched
            // close.
            canPlayClose = true;
        }
    }

    void OnDisable()
    {
        if (tweenId.HasValue)
        {
            LeanTween.cancel(tweenId.Value);
        }

        if (WelrinorSingletonSafe<BaseManager>.HasInstance && canPlayClose)
        {
            canPlayClose = false;
            WelrinorSingletonSafe<BaseManager>.Instance.PlaneClose();
        }
    }
}
