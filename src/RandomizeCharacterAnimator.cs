/*
 * While enabled, plays a random state from the animations list and schedules itself again after 2
 * to 4 seconds. OnDisable cancels the pending call.
 */
using UnityEngine;
using Welrinor;

[RequireComponent(typeof(Animator))]
public class RandomizeCharacterAnimator : MonoBehaviour
{
    public string[] animations = new string[] { "Walk", "Win", "Normal", "Normal" };
    private Animator anim;
    private int? randomizeTween;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    void OnEnable()
    {
        RandomizeAnim();
    }

    void OnDisable()
    {
        if (randomizeTween != null)
        {
            LeanTween.cancel(randomizeTween.Value);
        }
    }

    void RandomizeAnim()
    {
        // Calling OnDisable first cancels any pending call, so only one reschedule chain runs at a
        // time.
        OnDisable();
        anim.Play(WelrinorRandom.pickRandom(animations));
        // Uses real time, so the switching continues while Time.timeScale is zero.
        randomizeTween = LeanTween.delayedCall(gameObject, UnityEngine.Random.Range(2f, 4f), RandomizeAnim).setUseEstimatedTime(true).id;
    }
}
