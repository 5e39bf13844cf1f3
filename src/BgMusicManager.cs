using UnityEngine;
using Welrinor;

public class BgMusicManager : WelrinorSingletonSafe<BgMusicManager>
{
	public AudioClip menuMusic;
	public AudioClip mapMusic;
	public AudioClip[] winClips;

	public WelrinorAudioSource s1;
	public WelrinorAudioSource s2;

	// during playing - play/inactivate both and compare
	// during not playing - if not playing, no effect
	// smoothly decrease the s1 music, play s2 music
	// remove the coroutine
	public const float FADE_TIME = 2.5f;
	bool toggle = false;

	// no repeating the same music
	AudioClip prevClip = null;

	bool useEstimatedTime = true;

    public int? volUpTween = null;
    public int? volDownTween = null;
    public int? delayTween = null;

    // clip and volume of the latest play request, so a mute can settle them
    AudioClip pendingClip = null;
    float pendingVol = 1f;

    public void Mute()
    {
        if (delayTween.HasValue && pendingClip != null)
        {
            WelrinorAudioSource current = toggle ? s1 : s2;
            current.clip = pendingClip;
            prevClip = pendingClip;
            SetAudioVolume(current, pendingVol);
        }
        Clear();
        s1.Stop();
        s2.Stop();
    }

    public void UnMute()
    {
        MusicSettingChanged(WelrinorSingleton<WelrinorSetting>.Instance.userSetting.musicOn);
    }

    public void PlayMenuClip()
    {
        if (WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas)
            PlayChristmasClip();
        else
			Play(menuMusic, 0.5f);
    }
    public void PlayMapClip()
    {
        if (WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas)
            PlayChristmasClip();
        else
			Play(mapMusic, 0.5f);
    }

    public void PlayChristmasClip()
    {
        Play(WelrinorSingleton<ResourceLoader>.Instance.GetAudio("Xmas", true), 0.5f);
    }

	public void PlayNeverlandClip()
	{
		Play (WelrinorSingleton<ResourceLoader>.Instance.GetAudio("bonusLevel", true), 0.5f);
	}

    public void PlayGameClip( AudioClip clip )
    {
        if (clip == null)
        {
            WelrinorLog.Error("Asking me to play null game clip");
            return;
        }

		Play (clip, 0.5f);
    }

    public void PlayWinClip()
    {
        Play(WelrinorRandom.pickRandom(winClips), 0.7f, 1f);
    }

	/// <summary>
	/// Definitive guidelines for BG Music handling
	/// 
	/// s1, s2 are always there - they always represent the two sources from which audio is played.
	/// 
	/// 1. Play
	/// s1 is playing clip, s2 is playing old clip.
	/// if new clip is requested, then start playing s2 with new clip immediately.
	/// s1 lower volume to 0. on complete on lower, stop it.
	/// 
	/// 2. Stop
	/// s1 or s2 is the one that is playing clip. stop all. clear.
	/// 
	/// 3. Play after Stop 
	/// Exactly like '1'. without worrying about volume change, since always it will be 0.
	/// Coroutines should be killed. Because it has no hook about the object.
	/// Or the second request change the volume of the source first to something different, or the new value.
	/// </summary>
	void Play(AudioClip clip, float maxVol = 1f, float time = FADE_TIME)
	{
        if (this == null || clip == null || clip == prevClip) return;
        
		if (!WelrinorSingleton<WelrinorSetting>.Instance.userSetting.musicOn) {
			// don't even play.
			prevClip = clip;	// save prevClip, so next time doesn't give the same clip to play.
			pendingClip = null;
            if (toggle)
                s1.clip = clip;
            else
                s2.clip = clip;
			return;	// so we can save some time later. it will play new song next time.
		}

        prevClip = null;
        Clear();

		WelrinorAudioSource toPlay = s1, toStop = s2;
		if (toggle)
		{
			toPlay = s2;
			toStop = s1;
		}
		toggle = !toggle;

        pendingClip = clip;
        pendingVol = maxVol;
        volDownTween = TweenVol(toStop, toStop.volume, 0, 0.7f * time);
        delayTween = LeanTween.delayedCall(gameObject, 0.25f * time, delegate() {
            toPlay.clip = clip;
            prevClip = clip;
            toPlay.Play();
            volUpTween = TweenVol(toPlay, 0, maxVol, 0.8f * time);
        }).setUseEstimatedTime(useEstimatedTime).id;
	}

    /// <summary>
    /// tween volume and return its tween id.
    /// </summary>
	int TweenVol(WelrinorAudioSource audio, float from, float to, float time)
	{
        SetAudioVolume(audio, from);
        return LeanTween.value(gameObject, delegate(float val) {
            SetAudioVolume(audio, val);
        }, from, to, time).setOnComplete(delegate() {
            SetAudioVolume(audio, to);
        }).setUseEstimatedTime(useEstimatedTime).id;
	}

    void SetAudioVolume(WelrinorAudioSource audio, float vol)
    {
        if( audio != null )
            audio.volume = vol;
    }

    /// <summary>
    /// clear the tweens so the bg music manager is ready to take new clip.
    /// </summary>
    void Clear()
    {
        if (volUpTween.HasValue)
            LeanTween.cancel(volUpTween.Value);
        if (volDownTween.HasValue)
            LeanTween.cancel(volDownTween.Value);
        if (delayTween.HasValue)
            LeanTween.cancel(delayTween.Value);
        
        volUpTween = null;
        volDownTween = null;
        delayTween = null;
    }

	/// <summary>
	/// Callback for when Options Changed
	/// </summary>
	public void MusicSettingChanged (bool newVal)
	{
        s1.Stop();
        s2.Stop();
        if (newVal)
        {
            if (toggle)
                s1.Play();
            else
                s2.Play();
        }
	}
}
