// Stand-in for Unity's animation types (no sampling): Animator keeps state and parameters, Animation its play state, AnimationCurve evaluates linearly between keys.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;
		private string state;
		public bool isInitialized { get { return isActiveAndEnabled; } }

		public void Play(string stateName) { state = stateName; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void Rebind() { parameters.Clear(); state = null; }
	}

	public class Animation : Behaviour
	{
		private float endTime;
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return isActiveAndEnabled && Time.time < endTime; } }
		public bool Play() { endTime = Time.time + (clip != null ? clip.length : 0f); return true; }
		public void Stop() { endTime = 0f; }
	}

	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public Keyframe(float time, float value) : this() { this.time = time; this.value = value; }
	}

	[System.Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_Keys;
		public AnimationCurve() : this(new Keyframe[0]) { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone(); System.Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time)); } }

		public float Evaluate(float time)
		{
			if (m_Keys.Length == 0) return 0f;
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			for (int i = 1; i < m_Keys.Length; i++)
			{
				if (time > m_Keys[i].time) continue;
				var a = m_Keys[i - 1]; var b = m_Keys[i];
				float span = b.time - a.time;
				return span <= 0f ? b.value : Mathf.Lerp(a.value, b.value, (time - a.time) / span);
			}
			return m_Keys[m_Keys.Length - 1].value;
		}
	}
}
