// The host's part of a prefab's persistent onClick listener: Unity keeps a button's target, method and argument in the prefab and
// points the copy's listener at the copy's own target; the engine stand-in copies no listeners, so this component,
// copied with its fields (the target and an object argument mapped to the copy's), adds the listener when the copy wakes.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PersistentClick : MonoBehaviour
{
	public Component target;
	public string method;
	public object argument;

	void Awake()
	{
		var method = target.GetType().GetMethod(this.method);
		GetComponent<Button>().onClick.AddListener(argument == null ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, method)
			: () => method.Invoke(target, new[] { argument }));
	}
}
