/*
 * Shows the given text with the tween's show animation, then after duration seconds plays its
 * close animation, runs the optional callback and hides the tween object.
 */
using UnityEngine;

public class CustomTextEffect : MonoBehaviour
{
    [SerializeField]
    private WelrinorText text;
    [SerializeField]
    private TweenMe tween;

    public void Show(string textToShow, float duration, System.Action callback)
    {
        text.Set(textToShow);
        tween.gameObject.SetActive(true);
        tween.Show(null);
        LeanTween.delayedCall(gameObject, duration, () =>
        {
            tween.Close(() =>
            {
                if (callback != null) callback();
                tween.gameObject.SetActive(false);
            });
        });
    }
}
