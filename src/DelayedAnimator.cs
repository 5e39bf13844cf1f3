/*
 * Holds a set of animators disabled for delay seconds each time this object is enabled, then
 * enables them together.
 */
using UnityEngine;

public class DelayedAnimator : MonoBehaviour
{
    public Animator[] animators;

    public float delay = 1f;

    void OnEnable()
    {
        Deactivate();
        // Cancels any pending LeanTween call on this object, so re-enabling restarts the wait
        // instead of stacking calls.
        OnDisable();
        LeanTween.delayedCall(gameObject, delay, Activate);
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        Deactivate();
    }

    void Deactivate()
    {
        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i] != null)
            {
                animators[i].enabled = false;
            }
        }
    }

    void Activate()
    {
        for (int i = 0; i < animators.Length; i++)
        {
            if (animators[i] != null)
            {
                Animator anim = animators[i];
                anim.enabled = true;
                // Toggling the GameObject off and on restarts the animator from its entry state.
                anim.gameObject.SetActive(false);
                anim.gameObject.SetActive(true);
            }
        }
    }
}
