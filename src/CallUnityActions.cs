/*
 * Every time the object is enabled, invokes each non-null UnityEvent in eventList in order. A null
 * list does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class CallUnityActions : MonoBehaviour
{
	public UnityEvent[] eventList;

	private void OnEnable()
	{
		if (this == null || this.eventList == null)
		{
			return;
		}
		UnityEvent[] array = this.eventList;
		foreach (UnityEvent unityEvent in array)
		{
			if (unityEvent != null)
			{
				unityEvent.Invoke();
			}
		}
	}
}
