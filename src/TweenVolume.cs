/*
 * Fades a WelrinorAudioSource's volume linearly between two values using unscaled time, so the
 * fade keeps going while Time.timeScale is 0. The audio source falls back to the one on the same
 * object.
 */
using UnityEngine;

public class TweenVolume : MonoBehaviour
{
    [SerializeField] private WelrinorAudioSource audioSource;
    [SerializeField] private float delay;
    [SerializeField] private float duration;

    private float startVol;
    private float endVol;
    private float startTime;
    private bool isTweeening;

    private void Awake()
    {

        if (audioSource == null)
            audioSource = GetComponent<WelrinorAudioSource>();
    }


    void Update()
    {
        if (isTweeening)
        {
            float currentTime = Mathf.Min(Time.unscaledTime - startTime, duration);
            // Example: fading from 1 to 0 over 2 s, the volume after 0.5 s is 0.75.
            audioSource.volume = Mathf.Lerp(startVol, endVol, currentTime / duration);

            if (currentTime == duration)
            {
                isTweeening = false;
                // Setting endVol exactly at the end leaves no rounding from the last lerp.
                audioSource.volume = endVol;
            }
        }
    }

    public void StartTween(float from, float to, float d)
    {
        startTime = Time.unscaledTime;
        audioSource.volume = from;
        
        startVol = from;
        endVol = to;
        duration = d;
        isTweeening = true;
    }
}
