/*
 * Plays a comic intro in which each panel in comicSprites tweens to the finalPos entry with the
 * same index. Ten seconds after a panel lands, the next one starts, unless the skip button
 * advances sooner. After the last panel the versus layout appears, and 1.5 seconds later the menu
 * button replaces the skip button. Both arrays are read with the same index, so finalPos needs at
 * least as many entries as comicSprites.
 */
using Welrinor;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
public class ComicStripsManager : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve animCurve;
    [SerializeField]
    private LeanTweenType leanTweenType;
    [SerializeField]
    private GameObject[] comicSprites;
    [SerializeField]
    private Transform[] finalPos;
    [SerializeField]
    private float speed;
    [SerializeField]
    private GameObject versusBG;
    [SerializeField]
    private GameObject goodGuys;
    [SerializeField]
    private GameObject badGuys;
    [SerializeField]
    private GameObject actionImage;
    [SerializeField]
    private GameObject rotatingBG;
    [SerializeField]
    private GameObject skipButton;
    [SerializeField]
    private GameObject goToMenuButton;

    [SerializeField]
    private int currentFrame;

    /// <summary>
    /// Holds the pending ten-second wait, so that a skip or a new completion can stop it before it
    /// advances a second time.
    /// </summary>
    Coroutine waitator;

    void Start()
    {
        currentFrame = 0;
        LeanMoveComicStrip();
    }

    void LeanMoveComicStrip()
    {
        // Only the first panel waits one second before it moves. The skip button appears once the
        // tween starts.
        LeanTween.move(comicSprites[currentFrame], finalPos[currentFrame].position, 1.0f).setEase(leanTweenType).setOnComplete(() => { OnComplete(); })
            .setDelay(currentFrame == 0 ? 1.0f : 0.0f).setOnStart(() => { skipButton.SetActive(true); });
    }


    /// <summary>
    /// Moves the current panel toward its target by speed each frame until it arrives exactly, then
    /// finishes the same way a completed tween does.
    /// </summary>
    IEnumerator SnapComicStrip()
    {
        while (true)
        {
            comicSprites[currentFrame].transform.position = Vector3.MoveTowards(comicSprites[currentFrame].transform.position,
                finalPos[currentFrame].position, speed);
            if (comicSprites[currentFrame].transform.position == finalPos[currentFrame].position)
                break;
            yield return null;
        }
        OnComplete();
    }


    void OnComplete()
    {
        if (waitator != null)
        {
            StopCoroutine(waitator);
        }
        waitator = StartCoroutine(DelayCall(()=> { ShowNextFrame(); }));
    }

    public void ShowNextFrame()
    {
        // On the last panel, for example currentFrame 3 of 4, this shows the end screen instead of
        // advancing.
        if (currentFrame >= (comicSprites.Length - 1))
        {
            skipButton.SetActive(false);
            StartCoroutine(Show());
            return;
        }
        if (waitator != null)
        {
            StopCoroutine(waitator);
        }
        currentFrame++;
        LeanMoveComicStrip();
            
    }

    public void KillScene()
    {
        // Loads build scene index 2 asynchronously.
        WelrinorSceneManager.LoadSceneAsync(2);
    }

    public void BtnSkipDelay()
    {
        ShowNextFrame();
    }
    IEnumerator Show()
    {
        versusBG.SetActive(true);
        rotatingBG.SetActive(true);
        goodGuys.SetActive(true);
        badGuys.SetActive(true);
        actionImage.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        skipButton.SetActive(false);
        goToMenuButton.SetActive(true);

    }

    IEnumerator DelayCall(Action callback)
    {
      // How long a finished panel stays before the next one starts.
      yield return new WaitForSeconds(10.0f);
        callback();
    }
}
