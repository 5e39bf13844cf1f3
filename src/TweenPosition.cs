using System.Collections.Generic;
using UnityEngine;

public class TweenPosition:MonoBehaviour
{
    [SerializeField] List<Vector3> points;
    [SerializeField] float duration;


    [SerializeField] AnimationCurve animCurve;
    [SerializeField] bool isTweening;

    private int startIndex;
    private int endIndex;

    private float startTime;
    private float factor;
    private float singlePointDuration;
    private System.Action onTweenComplete;
    private int direction = 1;
    void Update()
    {
        if (isTweening)
        {
            float currentTime = Mathf.Min(Time.time - startTime, singlePointDuration);
            factor = animCurve.Evaluate(currentTime / singlePointDuration);
            this.transform.localPosition = points[startIndex] * (1 - factor) + points[endIndex] * factor;


            if (currentTime == singlePointDuration)
            {
                this.transform.localPosition = points[startIndex] * (1 - factor) + points[endIndex] * factor;

                startTime = Time.time;
                startIndex = endIndex;
                endIndex += direction;
                if(endIndex < 0 || endIndex >= points.Count)
                {
                    isTweening = false;
                    if (onTweenComplete != null)
                        onTweenComplete();
                }
            }
        }


#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            Tween();
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Tween(true);
        }
#endif
    }

    public void Tween(List<Vector3> points, float duration, System.Action callback = null)
    {
        this.points = points;
        this.duration = duration;
        Tween(false, callback);
    }

    public void Tween(float duration, System.Action callback = null)
    {
        this.duration = duration;
        Tween(false, callback);
    }

    public void Tween(bool reverse, float duration, System.Action callback = null )
    {
        this.duration = duration;
        Tween(reverse, callback);
    }
    public void Tween(bool reverse = false, System.Action callback = null)
    {
        if (points.Count <= 1)
            return;

        startIndex = (reverse) ? points.Count - 1 : 0;
        endIndex = (reverse) ? points.Count - 2 : 1;
        direction = (reverse) ? -1 : 1;

        singlePointDuration = duration / (points.Count - 1);
        transform.localPosition = points[startIndex];

        onTweenComplete = callback;

        startTime = Time.time;
        isTweening = true;
    }

    
}
