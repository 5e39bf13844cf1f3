// The host's part of a prefab's persistent onClick listener: Unity keeps a button's target and method in the prefab and
// points the copy's listener at the copy's own target; the engine stand-in copies no listeners, so this component,
// copied with its fields (the target mapped to the copy's), adds the listener when the copy wakes.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PersistentClick : MonoBehaviour
{
	public Component target;
	public string method;

	void Awake() => GetComponent<Button>().onClick.AddListener((UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), target, method));
}
