/*
 * Plays game sound effects through a pool of AudioSource clones of mySource, which are parented
 * under this object. Start creates 25 sources up front. Every play request goes through
 * CanPlaySound, then GetSource, which reuses an idle source or grows the pool. The Serializable
 * clip groups are assigned in the Inspector and read by callers. The panel open and close sounds
 * skip the pool and play as one-shots on mySource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

public class BaseManager : WelrinorSingletonSafe<BaseManager>
{
    /// <summary>
    /// Template for every pooled source and the player of one-shot panel sounds, so it must be
    /// assigned before Start runs.
    /// </summary>
    public WelrinorAudioSource mySource;


    [Serializable]
    public class SFXPBoosts
    { 
		public AudioClip bomb;
		public AudioClip magic;
		public AudioClip fireball;
		public AudioClip snake;
		public AudioClip prelevelActivation;
        public AudioClip levelUpActive;
        public AudioClip boostActivate;
    }

    [Serializable]
    public class SFXInGameEffect
    {
		public AudioClip ready;
		public AudioClip go;
		public AudioClip swap;
		public AudioClip bubblethrow;
        public AudioClip tensed;
        public AudioClip thunderBubble;
        public AudioClip bubbleBurst;
        public AudioClip bubbleTouched;
        public AudioClip[] victory;
        public AudioClip winClip;
        public AudioClip loseClip;
        public AudioClip plusOneBubbleSound;
        public AudioClip minusBubbleSound;
    }

	[Serializable]
	public class SFXUI
	{
		public AudioClip button;
		public AudioClip touched;
		public AudioClip spinWheel;
		public AudioClip continuePopUp;
        public AudioClip tap;
        public AudioClip open;
        public AudioClip close;
		public AudioClip[] starPlaced;
        public AudioClip timer;
        public AudioClip win;
        public AudioClip coinPurchased;
        public AudioClip coinSalePopUp;
    }

	[Serializable]
	public class SFXReward
	{
		public AudioClip boostAdded;
		public AudioClip coinAdded;
		public AudioClip fullLife;
	}

	[Serializable]
	public class SFXRescueBirds
	{
		public AudioClip release;
		public AudioClip landed;
        public AudioClip flyAwayReached;
        public AudioClip speech;
		public AudioClip[] flying;
		public AudioClip attack;
    }

    [Serializable]
    public class SFXCharacter
    {
        public AudioClip aim;
        public AudioClip bubbleHit;
        public AudioClip bubbleCombo;
        public AudioClip birdRescured;
    }

    [Serializable]
    public class SFXEnemy
    {
        public AudioClip entry;
        public AudioClip win;
        public AudioClip gContinue;
        public AudioClip die;
        public AudioClip happy;
        public AudioClip hit;
    }

    [Serializable]
    public class SFXOther
    {
        public AudioClip squeeze;
        public AudioClip paintSplash;
        public AudioClip heartGo;
    }



    public SFXUI sfxUI;
	public SFXPBoosts sfxBoosts;
    public SFXInGameEffect ingameEffect;
	public SFXReward sfxReward;
	public SFXRescueBirds sfxRescueBirds;
    public SFXCharacter sfxCharacter;
    /// <summary>
    /// The boss, mini-boss and minion fields share the SFXEnemy layout but hold separate clip sets.
    /// </summary>
    public SFXEnemy sfxBoss;
    public SFXEnemy sfxMiniBoss;
    public SFXEnemy sfxMinions;
    public SFXOther sfxOther;

	private List<AudioSource> audioSources = new List<AudioSource>();
    
    private void Start()
    {
		// Prefills the pool so early sounds avoid instantiation. The pool can still grow past 25.
		for (int i = 0; i < 25; i++) {
			NewSource();
		}
	}

	#region Sound Effect
	public void Tap()
	{   
    }

    public void PlaneOpen()
    {
		if (CanPlaySound())
        {
            mySource.PlayOneShot(sfxUI.open, 0.9f);
		}
	}

	public void PlaneOpenD(float delay = .2f)
	{
		// The delayed call is bound to this GameObject, and it checks CanPlaySound again when it
		// fires.
		LeanTween.delayedCall(this.gameObject, delay, PlaneOpen);
	}

    public void PlaneClose()
    {
		if (CanPlaySound())
        {
            mySource.PlayOneShot(sfxUI.close);
		}
	}
		
	private bool CanPlaySound()
	{
        // A destroyed component compares equal to null in Unity, so late calls after teardown play
        // nothing. The user's sound setting is read only when a WelrinorSetting instance exists.
        return this != null && mySource != null && WelrinorSetting.HasInstance && WelrinorSetting.Instance.userSetting.soundOn;
	}
	#endregion

	#region WelrinorSingleton<BaseManager>
	public static BaseManager GetInstance()
	{
		return WelrinorSingletonSafe<BaseManager>.Instance;
	}
	#endregion

	#region Audio controller
	public void CreatePlayAudioObject(AudioClip aClip)
	{
		// These overloads fill in defaults of volume 1, the name "AudioPlayObject" and loop false,
		// then reach the private worker.
		CreatePlayAudioObject (aClip, 1);
	}
	
	public void CreatePlayAudioObject(AudioClip aClip, float vol)
	{
		CreatePlayAudioObject (aClip, vol, "AudioPlayObject");
	}
	
	public void CreatePlayAudioObject(AudioClip aClip, float vol, bool loop)
	{
		CreatePlayAudioObject (aClip, vol, "AudioPlayObject", loop);
	}

	public void CreatePlayAudioObject(AudioClip aClip, float vol, string objName)
	{
		CreatePlayAudioObject (aClip, vol, objName, false);
	}

	/// <summary>
	/// Returns the first source that is not playing. A looping source stays busy until something
	/// stops it, so each loop permanently takes one pool slot.
	/// </summary>
	private AudioSource GetSource() {
		foreach (var item in audioSources) {
			if (!item.isPlaying) {
				return item;
			}
		}
		return NewSource();
	}

	private AudioSource NewSource() {
		// Clones the whole mySource GameObject so every pooled source inherits its AudioSource
		// settings. With worldPositionStays false the clone keeps its local transform under this
		// object.
		GameObject newGO = Instantiate(mySource.gameObject);
		newGO.transform.SetParent(transform, false);
		AudioSource source = newGO.GetComponent<AudioSource>();

		audioSources.Add(source);
		return source;
	}
	
	/// <summary>
	/// Create game object which can be added with AudioSource so that
	/// Developer doesn't need to add AudioSource component everytime
	/// when want to play AudioClip.
	/// </summary>
	/// <param name="aClip">Audio clip.</param>
	/// <param name="vol">Volume between 0.0 and 1.0</param>
	/// <param name="objName">Object name.</param>
	private void CreatePlayAudioObject(AudioClip aClip, float vol, string objName, bool loop)
	{
		if (!CanPlaySound()) {
			return;
		}

		// A null clip is logged and dropped before a source is taken, so the pool is never touched
		// for it.
		if (aClip == null) {
			WelrinorLog.Error("Clip is null", null);
			return;
		}

		AudioSource source = GetSource();
		// Clip, volume and loop are set on every play because a reused source still holds the
		// previous request's values.
		source.clip = aClip;
		source.volume = vol;
		source.loop = loop;
		source.Play();
	}

	#endregion
}
