// Stand-in for Unity's audio (silent): AudioSource keeps its settings and counts as playing for the clip's length.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private float endTime;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool isPlaying { get { return isActiveAndEnabled && (endTime == float.PositiveInfinity || Time.time < endTime); } }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			endTime = loop ? float.PositiveInfinity : Time.time + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
		}
		public void Stop() { endTime = 0f; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object { }
}
