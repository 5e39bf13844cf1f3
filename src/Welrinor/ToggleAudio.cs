using UnityEngine;

namespace Welrinor
{
    /// <summary>
    /// Use this when an object plays the audio automatically.
    /// It helps to toggle audio play anytime.
    /// </summary>
    public class ToggleAudio : MonoBehaviour
    {
        AudioSource myAudio;

        public bool initialValue = true;

        void Awake()
        {
            myAudio = GetComponent<AudioSource>();
            Toggle(initialValue);
        }

        public void Toggle(bool value)
        {
            if (myAudio != null)
            {
                if (myAudio.enabled ^ value)
                {
                    // XOR
                    myAudio.enabled = value;
                }

                if (value && !myAudio.isPlaying)
                {
                    myAudio.Play();
                    myAudio.Play();
                }
            }
        }
    }
}
