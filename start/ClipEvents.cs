// The host's part of an animator controller asset: when the Animator on this object is told to play a state
// whose clip carries an animation event, the event reaches this object's components after the clip's time,
// as Unity's clip events do (the engine stand-in's Animator keeps only the state name).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ClipEvents : MonoBehaviour
{
	static readonly FieldInfo state = typeof(Animator).GetField("state", BindingFlags.Instance | BindingFlags.NonPublic);

	// State name -> (seconds into the clip, method, int argument).
	public readonly Dictionary<string, (float time, string method, int arg)> clips = new Dictionary<string, (float, string, int)>();

	void Update()
	{
		var animator = GetComponent<Animator>();
		var playing = (string)state.GetValue(animator);
		if (playing == null) return;
		state.SetValue(animator, null);
		if (clips.TryGetValue(playing, out var e)) StartCoroutine(Fire(e.time, e.method, e.arg));
	}

	IEnumerator Fire(float time, string method, int arg)
	{
		yield return new WaitForSeconds(time);
		SendMessage(method, arg);
	}
}
