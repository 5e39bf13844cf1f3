/*
 * Drives the in-game player character's Spine animations and sounds in response to IGameplayAnim
 * calls. Awake hides the object, first placing it at startPosition when moveMe is set.
 * GameStarting then shows it walking in before it settles into idle. When a one-shot reaction clip
 * finishes, SpineAnimationState_Complete calls animationCheck, which returns the character to
 * idle, plays the win animation, or plays crying once the game has ended. A power-up throw blocks
 * PlayAnim until its clip completes, and Spine events inside that clip spawn the boost bubble on a
 * bone and tween it to the cannon.
 */
using Welrinor;
using Spine;
using Spine.Unity;
using UnityEngine;

public class CharacterItem : MonoBehaviour, IGameplayAnim
{
	[SerializeField]
	private SkeletonAnimation spineAnimation;

	[SerializeField]
	private WelrinorAudioSource audioSource;

	public SkeletonAnimation handSpineAnimator;

	public CharacterTheme me;

	private Spine.AnimationState spineAnimationState;

	/// <summary>
	/// When set, the character is placed at startPosition in Awake and tweened to endPosition as
	/// the game starts. Otherwise it stays where it is and only waits for the walk duration.
	/// </summary>
	public bool moveMe;

	public Vector3 startPosition = Vector3.zero;

	public Vector3 endPosition = Vector3.zero;

	/// <summary>
	/// The walk-in duration. GameStarting overwrites it with twice the length of the Walk clip.
	/// </summary>
	[SerializeField]
	private float TOTAL_MOVE_TIME = 1.9f;

	[SerializeField]
	private GameObject shadow;

	[SerializeField]
	private BoneFollower powerupPlace;

	[SerializeField]
	[SpineBone("", "skeletonRenderer", true)]
	private string powerupBone;

	[SerializeField]
	private int powerUpZorder = 11;

	/// <summary>
	/// While true, PlayAnim ignores every request. SetPowerupAnim sets it, and the completion of a
	/// power-up clip clears it.
	/// </summary>
	private bool isPlayingPowerUpAnimation;

	[SerializeField]
	[SpineEvent("", "", true)]
	private string spawnPowerUpEvent = string.Empty;

	[SpineEvent("", "", true)]
	[SerializeField]
	private string throwPowerUpEvent = string.Empty;

	/// <summary>
	/// The number of seconds after a Throw before FixingThrowAnimation returns the character to
	/// idle.
	/// </summary>
	private float throwDuration = 1.5f;

	private float throwTime;

	private bool isThrow;

	/// <summary>
	/// Set by BirdLanded. After the game ends, it decides whether animationCheck plays the win
	/// animation or the crying animation.
	/// </summary>
	private bool isFinal;

	/// <summary>
	/// Once Win sets this, Throw, Aim and GameOver do nothing and Win does not replay. No code in
	/// this class clears it.
	/// </summary>
	private bool isWin;

	private void Awake()
	{
		if (this.moveMe)
		{
			base.transform.localPosition = this.startPosition;
		}
		// The character starts hidden. GameStarting activates it, except on the
		// second-witch-attack path.
		base.gameObject.SetActive(false);
	}

	private void Start()
	{
		this.SetAnimationState();
	}

	protected void OnDestroy()
	{
		if (this != null && this.spineAnimationState != null)
		{
			this.spineAnimationState.Complete -= this.SpineAnimationState_Complete;
			this.spineAnimationState.Event -= this.SpineAnimationState_Event;
		}
		LeanTween.cancel(base.gameObject);
	}

	private void PlayNormal()
	{
		if (this != null)
		{
			this.shadow.SetActive(true);
			((IGameplayAnim)this).Normal();
		}
	}

	private void Update()
	{
		this.FixingThrowAnimation();
	}

	private void FixingThrowAnimation()
	{
		// The throw timer runs only during a throw, and only while remainBubbleShoot is at least
		// -1, because remainBubbleShoot + 2 must be 1 or more.
		if (!this.isThrow || WelrinorSingletonScene<GameplayController>.Instance.remainBubbleShoot + 2 < 1)
		{
			return;
		}
		if (this.throwTime < this.throwDuration)
		{
			this.throwTime += Time.deltaTime;
			return;
		}
		// Once the accumulated time has passed throwDuration, this frame restores idle and ends
		// the throw.
		if (this.throwTime > this.throwDuration)
		{
			this.PlayNormal();
			this.isThrow = false;
		}
	}

	void IGameplayAnim.GameStarting()
	{
		// On a second witch attack, the character skips the walk-in, jumps straight to endPosition
		// and goes to idle.
		if (LevelSelectController.IsSecondWitchAttack)
		{
			base.transform.localPosition = this.endPosition;
			this.PlayNormal();
			return;
		}
		base.gameObject.SetActive(true);
		string text = "Walk";
		// The walk lasts two loops of the Walk clip. For example, a 0.95 s clip gives a 1.9 s
		// walk.
		this.TOTAL_MOVE_TIME = 2f * AnimCtrl.GetAnimationDuration(this.spineAnimation, text);
		this.PlayAnim((!AnimCtrl.IsValidAnimation(this.spineAnimation, text)) ? "Walk" : text, true, 1f);
		if (this.moveMe)
		{
			// Idle begins when the move tween completes or, when the character does not move,
			// after the same duration.
			LeanTween.moveLocal(base.gameObject, this.endPosition, this.TOTAL_MOVE_TIME).setOnComplete(new System.Action(this.PlayNormal));
		}
		else
		{
			LeanTween.delayedCall(base.gameObject, this.TOTAL_MOVE_TIME, new System.Action(this.PlayNormal));
		}
	}

	void IGameplayAnim.Throw()
	{
		if (this.isWin)
		{
			return;
		}
		this.throwTime = 0f;
		this.isThrow = true;
		this.audioSource.Stop();
		this.PlayAnim("Throw", false, 1f);
	}

	void IGameplayAnim.BirdLanded(bool final)
	{
		this.isFinal = final;
	}

	void IGameplayAnim.Normal()
	{
		this.audioSource.Stop();
		// Under tension, the tensed idle is used. Otherwise a weighted random choice with weight
		// 80 picks between the first and second idle variants.
		string text = (!WelrinorSingletonScene<GameplayAnimReporter>.Instance.IsTension) ? ((!WelrinorRandom.getRandomWeightageBool(80f)) ? AnimName.PlayerAnimation.Idle[1] : AnimName.PlayerAnimation.Idle[0]) : "Idle_Tensed";
		string currentAnimation = this.GetCurrentAnimation();
		// Returning early when the target clip is already playing avoids restarting a looping
		// idle.
		if (currentAnimation == text)
		{
			return;
		}
		this.PlayAnim(text, true, 1f);
	}

	void IGameplayAnim.Win()
	{
		if (this.isWin)
		{
			return;
		}
		this.audioSource.Stop();
		this.isWin = true;
		this.isThrow = false;
		// Only the two listed characters pick a random win animation, and every other character
		// uses the first one. PlrCharacter_1 plays its win at 0.8 speed.
		string text = (this.me != CharacterTheme.PlrCharacter_1 && this.me != CharacterTheme.PlrCharacter_2) ? AnimName.PlayerAnimation.Win[0] : WelrinorRandom.pickRandom<string>(AnimName.PlayerAnimation.Win);
		this.PlayAnim(text, true, (this.me != CharacterTheme.PlrCharacter_1) ? 1f : 0.8f);
	}

	void IGameplayAnim.WinOver()
	{
	}

	void IGameplayAnim.Lose()
	{
		this.isThrow = false;
		this.audioSource.Stop();
		this.PlayAnim("Continue", true, 1f);
	}

	void IGameplayAnim.Continue()
	{
		this.PlayNormal();
	}

	/// <summary>
	/// Decides what follows a finished clip: idle while play continues, and after the game ends
	/// either the win animation when the last landing was final or the crying loop.
	/// </summary>
	private void animationCheck()
	{
		if (!WelrinorSingletonScene<GameplayController>.Instance.gameEnded)
		{
			this.PlayNormal();
		}
		else if (this.isFinal)
		{
			if (this != null)
			{
				((IGameplayAnim)this).Win();
			}
		}
		else
		{
			this.PlayAnim("GameOver_Crying", true, 1f);
		}
	}

	void IGameplayAnim.GameOver()
	{
		if (this.isWin)
		{
			return;
		}
		Debug.Log("playing gameover");
		this.audioSource.Stop();
		// Crying starts one second later. The this != null check skips it if the object was
		// destroyed in the meantime.
		LeanTween.delayedCall(base.gameObject, 1f, new System.Action(delegate
		{
			if (this != null)
			{
				this.PlayAnim("GameOver_Crying", true, 1f);
			}
		}));
	}

	void IGameplayAnim.Aim()
	{
		if (this.isWin)
		{
			return;
		}
		// The aim sound loops at half volume until a later call, such as Throw or Normal, stops
		// the audio source.
		this.audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxCharacter.aim, 0.5f, true);
		this.PlayAnim("Aim", true, 1f);
	}

	void IGameplayAnim.Special(SpecialState specialState)
	{
		// Each reaction plays once without looping, so its completion reaches animationCheck. The
		// EnemyHit and BubbleMiss reactions have no sound.
		switch (specialState)
		{
		case SpecialState.BirdRescued:
			this.PlayAnim("Happy-PenguinRescued", false, 1f);
			this.audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxCharacter.birdRescured, 1f, false);
			break;
		case SpecialState.EnemyHit:
			this.PlayAnim("Happy-EnemyHit", false, 1f);
			break;
		case SpecialState.Combo:
			this.PlayAnim("Happy-Bubble-ComboHit", false, 1f);
			this.audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxCharacter.bubbleCombo, 1f, false);
			break;
		case SpecialState.BubbleHit:
			this.PlayAnim("Happy-BubbleHit", false, 1f);
			this.audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxCharacter.bubbleHit, 0.5f, false);
			break;
		case SpecialState.BubbleMiss:
			this.PlayAnim("Sad-BubbleMiss", false, 1f);
			break;
		}
	}

	private void SetAnimationState()
	{
		this.spineAnimation.Initialize(false);
		this.spineAnimationState = this.spineAnimation.AnimationState;
		// Each handler is removed before it is added, so repeated calls from Start or PlayAnim
		// leave exactly one subscription per event.
		this.spineAnimationState.Complete -= this.SpineAnimationState_Complete;
		this.spineAnimationState.Complete += this.SpineAnimationState_Complete;
		this.spineAnimationState.Event -= this.SpineAnimationState_Event;
		this.spineAnimationState.Event += this.SpineAnimationState_Event;
	}

	private void PlayAnim(string animName, bool loop = false, float timeScale = 1f)
	{
		if (!this.isPlayingPowerUpAnimation)
		{
			// Builds the animation state lazily when PlayAnim runs before Start. An invalid clip
			// name only logs an error.
			if (this.spineAnimationState == null)
			{
				this.SetAnimationState();
			}
			if (this.spineAnimationState != null && AnimCtrl.IsValidAnimation(this.spineAnimation, animName))
			{
				this.spineAnimationState.SetAnimation(0, animName, loop);
				this.spineAnimationState.TimeScale = timeScale;
			}
			else
			{
				Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
			}
		}
	}

	private void AddAnim(string animName, bool loop = false, float timeScale = 1f, float delay = 0f)
	{
		if (this.spineAnimationState != null && AnimCtrl.IsValidAnimation(this.spineAnimation, animName))
		{
			this.spineAnimationState.AddAnimation(0, animName, loop, delay);
			this.spineAnimationState.TimeScale = timeScale;
		}
		else
		{
			Debug.LogError(string.Format("Either Animation name {0} is not valid or spineAnimationState is null", animName));
		}
	}

	private void SpineAnimationState_Complete(TrackEntry trackEntry)
	{
		// The five reaction clips and the second idle variant hand control to animationCheck.
		// Because Complete fires on every loop, each finished loop of the second idle variant
		// rerolls the idle choice, while the first variant keeps looping.
		if (trackEntry.animation.name == "Happy-PenguinRescued" || trackEntry.animation.name == "Happy-EnemyHit" || trackEntry.animation.name == "Happy-Bubble-ComboHit" || trackEntry.animation.name == "Happy-BubbleHit" || trackEntry.animation.name == "Sad-BubbleMiss")
		{
			this.animationCheck();
		}
		else if (trackEntry.animation.name == AnimName.PlayerAnimation.Idle[1])
		{
			this.animationCheck();
		}
		else if (trackEntry.animation.name == "Powerup-Throwing" || trackEntry.animation.name == "PickingPowerup" || trackEntry.animation.name == "Powerup-Throwing" + 4)
		{
			// The lock is cleared before animationCheck runs; otherwise PlayAnim would ignore the
			// idle or win request.
			this.isPlayingPowerUpAnimation = false;
			this.animationCheck();
		}
	}

	private void SpineAnimationState_Event(TrackEntry trackEntry, global::Spine.Event e)
	{
		// Event names are set in the inspector and must match events in the Spine data.
		if (e.Data.Name == this.spawnPowerUpEvent)
		{
			this.SpawnPowerUp();
		}
		else if (e.Data.Name == this.throwPowerUpEvent)
		{
			this.ThrowPowerUp();
		}
	}

	private SkeletonRenderer GetSkeletonRenderer()
	{
		return this.spineAnimation.GetComponent<SkeletonRenderer>();
	}

	private string GetBoneName()
	{
		return this.powerupBone;
	}

	private string GetCurrentAnimation()
	{
		// Requires an entry on track 0 of the animation state.
		return this.spineAnimation.state.GetCurrent(0).animation.name;
	}

	public void SetPowerupAnim(float speed = 1f)
	{
		// The clip starts before the lock is set, because PlayAnim ignores every call made while
		// the lock is on.
		this.PlayAnim("Powerup-Throwing", false, speed);
		this.isPlayingPowerUpAnimation = true;
	}

	private void SpawnPowerUp()
	{
		// Turning off the tween and turning on the BoneFollower makes the holder track the
		// character's bone. Its first child is then handed to the gameplay controller as the boost
		// bubble, with sorting order 11 by default.
		this.powerupPlace.GetComponent<_TweenPosition>().enabled = false;
		this.powerupPlace.enabled = true;
		WelrinorSingletonScene<GameplayController>.Instance.SetBoostBubble(this.powerupPlace.transform.GetChild(0), this.powerUpZorder);
	}

	private void ThrowPowerUp()
	{
		// Reverses the spawn step. The holder stops following the bone and tweens over 0.5 s from
		// its current position to the cannon, after which the boost bubble is reported as loaded.
		this.powerupPlace.enabled = false;
		_TweenPosition component = this.powerupPlace.GetComponent<_TweenPosition>();
		component.enabled = true;
		component.Tween(new System.Collections.Generic.List<Vector3>
		{
			this.powerupPlace.transform.position,
			WelrinorSingletonScene<GameplayController>.Instance.canon.transform.position
		}, false, 0.5f, delegate
		{
			WelrinorSingletonScene<GameplayController>.Instance.BoostBubbleLoaded();
		});
		// After 0.05 s, sets the loaded bubble's rendering order to 2, if a loaded bubble exists.
		LeanTween.delayedCall(base.gameObject, 0.05f, delegate
		{
			if (WelrinorSingletonScene<GameplayController>.Instance._loadedBubble != null)
			{
				WelrinorSingletonScene<GameplayController>.Instance._loadedBubble.UpdateRenderingOrder(2);
			}
		});
	}
}
