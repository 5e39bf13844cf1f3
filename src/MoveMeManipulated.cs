/*
 * Fades a UI item in after delay and flies it along a bezier path to a destination, bent by the
 * manipulate offset. On arrival it plays its optional sound, spawns toSpawn, optionally fades out
 * and destroys itself, and fires a one-shot callback.
 */
using UnityEngine;
using Welrinor;

[RequireComponent (typeof(CanvasGroup))]
public class MoveMeManipulated: MonoBehaviour {

	public Transform destination;
	
	public float travelTime;
	public float delay;
	public GameObject toSpawn;
	
	CanvasGroup cg;
	AudioSource audioSource;

	public Vector3 manipulate = new Vector3 ();
	System.Action OnReachDestination;

	public bool autoShow;

	float showTime = 0.4f;
	float closeTime = 0.3f;
	public bool destroyOnReach = true;
	void Awake () {
		
		cg = GetComponent<CanvasGroup>();
		
		audioSource = GetComponent<AudioSource>();
	}
	
	void OnEnable () {
		if (autoShow) {
			Show();
		}
	}
	
	public void Show (System.Action onComplete = null) {
		Show (destination.position, onComplete)	;
	}

	public void Show (Vector3 destinationPos, System.Action onComplete = null) {
		gameObject.SetActive (true);
		// A null argument keeps any callback stored by an earlier Show.
		if (onComplete != null) {
			OnReachDestination = onComplete;
		}
		if(cg!=null){
			cg.alpha = 0f;
		}
		LeanTween.value (gameObject, (float val)=>{cg.alpha = val;}, 0, 1f, showTime).setOnComplete (()=>{
			// With a zero manipulate vector, every control point sits on destinationPos, so the
			// path runs straight toward it.
			LTBezierPath lt = new LTBezierPath (new Vector3[]{transform.position, destinationPos, destinationPos + manipulate, destinationPos});
			LeanTween.move (gameObject, lt, travelTime).setOnComplete(()=>{
				
				if(audioSource!=null){
					audioSource.Play();
				}
				
				if (toSpawn != null) {
					GameObject go = Instantiate(toSpawn, transform.position, Quaternion.identity) as GameObject;
					go.AddComponent<SelfDestroy>().life = 3; 
				}
				
				if(destroyOnReach){
					LeanTween.value (gameObject, (float val)=>{cg.alpha = val;}, 1f, 0, closeTime).setOnComplete(()=>{
						// The Unity null check skips Destroy if the object was already destroyed
						// during the fade.
						if(this!=null){
							Destroy(gameObject); 
						}
					});
				}
				if(OnReachDestination!=null){
					OnReachDestination();
					OnReachDestination = null;
				}
				
				
			});
			
		}).setDelay (delay);
	}

	void OnDisable () {
		LeanTween.cancel (gameObject);
		// Firing the pending callback here means a caller is still notified when the flight is
		// disabled or destroyed before arrival.
		if(OnReachDestination!=null){
			OnReachDestination();
			OnReachDestination = null;
		}
	}
}
