// Stand-in for the LeanTween library: tweens that move values over game time on the player loop, with easing and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { notUsed, linear, easeInCirc, easeOutCubic, easeOutExpo, easeInOutExpo, easeOutBack, easeSpring }

public class LTBezierPath
{
	readonly Vector3[] pts;
	public LTBezierPath(Vector3[] pts) { this.pts = pts; }

	// Points come in fours: start, end control, start control, end (LeanTween's order).
	internal Vector3 point(float t)
	{
		int n = pts.Length / 4;
		if (n == 0) return pts.Length > 0 ? pts[0] : Vector3.zero;
		float f = Mathf.Clamp01(t) * n;
		int i = Math.Min((int)f, n - 1);
		float u = f - i, v = 1f - u;
		return v * v * v * pts[4 * i] + 3f * v * v * u * pts[4 * i + 2] + 3f * v * u * u * pts[4 * i + 1] + u * u * u * pts[4 * i + 3];
	}
}

public class LTDescr
{
	public int id { get; internal set; }
	internal GameObject target;
	internal bool hasTarget, started, paused, removed, unscaled;
	internal float time, delay, passed, from, to = 1f, overshoot = 1f; // a property tween runs 0..1 and applies the eased ratio
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action init, onStart, onComplete;
	internal Action<float> apply, onUpdate;

	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setEaseOutBack() { ease = LeanTweenType.easeOutBack; return this; }
	public LTDescr setOvershoot(float overshoot) { this.overshoot = overshoot; return this; }
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { unscaled = useEstimatedTime; return this; }
	public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { unscaled = useUnScaledTime; return this; }
	public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	internal float Ease(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case LeanTweenType.easeOutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
			case LeanTweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case LeanTweenType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
			case LeanTweenType.easeOutBack:
				float s = 1.70158f * overshoot, u = t - 1f;
				return u * u * ((s + 1f) * u + s) + 1f;
			case LeanTweenType.easeSpring:
				return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			default: return t;
		}
	}
}

public class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static int lastId;
	static LeanTweenRunner runner;

	static LTDescr Add(GameObject target, float time, Action init, Action<float> apply)
	{
		if (runner == null)
		{
			var go = new GameObject("~LeanTween");
			runner = go.AddComponent<LeanTweenRunner>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		var d = new LTDescr { id = ++lastId, target = target, hasTarget = !ReferenceEquals(target, null), time = time, init = init, apply = apply };
		tweens.Add(d);
		return d;
	}

	public static LTDescr delayedCall(float delayTime, Action callback) => delayedCall(null, delayTime, callback);
	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) => Add(gameObject, delayTime, null, null).setOnComplete(callback);

	public static LTDescr value(float from, float to, float time) => value(null, from, to, time);
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		var d = Add(gameObject, time, null, null);
		d.from = from; d.to = to;
		return d;
	}
	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		var d = value(gameObject, from, to, time);
		d.apply = callOnUpdate;
		return d;
	}

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		var tr = gameObject.transform; Vector3 a = default;
		return Add(gameObject, time, () => a = tr.position, r => tr.position = a + (to - a) * r);
	}
	public static LTDescr move(GameObject gameObject, LTBezierPath path, float time)
	{
		var tr = gameObject.transform;
		return Add(gameObject, time, null, r => tr.position = path.point(r));
	}
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		var tr = gameObject.transform; Vector3 a = default;
		return Add(gameObject, time, () => a = tr.localPosition, r => tr.localPosition = a + (to - a) * r);
	}
	public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) => scale(rectTrans.gameObject, to, time);
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		var tr = gameObject.transform; Vector3 a = default;
		return Add(gameObject, time, () => a = tr.localScale, r => tr.localScale = a + (to - a) * r);
	}
	public static LTDescr alpha(RectTransform rectTrans, float to, float time)
	{
		var g = rectTrans.GetComponent<Graphic>(); float a = 0f;
		return Add(rectTrans.gameObject, time, () => a = g != null ? g.color.a : 0f, r =>
		{
			if (g == null) return;
			var c = g.color; c.a = a + (to - a) * r; g.color = c;
		});
	}
	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
	{
		float a = 0f;
		return Add(canvasGroup.gameObject, time, () => a = canvasGroup.alpha, r => { if (canvasGroup != null) canvasGroup.alpha = a + (to - a) * r; });
	}
	public static LTDescr color(GameObject gameObject, Color to, float time)
	{
		var sr = gameObject.GetComponent<SpriteRenderer>();
		var rend = gameObject.GetComponent<Renderer>();
		Color a = default;
		return Add(gameObject, time, () => a = sr != null ? sr.color : rend != null && rend.material != null ? rend.material.color : Color.white, r =>
		{
			var c = Color.LerpUnclamped(a, to, r);
			if (sr != null) sr.color = c;
			else if (rend != null && rend.material != null) rend.material.color = c;
		});
	}

	public static void cancel(GameObject gameObject)
	{
		foreach (var d in tweens) if (d.hasTarget && ReferenceEquals(d.target, gameObject)) d.removed = true;
		tweens.RemoveAll(d => d.removed);
	}
	public static void cancel(int uniqueId)
	{
		var d = tweens.Find(x => x.id == uniqueId);
		if (d != null) { d.removed = true; tweens.Remove(d); }
	}
	public static void pause(int uniqueId)
	{
		var d = tweens.Find(x => x.id == uniqueId);
		if (d != null) d.paused = true;
	}

	internal static void Clear() { foreach (var d in tweens) d.removed = true; tweens.Clear(); }

	internal static void Step()
	{
		foreach (var d in tweens.ToArray())
		{
			if (d.removed || d.paused) continue;
			if (d.hasTarget && d.target == null) { d.removed = true; tweens.Remove(d); continue; }
			try
			{
				float dt = d.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				if (d.delay > 0f)
				{
					d.delay -= dt;
					if (d.delay > 0f) continue;
					dt = -d.delay; d.delay = 0f;
				}
				if (!d.started)
				{
					d.started = true;
					d.init?.Invoke();
					d.onStart?.Invoke();
					if (d.removed) continue;
				}
				d.passed += dt;
				float t = d.time > 0f ? Mathf.Clamp01(d.passed / d.time) : 1f;
				float val = d.from + (d.to - d.from) * d.Ease(t);
				d.apply?.Invoke(val);
				d.onUpdate?.Invoke(val);
				if (t >= 1f && !d.removed)
				{
					d.removed = true; tweens.Remove(d);
					d.onComplete?.Invoke();
				}
			}
			catch (Exception e)
			{
				d.removed = true; tweens.Remove(d);
				Debug.LogError(e.ToString());
			}
		}
	}
}

class LeanTweenRunner : MonoBehaviour
{
	void Update() => LeanTween.Step();
	void OnDestroy() => LeanTween.Clear();
}
