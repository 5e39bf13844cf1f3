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
		var button = GetComponent<Button>();
		if (argument == null)
		{
			button.onClick.AddListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, method));
			return;
		}
		// The method that takes the argument's type (a name alone may stand for overloads).
		var call = target.GetType().GetMethod(method, new[] { argument.GetType() });
		button.onClick.AddListener(() => call.Invoke(target, new[] { argument }));
	}
}
