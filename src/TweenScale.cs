/*
 * Scales its transform between from and to over duration seconds along animCurve, driven from
 * Update. The StartTween overloads set the ends and duration and run forward, ReverseTween runs
 * from to back to from, and DelayTween starts a forward run after a wait. Every start replaces the
 * previous callback and restarts the timing.
 */
using System;
using System.Collections;
using UnityEngine;

public class TweenScale : MonoBehaviour
{
    [SerializeField] private Vector3 from;
    [SerializeField] private Vector3 to;
    [SerializeField] private float duration = 0.5f;
    [SerializeField] private AnimationCurve animCurve;
    [SerializeField] private bool isTweening;
    [SerializeField] private bool showOnEnable;

    private Vector3 start;
    private Vector3 end;
    private float startTime;
    private float factor;
    
    [SerializeField] private Action onComplete;

    void Start()
    {
        startTime = Time.timeSinceLevelLoad;
    }

    void OnEnable()
    {
       if(showOnEnable)
            StartTween( () =>
            {
                 Debug.Log("OnEnable");
            });
    }

    void Update()
    {
        if (isTweening)
        {
            // Elapsed time is clamped, so the last frame evaluates the curve at exactly 1 and the
            // equality check below succeeds. Example: with a duration of 0.5 and 0.25 s elapsed,
            // the curve is evaluated at 0.5.
            float currentTime = Mathf.Min(Time.time - startTime, duration);
            factor = animCurve.Evaluate(currentTime / duration);
            // The curve output is used directly as the blend weight, so outputs above 1 or below 0
            // push the scale past the ends.
            this.transform.localScale = start * (1 - factor) + end * factor;

            if (currentTime == duration)
            {
                this.transform.localScale = start * (1 - factor) + end * factor;
                isTweening = false;
                if (onComplete != null)
                    onComplete();
            }
        }
    }

    public bool IsTweening
    {
        get
        {
            return isTweening;
        }
    }

    public void StartTween(Vector3 start, Vector3 end, float duration , Action callback = null)
    {
        from = start;
        to = end;
        this.duration = duration;
        StartTween(callback);
    }


    public void StartTween(float duration, Action callback = null)
    {
        this.duration = duration;
        StartTween(callback);
    }

    public void StartTween(Action callback = null)
    {
        // start and end are copies, so Update interpolates in the chosen direction without
        // touching the serialized ends.
        start = from;
        end = to;

        this.transform.localScale = from;
        onComplete = callback;
        isTweening = true;
        startTime = Time.time;
        
    }

    /// <summary>
    /// A call with no arguments binds here rather than to the optional-parameter overload, because
    /// C# prefers the candidate without defaulted parameters.
    /// </summary>
    public void StartTween()
    {
        StartTween(null);
    }


    public void ReverseTween(float duration, Action callback = null)
    {
        this.duration = duration;
        ReverseTween(callback);
    }

    public void ReverseTween(Action callback = null)
    {
        start = to;
        end = from;

        this.transform.localScale = start;
        onComplete = callback;
        isTweening = true;
        startTime = Time.time;
    }

    public void DelayTween(float delaySecond ,Action callback = null)
    {
        onComplete = callback;
        StartCoroutine(Delay(delaySecond));
    }

    IEnumerator Delay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // Passes the callback that DelayTween stored, so it fires when this delayed run finishes.
        StartTween(onComplete);
    }
}
