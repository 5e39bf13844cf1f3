/*
 * When enabled, counts the displayed text from 0 up to its positive integer value.
 */
using UnityEngine;

public class TweenNumber : WelrinorText {

    private void OnEnable()
    {
        int target = 0;
        if (int.TryParse(Get(), out target) && target > 0)
        {
            LeanTween.value(gameObject, (val) =>
            {
                Set(((int)val).ToString());
            }, 0f, target, GetTweenTime(target));
        }
    }

    private float GetTweenTime(int value)
    {
        // Duration is value/7000 clamped to 2–4 seconds; e.g. 21000 gives 3.
        return Mathf.Min(4, Mathf.Max(2, value / 7000f));
    }
}
