// Stand-in for Unity's player loop: object registry, lifecycle messages by reflection, frames of simulated time, Invoke and end-of-frame destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	internal static class Loop
	{
		internal const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static List<GameObject> deferred;   // objects created while the host sets up a scene object; activated together after
		internal static bool assetMode;               // objects created now are prefab assets, outside every scene
		internal static int buildingScene = -1;
		internal static int phase;

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; }

		// ---- registry ----
		internal static void Register(GameObject go)
		{
			if (assetMode) { go.isAsset = true; return; }
			go.sceneHandle = buildingScene >= 0 ? buildingScene : SceneManager.ActiveHandle;
			objects.Add(go);
			if (deferred != null) deferred.Add(go); else go.live = true;
		}

		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.isDestroyed).ToArray();

		internal static IEnumerable<GameObject> Walk(GameObject go, bool includeInactive)
		{
			if (go.isDestroyed || (!includeInactive && !go.activeInHierarchy)) yield break;
			yield return go;
			foreach (var c in go.tr.children.ToArray())
				foreach (var g in Walk(c.go, includeInactive)) yield return g;
		}

		internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
		{
			foreach (var g in SceneObjects())
			{
				if (!g.live || (!includeInactive && !g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (var c in g.comps.ToArray()) if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static int RootIndex(Transform t) => objects.Where(g => !g.isDestroyed && g.tr.parentT == null && g.sceneHandle == t.go.sceneHandle).ToList().IndexOf(t.go);

		// ---- components ----
		internal static bool CanAdd(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
			&& !typeof(Transform).IsAssignableFrom(t) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);

		internal static Component Attach(GameObject go, Type type)
		{
			var prev = Component.constructingFor;
			Component.constructingFor = go;
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { Component.constructingFor = prev; }
			c.go = go;
			if (c is Transform t) { go.tr = t; go.comps.Insert(0, t); }
			else go.comps.Add(c);
			if (c is MonoBehaviour mb && !go.isAsset) behaviours.Add(mb);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type, int fillDepth)
		{
			if (go == null || go.isDestroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (typeof(Transform).IsAssignableFrom(type)) return go.tr;
			if (!CanAdd(type)) { Debug.LogError($"AddComponent: can't add component of type '{type.Name}'."); return null; }
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && CanAdd(req) && !go.comps.Any(x => req.IsInstanceOfType(x))) AddComponent(go, req, fillDepth);
			var c = Attach(go, type);
			if (fillDepth >= 0) SceneFill.Fill(c, fillDepth);
			if (c is MonoBehaviour mb && go.live && go.activeInHierarchy)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.enabled && !mb.isOn && go.activeInHierarchy && !mb.isDestroyed) Enable(mb);
			}
			return c;
		}

		// ---- lifecycle ----
		internal static void Awaken(GameObject go)
		{
			foreach (var c in go.comps.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.isDestroyed) continue;
				if (go.isDestroyed || !go.activeInHierarchy) return;
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if (mb.enabled && !mb.isOn && go.activeInHierarchy && !mb.isDestroyed) Enable(mb);
			}
		}

		internal static void ActivateTree(GameObject go)
		{
			if (go.isDestroyed || !go.live || !go.activeInHierarchy) return;
			Awaken(go);
			foreach (var c in go.tr.children.ToArray()) if (c.go.activeSelf) ActivateTree(c.go);
		}

		internal static void DeactivateTree(GameObject go)
		{
			foreach (var c in go.comps.ToArray())
				if (c is MonoBehaviour mb) { Coroutine.StopAll(mb); Disable(mb); }
			foreach (var c in go.tr.children.ToArray()) if (c.go.activeSelf) DeactivateTree(c.go);
		}

		internal static void Enable(MonoBehaviour mb) { mb.isOn = true; Call(mb, "OnEnable"); }
		internal static void Disable(MonoBehaviour mb) { if (!mb.isOn) return; mb.isOn = false; Call(mb, "OnDisable"); }

		// Runs the lifecycle of objects created while deferred (scene build, host-made objects) once all are set up.
		internal static List<GameObject> BeginDefer() { var prev = deferred; deferred = new List<GameObject>(); return prev; }
		internal static void EndDefer(List<GameObject> prev)
		{
			var mine = deferred;
			deferred = prev;
			if (prev != null) { prev.AddRange(mine); return; }
			foreach (var g in mine) g.live = true;
			foreach (var g in mine) if (!g.isDestroyed && g.activeInHierarchy) Awaken(g);
		}

		// ---- reflection ----
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// argc -1: any method of that name with no or one parameter (SendMessage, StartCoroutine(string)).
		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methodCache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(All).Where(x => x.Name == name && !x.IsGenericMethodDefinition && (argc < 0 ? x.GetParameters().Length <= 1 : x.GetParameters().Length == argc))
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methodCache[key] = m;
		}

		internal static object Call(object mb, string name, params object[] args)
		{
			var m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return null;
			try { return m.Invoke(mb, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb as Object); }
			catch (ArgumentException e) { Debug.LogException(e, mb as Object); }
			return null;
		}

		internal static bool CallByName(MonoBehaviour mb, string name, object value)
		{
			var m = FindMethod(mb.GetType(), name, -1);
			if (m == null) return false;
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			return true;
		}

		static Action MakeCall(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return null;
			if (m.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
			return () => m.Invoke(mb, null);
		}

		static void Run(MonoBehaviour mb, Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
			catch (Exception e) { Debug.LogException(e, mb); }
		}

		// ---- invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
		{
			if (FindMethod(mb.GetType(), method, 0) == null) { Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{method} couldn't be called."); return; }
			invokes.Add(new Invocation { owner = mb, method = method, due = Time.now + Math.Max(0, time) - 1e-5, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.isDestroyed) { invokes.Remove(i); continue; }
				if (Time.now < i.due) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		// ---- destroy ----
		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed) return;
			if (obj is GameObject go)
			{
				if (go.live && go.activeInHierarchy) foreach (var g in Walk(go, false).ToArray()) DeactivateSelf(g);
				foreach (var g in Walk(go, true).ToArray()) foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.isDestroyed) { mb.awoken = false; Call(mb, "OnDestroy"); }
				if (go.isDestroyed) return;
				go.tr.parentT?.children.Remove(go.tr);
				foreach (var g in Walk(go, true).ToArray()) Kill(g);
			}
			else if (obj is Transform) return;
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Coroutine.StopAll(mb);
					Disable(mb);
					if (mb.awoken) { mb.awoken = false; Call(mb, "OnDestroy"); }
				}
				c.isDestroyed = true;
				c.go.comps.Remove(c);
				invokes.RemoveAll(i => i.owner == c);
			}
			else obj.isDestroyed = true;
		}

		static void DeactivateSelf(GameObject g)
		{
			foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb) { Coroutine.StopAll(mb); Disable(mb); }
		}

		static void Kill(GameObject g)
		{
			g.isDestroyed = true;
			foreach (var c in g.comps)
			{
				c.isDestroyed = true;
				if (c is MonoBehaviour mb) { Coroutine.StopAll(mb); invokes.RemoveAll(i => i.owner == mb); }
			}
		}

		static void RunDestroys()
		{
			var due = destroyQueue.Where(d => d.due <= Time.now + 1e-5).ToList();
			destroyQueue.RemoveAll(d => d.due <= Time.now + 1e-5);
			foreach (var d in due) DestroyNow(d.obj);
			objects.RemoveAll(g => g.isDestroyed);
			behaviours.RemoveAll(b => b.isDestroyed);
		}

		// ---- frame ----
		internal static void Step()
		{
			SceneManager.RunPending();
			Time.Advance();
			var snap = behaviours.ToArray();
			phase++;
			foreach (var mb in snap)
			{
				if (!mb.isOn || mb.started || mb.isDestroyed) continue;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator e && mb.isOn && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
			}
			phase++;
			foreach (var mb in snap)
			{
				if (!mb.cbReady) { mb.cbReady = true; mb.cbUpdate = MakeCall(mb, "Update"); mb.cbLateUpdate = MakeCall(mb, "LateUpdate"); mb.cbOnGUI = MakeCall(mb, "OnGUI"); }
				if (mb.cbUpdate != null && mb.isOn && mb.started && !mb.isDestroyed) Run(mb, mb.cbUpdate);
			}
			phase++;
			RunInvokes();
			Coroutine.Tick(false);
			phase++;
			foreach (var mb in snap)
				if (mb.cbLateUpdate != null && mb.isOn && mb.started && !mb.isDestroyed) Run(mb, mb.cbLateUpdate);
			phase++;
			Coroutine.Tick(true);
			GUI.drawn.Clear(); GUI.fields = 0;
			foreach (var mb in snap)
				if (mb.cbOnGUI != null && mb.isOn && mb.started && !mb.isDestroyed) Run(mb, mb.cbOnGUI);
			RunDestroys();
		}

		internal static void Reset()
		{
			// As the end of a process: every object is gone at once, no game callback runs.
			foreach (var g in objects) Kill(g);
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); Coroutine.all.Clear();
			deferred = null; assetMode = false; buildingScene = -1;
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
