/*
 * Plays the attached AudioSource after a set delay each time the object is enabled, with an
 * optional volume fade-in. Play(clip) swaps the clip first. Both routes schedule playback as a
 * LeanTween delayed call on this object, which OnDisable cancels.
 */
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioSource))]
public class PlayAudioOnStart : MonoBehaviour
{
    public float delay;
    public float fadeTime;
    AudioSource source;
    float fadeTarget;
    int activeFades;
    /// <summary>
    /// When true, the delay runs on real time, so it still elapses while Time.timeScale is zero.
    /// </summary>
    public bool useEstimatedTime = true;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        Play();
    }

    void OnDisable()
    {
        LeanTween.cancel(gameObject);
        if (activeFades > 0)
        {
            source.volume = fadeTarget;
            activeFades = 0;
        }
    }

    public void Play(AudioClip clip)
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }

        source.clip = clip;
        Play();
    }

    public void Play()
    {
        LeanTween.delayedCall(gameObject, delay, () =>
        {
            if (source == null)
            {
                source = GetComponent<AudioSource>();
            }

            if (fadeTime > 0)
            {
                FadeVol();
            }

            source.Play();
        }).setUseEstimatedTime(useEstimatedTime);
    }

    public void FadeVol()
    {
        // Ramps the volume from 0.2 up to the value it had when the first running fade began. For example,
        // volume 1 with fadeTime 0.5 goes from 0.2 to 1 in half a second.
        if (activeFades == 0)
        {
            fadeTarget = source.volume;
        }
        activeFades++;
        LeanTween.value(gameObject, (float val) => { source.volume = val; }, 0.2f, fadeTarget, fadeTime).setOnComplete(() => { activeFades--; });
    }
}
