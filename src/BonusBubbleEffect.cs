/*
 * Sends a stream of bubble sprites from a start point to an end point as a reward effect. Bubbles
 * are spawned min_delay apart, and each is tweened along the two-point path. Every arrival spawns
 * the particle effect at the end point, invokes onFinish and calls the optional per-bubble
 * callback. Once all bubbles have arrived, the final callback runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BonusBubbleEffect : MonoBehaviour
{
    [SerializeField]
    private float min_delay;
    [SerializeField]
    private Transform startPosition;
    [SerializeField]
    private Transform endPosition;
    [SerializeField]
    private GameObject bubblePrefab;
    [SerializeField]
    private float duration;
    [SerializeField]
    private GameObject particleEffect;

    [SerializeField]
    private UnityEvent onFinish;
    
    public void ShowEffect(bool randomColor, int count, float duration,System.Action callbackForEachCount = null,System.Action finalCallback = null)
    {
        StartCoroutine(IShowEffect(randomColor, count, duration,callbackForEachCount,finalCallback));
    }
    private IEnumerator IShowEffect(bool randomColor, int count, float duration, System.Action callbackForEachCount = null, System.Action finalCallback = null)
    {
        WaitForSeconds wfs = new WaitForSeconds(min_delay);
        List<Vector3> positionList = new List<Vector3>();
        positionList.Add(startPosition.position);
        positionList.Add(endPosition.position);
        // Each flight lasts duration / count + min_delay; with duration 2, count 4 and min_delay
        // 0.1, every bubble flies for 0.6 seconds. The duration parameter is used here, not the
        // serialized field.
        float time = ((duration) / count) + min_delay;
        int reachCount = 0;
        for (int i = 0; i < count; i++)
        {
            GameObject bubbleObj = Instantiate(bubblePrefab, startPosition.position, Quaternion.identity);
            _TweenPosition tp = bubbleObj.GetComponent<_TweenPosition>();
            SpriteRenderer sr = bubbleObj.GetComponentInChildren<SpriteRenderer>();
            Welrinor.SelfDestroy sd = bubbleObj.GetComponent<Welrinor.SelfDestroy>();
            // Random mode draws from sprite indices 0 to 6; otherwise colours cycle through
            // indices 0 to 5.
            sr.sprite = Welrinor.WelrinorSingletonSafe<BubbleHolder>.Instance.BubbleSprites[randomColor ? UnityEngine.Random.Range(0, 7) : i % 6];
            // Each bubble destroys itself 0.1 seconds after its flight should end.
            sd.life = time + 0.1f;
            tp.Tween(positionList, false, time,null, () => {
                reachCount++;
                if (callbackForEachCount != null)
                {
                    callbackForEachCount();
                }
                OnFinishTween();
            });
            bubbleObj.SetActive(true);
            yield return wfs;
        }
        // With count 0 no bubble spawns, and the final callback runs at once.
        while(reachCount < count)
        {
            yield return null;
        }
        if (finalCallback != null)
            finalCallback();
    }
   
    private void OnFinishTween()
    {
        Instantiate(particleEffect, endPosition.position, Quaternion.identity);
        onFinish.Invoke();
    }
}
