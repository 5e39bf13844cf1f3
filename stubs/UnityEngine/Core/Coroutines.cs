// Stand-in for Unity's coroutine scheduler and yield instructions (WaitForSeconds on game time, realtime, end of frame, WaitUntil/While, nested routines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		double until;
		int frame, phase;

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			all.Add(c);
			c.Advance();
			return c;
		}

		internal void Stop() { done = true; all.Remove(this); }
		internal static void StopAll(MonoBehaviour mb) { foreach (var c in all.Where(c => c.owner == mb).ToArray()) c.Stop(); }

		void Advance()
		{
			while (!done)
			{
				if (stack.Count == 0) { Stop(); return; }
				var top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, owner); Stop(); return; }
				if (done) return;
				if (!moved) { stack.Pop(); continue; }
				var y = top.Current;
				frame = Time.frameCount; phase = Loop.phase; wait = y;
				switch (y)
				{
					case WaitForSeconds w: until = Time.now + w.seconds - 1e-5; return;
					case CustomYieldInstruction cy: if (cy.keepWaiting) return; continue;
					case IEnumerator e: stack.Push(e); continue;
					case Coroutine co: if (co.done) continue; return;
					case AsyncOperation op: if (op.isDone) continue; return;
					default: return;
				}
			}
		}

		bool Ready(bool endOfFrame)
		{
			switch (wait)
			{
				case WaitForEndOfFrame _: return endOfFrame && phase < Loop.phase;
				case WaitForSeconds _: return !endOfFrame && Time.now >= until;
				case CustomYieldInstruction cy: return !endOfFrame && frame < Time.frameCount && !cy.keepWaiting;
				case Coroutine co: return co.done;
				case AsyncOperation op: return op.isDone;
				default: return !endOfFrame && frame < Time.frameCount;
			}
		}

		internal static void Tick(bool endOfFrame)
		{
			foreach (var c in all.ToArray())
			{
				if (c.done) continue;
				if (c.owner.isDestroyed) { c.Stop(); continue; }
				bool ready;
				try { ready = c.Ready(endOfFrame); }
				catch (Exception e) { Debug.LogException(e, c.owner); c.Stop(); continue; }
				if (ready) c.Advance();
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double end = -1;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (end < 0) end = Time.unscaledNow + waitTime - 1e-5;
				if (Time.unscaledNow < end) return true;
				end = -1;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Action onActivate;
		internal int frames;
		float prog;
		public bool isDone { get; internal set; }
		public float progress { get => isDone ? 1f : prog; internal set => prog = value; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed { add { if (isDone) value(this); else done += value; } remove => done -= value; }
		Action<AsyncOperation> done;

		internal void Finish()
		{
			if (isDone) return;
			isDone = true;
			try { done?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
		}
	}
}
