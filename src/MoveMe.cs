/*
 * Animates a UI item through these stages: fade in, an optional glide to a secondary point, a pop
 * up to maxSize, a wait of delay, then a shrink while it flies to destination. On arrival it runs
 * the award callback, spawns toSpawn and destroys itself. Each stage starts from the previous
 * tween's completion callback. Every tween gets unscaledTime, so the chain can run while the time
 * scale is paused.
 */
using UnityEngine;
using System;
using Welrinor;
using TMPro;

[RequireComponent (typeof(CanvasGroup))]
public class MoveMe : MonoBehaviour {

	public Transform destination;

	private GameObject particleEffect;
	public float delay;
	public float travelTime;
	public TextMeshProUGUI counter;
	public GameObject toSpawn;
	private CanvasGroup cg;

	public bool autoShow;
	public bool IsAchivementGift;
	private Action toAward;

	public LeanTweenType moveType = LeanTweenType.linear;
	[SerializeField] private float maxSize = 150;
	[SerializeField] private float minSize = 40;
	private float TourneyDelay = .5f;
	private float showTime = .5f;

	void Awake () {
		cg = GetComponent<CanvasGroup>();
		// The first child must be the particle object, and it stays hidden until the pop-up
		// finishes.
		particleEffect = transform.GetChild(0).gameObject;
		particleEffect.SetActive(false);
		transform.localScale = Vector3.one * minSize;
		// Awake runs before the first OnEnable, so an active object with autoShow set gets Show(1)
		// here and then Show(0) from OnEnable.
		if (autoShow) {
			Show (1);
		}
	}
	
	void OnEnable () {
		if (autoShow) {
			Show(0);
		}
	}

	public void Show (int count, Action award = null, bool unscaledTime = false) {
		// A count of 1 shows an empty label, so Show(1) displays no number while Show(5) displays
		// "5".
		Show (count == 1 ? string.Empty : count.ToString (), award, unscaledTime);
	}

	public void Show (string countStr, Vector3 secondaryPoint, float secondDuration, Action onReachSecond = null, Action award = null, bool unscaledTime = false) {
		SetupItem (countStr, award, unscaledTime, () => {
			MoveItemToSecondaryPoint (secondaryPoint, secondDuration, unscaledTime, () => {
				if (onReachSecond != null) {
					onReachSecond ();
				} 
				MoveItemToDestination (unscaledTime);
			}, LeanTweenType.linear);
		});
	}

	public void Show (string countStr, Action award = null, bool unscaledTime = false) {
		SetupItem (countStr, award, unscaledTime, () => {
			MoveItemToDestination (unscaledTime);
		});
	}

	public void SetupItem (string countStr, Action award, bool unscaledTime, Action callback) {
		gameObject.SetActive (true);
		toAward = award;
		if (counter != null) {
			counter.text = countStr;
		}
		
		// Alpha is zeroed before the fade tween so the item does not appear at full opacity first.
		cg.alpha = 0f; //hide this object
		LeanTween.value (gameObject, (float val) => {
			cg.alpha = val;							//animate fadein
		}, 0f, 1f, showTime)
			.setUseEstimatedTime (unscaledTime)
			.setOnComplete (callback);
	}

	public void MoveItemToDestination (bool unscaledTime) {
		LeanTween.scale (gameObject, Vector3.one * maxSize, 0.3f)
			.setOnComplete( () => {
				particleEffect.SetActive (true);
				LeanTween.delayedCall (gameObject, delay, () => {
					// This shrink has no completion handler; the move below, with the same
					// duration, is what ends the flight.
					LeanTween.scale (gameObject, Vector3.one*minSize, travelTime).setUseEstimatedTime (unscaledTime);
					LeanTween.move(gameObject, destination.position, travelTime).setOnComplete( () => {
						
						AwardNow ();
						if (toSpawn != null) {
							GameObject go = Instantiate (toSpawn, transform.position, Quaternion.identity) as GameObject;
							go.AddComponent<SelfDestroy> ().life = 3; 
						}
						Destroy (gameObject); 
					}).setEase (moveType).setUseEstimatedTime (unscaledTime);
				}).setUseEstimatedTime (unscaledTime);
			}).setUseEstimatedTime (unscaledTime);
	}

	public void MoveItemToSecondaryPoint (Vector3 secondaryPoint, float duration, bool unscaledTime, Action callback, LeanTweenType leanTweenType = LeanTweenType.linear) {
		LeanTween.move (gameObject, secondaryPoint, duration)
			.setUseEstimatedTime (unscaledTime)
			.setOnComplete (callback)
			.setEase (leanTweenType);
	}

	void AwardNow () {
		if (toAward != null) {
			toAward ();		//do award
			// The callback is cleared after it runs, so the award happens at most once per Show.
			toAward = null;
		}
	}

	void OnDisable () {
		// Cancelling the tweens stops the chain, so a flight cut short by disabling never reaches
		// AwardNow.
		LeanTween.cancel (gameObject);
	}
}
