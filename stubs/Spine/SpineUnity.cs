// Stand-in for the Spine Unity runtime (namespace Spine.Unity, no renderer): skeleton components whose animation state advances on the player loop.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	public class SkeletonDataAsset : ScriptableObject
	{
		[Serializable]
		public class AnimationInfo
		{
			public string name;
			public float duration = SkeletonData.DefaultDuration;
			public string[] events;
			public float[] eventTimes;
		}

		// No skeleton files here: an optional table of animations, their durations and event keys.
		public AnimationInfo[] animations;
		SkeletonData data;
		internal SkeletonData GetSkeletonData(bool quiet) => data ?? (data = new SkeletonData(this));
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		protected Skeleton skeleton;
		public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

		public virtual void Awake() { Initialize(false); }

		public virtual void Initialize(bool overwrite)
		{
			if (skeleton != null && !overwrite) return;
			skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData(null));
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		[System.NonSerialized] public AnimationState state;
		public AnimationState AnimationState => state;
		public bool loop;
		public float timeScale = 1f;
		[SerializeField] protected string _animationName;

		public string AnimationName
		{
			get { var e = state?.GetCurrent(0); return e == null ? null : e.animation.name; }
			set
			{
				if (_animationName == value)
				{
					var e = state?.GetCurrent(0);
					if (e != null && e.loop == loop) return;
				}
				_animationName = value;
				if (state == null) return;
				if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
				else state.SetAnimation(0, value, loop);
			}
		}

		public override void Initialize(bool overwrite)
		{
			if (state != null && !overwrite) return;
			base.Initialize(true);
			state = new AnimationState(skeleton.Data);
			if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
		}

		void Update() { state?.Update(Time.deltaTime * timeScale); }
	}

	public class SkeletonGraphic : MaskableGraphic
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string startingAnimation;
		public bool startingLoop;
		public float timeScale = 1f;
		Skeleton skeleton;
		AnimationState state;
		public AnimationState AnimationState => state;
		public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

		protected override void Awake() { base.Awake(); Initialize(false); }

		public void Initialize(bool overwrite)
		{
			if (state != null && !overwrite) return;
			skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData(null));
			state = new AnimationState(skeleton.Data);
			if (!string.IsNullOrEmpty(startingAnimation)) state.SetAnimation(0, startingAnimation, startingLoop);
		}

		void Update() { state?.Update(Time.deltaTime * timeScale); }
	}

	public class BoneFollower : MonoBehaviour { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineBone : Attribute
	{
		public SpineBone(string startsWith = "", string dataField = "", bool includeNone = true) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SpineEvent : Attribute
	{
		public SpineEvent(string startsWith = "", string dataField = "", bool includeNone = true) { }
	}
}
