/*
 * Plays the serialized clip at the serialized volume through BaseManager each time the object is
 * enabled.
 */
using UnityEngine;
using Welrinor;

public class AudioOnEnable : MonoBehaviour {

	[SerializeField]
	private AudioClip AudioClip;
	[SerializeField]
	private float Volume ;

	void OnEnable ()
	{
		WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject (AudioClip, Volume);
	}
}
