/*
 * Wraps the required AudioSource on the same object, forwarding loop, clip, volume and pitch, and
 * gates playback on a settings toggle chosen by binding. Play and both PlayOneShot overloads ask
 * CanPlay first; Check fetches the source in Awake and again lazily when it is still null.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WelrinorAudioSource : MonoBehaviour {
    public enum SettingBinding
    {
        NONE = 0,
        MUSIC,
        SOUND
    }

    public bool playOnStart = false;
    public bool playOnEnable = false;

    public SettingBinding binding = SettingBinding.NONE;

    private AudioSource source;

    public bool loop
    {
        get
        {
            return source.loop;
        }
        set
        {
            source.loop = value;
        }
    }
    public AudioClip clip
    {
        get
        {
            return source.clip;
        }
        set
        {
            source.clip = value;
        }
    }

    public float volume
    {
        get
        {
            return source.volume;
        }
        set
        {
            source.volume = value;
        }
    }

    public float pitch
    {
        get
        {
            return source.pitch;
        }
        set
        {
            source.pitch = value;
        }
    }
    // Use this for initialization
    void Awake()
    {
        Check();
    }

    public void Check()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
        }
        if (source == null)
        {
            // The error is only logged; later calls that use source still need a component to
            // exist.
            WelrinorLog.Error(gameObject.name + " - add AudioSource");
        }
    }

    void Start()
    {
        if (playOnStart)
            Play();
    }

    void OnEnable()
    {
        if (playOnEnable)
            Play();
    }

    public void Play(AudioClip clip, float volume = 1.0f, bool loop = false)
    {
        if (source == null)
        {
            Check();
        }
        // Clip, volume and loop are set even when playback is muted, so a later Play uses them.
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        Play();
    }

    public void Play()
    {
        if (CanPlay())
        {
            if (source == null)
            {
                Check();
            }
            source.Play();
        }
    }

    public void Stop()
    {
        source.Stop();
    }

    public void PlayOneShot(AudioClip clip)
    {
        if (CanPlay())
        {
            if (source == null)
            {
                Check();
            }
            source.PlayOneShot(clip);
        }
    }

    public void PlayOneShot(AudioClip clip, float vol)
    {
        if (CanPlay())
        {
            if (source == null)
            {
                Check();
            }
            source.PlayOneShot(clip, vol);
        }
    }

    bool CanPlay()
    {
        // Without a WelrinorSetting instance, or with NONE binding, playback is always allowed;
        // MUSIC follows musicOn and SOUND follows soundOn.
        if (Welrinor.WelrinorSetting.HasInstance)
        {
            if (binding == SettingBinding.MUSIC)
            {
                return Welrinor.WelrinorSetting.Instance.userSetting.musicOn;
            }
            if (binding == SettingBinding.SOUND)
            {
                return Welrinor.WelrinorSetting.Instance.userSetting.soundOn;
            }
        }
        return true;
    }
}
