/*
 * Hides a set of target objects whenever this component is enabled, then shows them after a delay
 * using either a LeanTween delayed call or a coroutine. Disabling cancels the pending call and
 * hides them again, so each re-enable restarts the wait.
 */
using System.Collections;
using UnityEngine;

public class DelayedEnable : MonoBehaviour
{
	public float delay;

	public GameObject[] toEnable;

	private int? myTween;

	[SerializeField]
	private bool useUnscaledTime;

	[SerializeField]
	private bool useLeanTween = true;

	private void Awake()
	{
		Set(val: false);
	}

	private void OnEnable()
	{
		Set(val: false);
		if (useLeanTween)
		{
			// The tween id is kept so OnDisable can cancel this call if the object is disabled
			// before it fires.
			myTween = LeanTween.delayedCall(base.gameObject, delay, delegate
			{
				Set(val: true);
			}).setUseEstimatedTime(useEstimatedTime: true).setIgnoreTimeScale(useUnscaledTime)
				.id;
		}
		else
		{
			StartCoroutine(DelayCall(delay, delegate
			{
				Set(val: true);
			}));
		}
	}

	private void OnDisable()
	{
		if (myTween.HasValue)
		{
			LeanTween.cancel(myTween.Value);
		}
		StopAllCoroutines();
		Set(val: false);
	}

	private void Set(bool val)
	{
		if (!(this == null) && toEnable != null)
		{
			GameObject[] array = toEnable;
			foreach (GameObject gameObject in array)
			{
				if (gameObject != null)
				{
					gameObject.SetActive(val);
				}
			}
		}
	}

	private IEnumerator DelayCall(float delay, System.Action onComplete)
	{
		yield return useUnscaledTime ? (object)new WaitForSecondsRealtime(delay) : new WaitForSeconds(delay);
		onComplete();
	}
}
