/*
 * Shows a special-deal countdown over a random span of 3 to 9 minutes, then closes itself and
 * fires onDurationComplete. The start time and duration are static, so every footer shares one
 * countdown, and a footer started again in the middle of a count resumes it instead of starting
 * over.
 */
using System;
using DG.Tweening;
using Google2u;
using Welrinor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PackSaleFooter : WelrinorUpdater
{
    [SerializeField] private WelrinorText saleText;
    [SerializeField] private TweenMe tweenMe;
    [SerializeField] private UnityEvent onDurationComplete;

    private const int MIN_MINS = 3;
    private const int MAX_MINS = 10;

    private static float startTime;
    private static float duration;
    private static bool durationComplete = true;

    private bool isRunning;
    private float currentTime;

    private float Duration
    {
        get
        {
            // Random.Range with ints excludes the upper bound, so this gives 180 to 540 seconds,
            // and each read draws a new value.
            return UnityEngine.Random.Range(MIN_MINS, MAX_MINS) * 60;
        }
    }

    private void Start()
    {
        StartCounter();
    }

    private void OnDisable()
    {
        base.OnDisable();
        isRunning = false;
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        if (isRunning)
        {
            currentTime = Mathf.Min(Time.unscaledTime - startTime, duration);
            // Example: with a duration of 300 and 125 s elapsed, 175 s remain and show as "02 :
            // 55" after the deal label.
            saleText.Set(string.Format("{0} {1:00} : {2:00}", TextStrings.Get(Localization.rowIds.ID_SPECIAL_DEAL), (int)(duration - currentTime) /60, (int)(duration - currentTime) % 60));

            // Exact equality holds because currentTime is clamped to duration above.
            if (currentTime == duration)
            {
                tweenMe.Close();
                onDurationComplete.Invoke();
                durationComplete = true;
                isRunning = false;
            }
        }
    }

    public void StartCounter()
    {
        // Before any run both statics are 0, so this is true and a fresh countdown starts; while
        // one is still going, it resumes with the old start time and duration.
        durationComplete = Mathf.Min(Time.unscaledTime - startTime, duration) == duration;
        startTime = durationComplete ? Time.unscaledTime : startTime;
        StartCounter(durationComplete ? Duration : duration);
    }

    private void StartCounter(float d)
    {
        this.gameObject.SetActive(true);
        duration = d;
        currentTime = 0;
        isRunning = true;
        durationComplete = false;

        tweenMe.Show();
    }
}
