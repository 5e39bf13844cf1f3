/*
 * Pops up a bubble with a random emote and hides it again VISIBLE_DELAY seconds later.
 */
using System.Collections;
using Welrinor;
using UnityEngine;

public class SpeechBubble : MonoBehaviour
{
    public const float VISIBLE_DELAY = 1.2f;
    [SerializeField] private TweenMeNonUI tweenMe;
    [SerializeField] private Sprite[] emotesSprites;
    [SerializeField] private SpriteRenderer emoteRenderer;

    public void Show()
    {
        gameObject.SetActive(true);
        emoteRenderer.sprite = WelrinorRandom.pickRandom(emotesSprites);
        tweenMe.Show();
        // Calling Show twice starts two timers, so the earlier one hides the bubble 1.2 s after
        // the first call.
        StartCoroutine(Delay());
    }

    public void Hide()
    {
        tweenMe.CloseDisable();
    }

    void OnDisable()
    {
        // Disabling cancels any pending auto-hide.
        StopAllCoroutines();
    }


    private IEnumerator Delay()
    {
        yield return new WaitForSeconds(VISIBLE_DELAY);
        Hide();
    }
}
