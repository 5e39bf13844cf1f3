// The host's part of an animator controller asset: when the Animator on this object is told to play a state, or a bool
// parameter that leads to a state is set, and that state's clip carries an animation event, the event reaches this
// object's components after the clip's time, as Unity's clip events do (the engine stand-in's Animator only keeps the
// state name and the parameters).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ClipEvents : MonoBehaviour
{
	static readonly FieldInfo state = typeof(Animator).GetField("state", BindingFlags.Instance | BindingFlags.NonPublic);
	static readonly FieldInfo parameters = typeof(Animator).GetField("parameters", BindingFlags.Instance | BindingFlags.NonPublic);

	// State name -> (seconds into the clip, method, int argument).
	public readonly Dictionary<string, (float time, string method, int arg)> clips = new Dictionary<string, (float, string, int)>();
	// Bool parameter -> the same, for the state the controller enters when the bool turns true.
	public readonly Dictionary<string, (float time, string method, int arg)> bools = new Dictionary<string, (float, string, int)>();
	readonly HashSet<string> set = new HashSet<string>();

	void Update()
	{
		var animator = GetComponent<Animator>();
		var values = (Dictionary<string, object>)parameters.GetValue(animator);
		foreach (var b in bools)
			if (!values.TryGetValue(b.Key, out var on) || !(bool)on) set.Remove(b.Key);
			else if (set.Add(b.Key)) StartCoroutine(Fire(b.Value.time, b.Value.method, b.Value.arg));
		var playing = (string)state.GetValue(animator);
		if (playing == null) return;
		state.SetValue(animator, null);
		if (clips.TryGetValue(playing, out var e)) StartCoroutine(Fire(e.time, e.method, e.arg));
	}

	// An Animator's parameters go back to their defaults when its object is disabled.
	void OnDisable()
	{
		set.Clear();
		if (GetComponent<Animator>() is Animator animator)
			foreach (var b in bools.Keys) ((Dictionary<string, object>)parameters.GetValue(animator)).Remove(b);
	}

	IEnumerator Fire(float time, string method, int arg)
	{
		yield return new WaitForSeconds(time);
		SendMessage(method, arg);
	}
}
