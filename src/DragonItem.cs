/*
 * Drives one enemy's Spine animations, sounds and movement through the IGameplayAnim callbacks.
 * Awake picks the boss, mini-boss or minion animation names and sound set, then hides the object.
 * GameStarting tweens it from startPosition to endPosition while it plays the entry. Bird landings
 * play hit or die, and hit, bubble and entry animations return to idle through the Spine Complete
 * event or the end of the tween. isEntered keeps idle from interrupting the entry, and isDead
 * locks out every animation except die.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using Welrinor;
using Google2u;
using Spine;
using AnimationState = Spine.AnimationState;

public class DragonItem : MonoBehaviour,IGameplayAnim
{
    public EnemyTheme me;
    [SerializeField]
    private SkeletonAnimation spineAnimation;
    private AnimationState spineAnimationState;

    /// <summary>
    /// FixingHitAnimation acts only while this is true.
    /// </summary>
    private bool isHit;
    /// <summary>
    /// Set when the entry tween completes. PlayNormal ignores calls before then, so an early hit or
    /// bubble completion cannot cut the entry short.
    /// </summary>
    private bool isEntered;
    /// <summary>
    /// Set at the end of BirdLandedCor. Once true, PlayAnim accepts only Die and Die_Ctd, and a
    /// finished Hit no longer returns to idle.
    /// </summary>
    private bool isDead;
    private float hitTime;

    /// <summary>
    /// A zero value means Awake keeps the scene position instead of moving there. GameStarting
    /// snaps to this value regardless.
    /// </summary>
    public Vector3 startPosition = Vector3.zero;
    public Vector3 endPosition = Vector3.zero;
    /// <summary>
    /// Awake and Start replace the default with the Entry animation length minus error. For
    /// example, a 3-second Entry gives a 2-second tween.
    /// </summary>
    private float totalMoveTime = 1.9f;
    private float hitDuration = 1;
    private float error=1f;

    private WelrinorAudioSource audioSource;

	/// <summary>
	/// Each value is written to the Spine state's TimeScale when the matching animation starts.
	/// </summary>
	public float idleTimeScale;
	public float hitTimeScale;
	public float sadTimeScale;
	public float happyTimeScale;

	private AnimName.EnemyAnimation enemyAnimation;
	BaseManager.SFXEnemy enemyAudio;
	/// <summary>
	/// Returns 0 for every theme, including unlisted ones through default, so the coroutine's first
	/// wait is zero seconds.
	/// </summary>
	float HitAnimDelay
	{
		get
		{
			switch (me)
			{
				default:
				case EnemyTheme.Boss:
					return 0;
				case EnemyTheme.MiniBoss:
					return 0;
				case EnemyTheme.Minion_Third:
					return 0;
				case EnemyTheme.Minion_Second:
					return 0;
				case EnemyTheme.Minion_First:
					return 0;
			}
		}
	}
	/// <summary>
	/// Returns 2 for Boss and MiniBoss and 0 otherwise. The double-boss mini boss waits half of
	/// this, 1 second, before its 2.2-second drag out.
	/// </summary>
	float DieAnimDelay
	{
		get
		{
			switch (me)
			{
				case EnemyTheme.Boss:
					return 2;
				case EnemyTheme.MiniBoss:
					return 2;
				case EnemyTheme.Minion_Third:
					return 0;
				case EnemyTheme.Minion_Second:
					return 0;
				case EnemyTheme.Minion_First:
					return 0;
				default:
					return 0;
			}
		}
	}


	#region Mono_Behaviour
	private void Awake()
	{
		if (startPosition != Vector3.zero)
		{
			transform.localPosition = startPosition;
		}
		audioSource = GetComponent<WelrinorAudioSource>();
		// The object stays hidden until the entry tween starts and its onStart reactivates it.
		gameObject.SetActive(false);
		// Any theme other than Boss or MiniBoss uses the minion animation names and sounds.
		if (me == EnemyTheme.Boss)
        {
			enemyAnimation = new AnimName.BossAnimation();
			enemyAudio = WelrinorSingletonSafe<BaseManager>.Instance.sfxBoss;
        }
        else if (me == EnemyTheme.MiniBoss)
        {
			enemyAnimation = new AnimName.MiniBossAnimation();
			enemyAudio = WelrinorSingletonSafe<BaseManager>.Instance.sfxMiniBoss;
		}
        else
        {
			enemyAnimation = new AnimName.MinionAnimation();
			enemyAudio = WelrinorSingletonSafe<BaseManager>.Instance.sfxMinions;
		}
		// This runs after the animation set is chosen, because it needs the Entry animation name.
		totalMoveTime = AnimCtrl.GetAnimationDuration(spineAnimation, enemyAnimation.Entry) - error;
	}

    private void Start()
	{
		totalMoveTime = AnimCtrl.GetAnimationDuration(spineAnimation, enemyAnimation.Entry) - error;
	}

    void Update()
    {
        FixingHitAnimation();
    }

    /// <summary>
    /// After the hit flag is set, this counts frame time up to hitDuration (1 second) and then
    /// returns to idle and clears the flag.
    /// </summary>
    void FixingHitAnimation()
    {
        if (!isHit)
        {
            return;
        }
        if (hitTime < hitDuration)
        {
            hitTime += Time.deltaTime;
        }
        else if (hitTime > hitDuration)
        {
            PlayNormal();
            isHit = false;
        }
    }

    void DragTheBodyOut()
    {
		// The body slides back to startPosition over DieAnimDelay plus 0.2 seconds, which is 2.2
		// seconds for a mini boss.
		LeanTween.moveLocal(gameObject, startPosition, DieAnimDelay + 0.2f);
	}

    /// <summary>
    /// Unsubscribing and cancelling this object's tweens keeps Spine and LeanTween from calling
    /// back into a destroyed component.
    /// </summary>
    protected void OnDestroy()
    {
        if (spineAnimationState != null)
            spineAnimationState.Complete -= SpineAnimationState_Complete;
        LeanTween.cancel(gameObject);
    }
    #endregion Mono_Behaviour


    #region Gameplay
    void IGameplayAnim.GameStarting()
    {
		gameObject.transform.localPosition = startPosition;
        // After a 1.5-second delay, the object moves linearly to endPosition over totalMoveTime.
        LeanTween.moveLocal(gameObject, endPosition, totalMoveTime).setDelay(1.5f)
            .setOvershoot(0.5f)
            .setEase(LeanTweenType.linear)
            .setOnStart(() => {
				// The entry animation and its looping sound begin only when the tween actually
				// starts, after the delay.
				PlayAnim(enemyAnimation.Entry, true);
				audioSource.Play(enemyAudio.entry, 1f, true);
				gameObject.SetActive(true);
			})
            .setOnComplete(() =>{
				// Stops the looping entry sound, allows idle, and switches to it.
				audioSource.Stop();
				isEntered = true;
				PlayNormal();
			}
        );
    }

    void PlayNormal()
    {
        // Unity's overloaded null check skips destroyed components, which tween and Spine
        // callbacks can still reach.
        if (this != null && isEntered)
        {
			((IGameplayAnim)this).Normal();
        }
    }

    void SpawnDeathPrefab()
    {
        GameObject go = Instantiate(WelrinorSingletonSafe<SpriteLoader>.Instance.effects.DragonDeathEffect);
        go.transform.SetParent(transform, false);
    }

    void IGameplayAnim.Throw()
    {
    }

    void IGameplayAnim.BirdLanded(bool final)
    {
        StartCoroutine(BirdLandedCor(final));
    }

    /// <summary>
    /// A final landing plays Die once. It flags the controller, reports EnemyHit, queues the
    /// looping Die_Ctd when the set defines one, and plays the die sound. A non-final landing plays
    /// Hit, reports EnemyHit and plays the hit sound, and the Complete handler then returns to
    /// idle.
    /// </summary>
    IEnumerator BirdLandedCor(bool final)
    {
        yield return new WaitForSeconds(HitAnimDelay);
        if (final)
		{
			PlayAnim(enemyAnimation.Die, false, hitTimeScale);
			WelrinorSingletonScene<GameplayController>.Instance.isBossDeathAnimationStart = true;
			WelrinorSingletonScene<GameplayAnimReporter>.Instance.SpecialAnim(SpecialState.EnemyHit);
			if(!string.IsNullOrEmpty(enemyAnimation.Die_Ctd))
				AddAnim(enemyAnimation.Die_Ctd,true);
			audioSource.PlayOneShot(enemyAudio.die);
            // A mini boss on a double-boss level waits half of DieAnimDelay and then slides back
            // to its start position.
            if (me == EnemyTheme.MiniBoss && GlobalData.IsDragonDoubleBossLevel())
            {
				yield return new WaitForSeconds(DieAnimDelay / 2);
				DragTheBodyOut();
			}
		}
		else
		{
			PlayAnim(enemyAnimation.Hit, false, hitTimeScale);
			WelrinorSingletonScene<GameplayAnimReporter>.Instance.SpecialAnim(SpecialState.EnemyHit);
			audioSource.PlayOneShot(enemyAudio.hit);
		}
		// This is set only after any wait above. Until then, PlayAnim still accepts other
		// animations.
		isDead = final;
	}

    void IGameplayAnim.Normal()
    {
        // Reads the current entry on track 0 to skip restarting a looping idle that is already
        // running.
        var currentAnim = spineAnimation.state.GetCurrent(0);

        if (currentAnim.animation.name == enemyAnimation.Idle)
        {
            return;
        }
		// Stops looping sounds such as the entry, win or bubble-miss sound before idling.
		audioSource.Stop();
		PlayAnim(enemyAnimation.Idle, true, idleTimeScale);
	}

    void IGameplayAnim.Win()
    {

    }

    void IGameplayAnim.WinOver()
    {

    }

    void IGameplayAnim.Lose()
    {
		// Plays the Continue animation, looping, at the happy time scale, and its sound once.
		PlayAnim(enemyAnimation.Continue, true, happyTimeScale);
		audioSource.Play(enemyAudio.gContinue, 1f, false);
	}

    void IGameplayAnim.Continue()
    {
		((IGameplayAnim)this).Normal();
	}

    void IGameplayAnim.GameOver()
    {
		// The Happy animation and the win sound both loop until another state replaces them.
		PlayAnim(enemyAnimation.Happy, true, happyTimeScale);
		audioSource.Play(enemyAudio.win, 1f, true);
	}

    void IGameplayAnim.Aim()
    {
        PlayAnim(enemyAnimation.Aim, true, happyTimeScale);
    }

    void IGameplayAnim.Special(SpecialState specialState)
    {
        // Both bubble animations play once at scale 1, and the Complete handler returns to idle.
        // Other special states are ignored.
        switch (specialState)
        {
            case SpecialState.BubbleHit:
                {
                    PlayAnim(enemyAnimation.Bubble_Hit, false, 1);
                    break;
                }
            case SpecialState.BubbleMiss:
                {
                    PlayAnim(enemyAnimation.Bubble_Miss, false, 1);
                    audioSource.Play(enemyAudio.happy, 1f, true);
                    break;
                }
        }
    }
    #endregion
    #region AnimationSpine

    private void SetAnimationState()
    {
        // Initializes the skeleton and takes its animation state.
        spineAnimation.Initialize(false);
        spineAnimationState = spineAnimation.AnimationState;
        if (spineAnimationState != null)
        {
            // Removing the handler before adding it keeps repeated calls from subscribing twice.
            spineAnimationState.Complete -= SpineAnimationState_Complete;
            spineAnimationState.Complete += SpineAnimationState_Complete;
        }
    }
    /// <summary>
    /// To Play anim
    /// </summary>
    /// <param name="animName"></param>
    /// <param name="loop"></param>
    /// <param name="timeScale"></param>
    private void PlayAnim(string animName, bool loop = false, float timeScale = 1)
    {
        // The Spine state is set up lazily on the first animation request.
        if (spineAnimationState == null)
        {
            SetAnimationState();
        }
        // Once dead, any request other than Die or Die_Ctd is logged and dropped.
        if (isDead)
        {
            if (animName != enemyAnimation.Die && animName != enemyAnimation.Die_Ctd)
            {
                Debug.Log("Dead but Alive : " + animName);
                return;
            }
        }

        if (spineAnimationState != null && AnimCtrl.IsValidAnimation( spineAnimation,animName))
        {
            spineAnimationState.SetAnimation(0, animName, loop);
            // TimeScale applies to the whole state, so it also changes the speed of anything
            // already queued on the track.
            spineAnimationState.TimeScale = timeScale;
		}
        else
        {
            Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
            // An invalid name or missing state falls back to a single, non-looping idle at scale
            // 1.
            PlayAnim(enemyAnimation.Idle, false, 1);
        }
    }
    /// <summary>
    /// To ADd ANim
    /// </summary>
    /// <param name="animName"></param>
    /// <param name="loop"></param>
    /// <param name="timeScale"></param>
    /// <param name="delay"></param>
    private void AddAnim(string animName, bool loop = false, float timeScale = 1, float delay = 0)
	{
		// Queues the animation after the current one on track 0, starting after the given delay.
		// The TimeScale change takes effect immediately and replaces the scale the current
		// animation was started with.
		if (spineAnimationState != null && AnimCtrl.IsValidAnimation(spineAnimation,animName))
		{
			spineAnimationState.AddAnimation(0, animName, loop, delay);
			spineAnimationState.TimeScale = timeScale;
		}
		else
		{
			Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
		}
	}

    /// <summary>
    /// Only the bubble and hit animations return to idle when they finish. A finished Hit does so
    /// only while the enemy is alive, and Die, entry and looping animations are left alone.
    /// </summary>
    void SpineAnimationState_Complete(TrackEntry trackEntry)
    {
        if (trackEntry.animation.name == enemyAnimation.Bubble_Hit ||
            trackEntry.animation.name == enemyAnimation.Bubble_Miss)
        {
            PlayNormal();
        }
        else if (trackEntry.animation.name == enemyAnimation.Hit)
        {
            if (!isDead)
            {
                PlayNormal();
            }
        }
    }

    private string GetAnimName()
    {
        if (spineAnimation != null)
        {
            // This is the animation name configured on the SkeletonAnimation component, not the
            // one currently playing.
            return spineAnimation.AnimationName;
        }
        return string.Empty;
    }

    #endregion

}
