// Stand-in for the Spine runtime (namespace Spine): animation state per track with queued animations, loop flag, time, and Complete/Event callbacks.
using System;
using System.Collections.Generic;
using Spine.Unity;

namespace Spine
{
	public class Animation
	{
		public string name;
		internal float duration;
		internal readonly List<Event> events = new List<Event>();
		internal Animation(string name, float duration) { this.name = name; this.duration = duration; }
		public float Duration => duration;
	}

	public class EventData
	{
		public string Name { get; }
		internal EventData(string name) { Name = name; }
	}

	public class Event
	{
		public EventData Data { get; }
		public float Time { get; }
		internal Event(float time, EventData data) { Time = time; Data = data; }
	}

	// Without skeleton files, an asset with no animation table accepts any name at the default duration of 1 s.
	public class SkeletonData
	{
		public const float DefaultDuration = 1f;
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
		readonly bool anyName = true;

		internal SkeletonData(SkeletonDataAsset asset)
		{
			if (asset == null || asset.animations == null || asset.animations.Length == 0) return;
			anyName = false;
			foreach (var info in asset.animations)
			{
				var a = new Animation(info.name, info.duration);
				for (int i = 0; info.events != null && i < info.events.Length; i++)
					a.events.Add(new Event(info.eventTimes != null && i < info.eventTimes.Length ? info.eventTimes[i] : 0f, new EventData(info.events[i])));
				animations[info.name] = a;
			}
		}

		public Animation FindAnimation(string animationName)
		{
			if (animationName == null) return null;
			if (!animations.TryGetValue(animationName, out var a) && anyName) animations[animationName] = a = new Animation(animationName, DefaultDuration);
			return a;
		}
	}

	public class Skeleton
	{
		public SkeletonData Data { get; }
		internal Skeleton(SkeletonData data) { Data = data; }
		// No bones here: the setup pose is the only pose.
		public void SetToSetupPose() { }
	}

	public class TrackEntry
	{
		public Animation animation;
		internal bool loop, started;
		internal float trackTime, delay;
		internal TrackEntry next;
		internal TrackEntry(Animation animation, bool loop) { this.animation = animation; this.loop = loop; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);
		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;
		public float TimeScale { get; set; } = 1f;

		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();
		internal AnimationState(SkeletonData data) { this.data = data; }

		TrackEntry NewEntry(string animationName, bool loop)
		{
			var a = data.FindAnimation(animationName);
			if (a == null) throw new ArgumentException("Animation not found: " + animationName, "animationName");
			return new TrackEntry(a, loop);
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var e = NewEntry(animationName, loop);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = e;
			return e;
		}

		// Queued after the track's last entry; a delay <= 0 counts from the end of that entry.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			var last = GetCurrent(trackIndex);
			if (last == null) { var first = SetAnimation(trackIndex, animationName, loop); first.delay = delay; return first; }
			var e = NewEntry(animationName, loop);
			while (last.next != null) last = last.next;
			if (delay <= 0f)
			{
				float d = last.animation.duration;
				if (d == 0f) delay += last.trackTime;
				else delay += last.loop ? d * (1 + (int)(last.trackTime / d)) : Math.Max(d, last.trackTime);
			}
			e.delay = delay;
			last.next = e;
			return e;
		}

		public void ClearTrack(int trackIndex) { if (trackIndex < tracks.Count) tracks[trackIndex] = null; }
		public TrackEntry GetCurrent(int trackIndex) => trackIndex >= 0 && trackIndex < tracks.Count ? tracks[trackIndex] : null;

		internal void Update(float delta)
		{
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++)
			{
				var e = tracks[i];
				if (e == null) continue;
				float dt = delta;
				if (e.delay > 0f)
				{
					e.delay -= dt;
					if (e.delay > 0f) continue;
					dt = -e.delay; e.delay = 0f;
				}
				Advance(i, e, dt);
			}
		}

		void Advance(int i, TrackEntry e, float dt)
		{
			bool first = !e.started;
			e.started = true;
			float prev = e.trackTime, cur = prev + dt, d = e.animation.duration;
			e.trackTime = cur;
			foreach (var ev in e.animation.events)
			{
				float b = e.loop && d > 0f ? (float)Math.Floor(prev / d) * d : 0f;
				for (; b <= cur; b += d)
				{
					float t = b + ev.Time;
					if ((t > prev || first && t == prev) && t <= cur) Event?.Invoke(e, ev);
					if (!e.loop || d <= 0f || tracks[i] != e) break;
				}
				if (tracks[i] != e) return;
			}
			bool complete = e.loop ? d > 0f && (int)(cur / d) > (int)(prev / d) : cur >= d && (prev < d || first);
			if (complete) Complete?.Invoke(e);
			var n = e.next;
			if (i >= tracks.Count || tracks[i] != e || n == null || e.trackTime < n.delay) return;
			float leftover = e.trackTime - n.delay;
			n.delay = 0f;
			tracks[i] = n;
			Advance(i, n, leftover);
		}
	}
}
