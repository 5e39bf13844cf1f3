// Host-side control of the Unity engine stand-in (not part of Unity's API): scenes, frames, pause and quit for the start program and tests.
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine.Host
{
	public static class Engine
	{
		public static bool QuitRequested { get; private set; }
		// Stand-ins that keep service state in statics (a sign-in) drop it here, as a new process would.
		internal static event Action Resetting;

		public static void RegisterScene(int buildIndex, string name, Action build) =>
			SceneManager.registry[buildIndex] = new SceneManager.Registered { buildIndex = buildIndex, name = name, build = build };

		// Loads a registered scene at once (Single mode), as if the player had started on it.
		public static void LoadScene(int buildIndex)
		{
			if (!SceneManager.registry.TryGetValue(buildIndex, out var r)) throw new ArgumentException("No scene registered with build index " + buildIndex);
			SceneManager.Load(r, LoadSceneMode.Single);
		}

		// A GameObject with the components, their empty serialized fields filled as scene data; Awake/OnEnable run after (or with the scene being built).
		public static GameObject CreateSceneObject(string name, params Type[] components)
		{
			var prev = Loop.BeginDefer();
			try
			{
				var go = new GameObject(name);
				foreach (var t in components) Loop.AddComponent(go, t, 0);
				return go;
			}
			finally { Loop.EndDefer(prev); }
		}
		public static T CreateSceneObject<T>(string name) where T : Component => CreateSceneObject(name, typeof(T)).GetComponent<T>();

		// A blank prefab asset (outside every scene) that gives any component asked of it.
		public static GameObject CreatePrefab(string name) => SceneFill.Prefab(name);

		public static void Step() => OnMain(() =>
		{
			main.RunQueued();
			var due = later;
			later = new List<Action>();
			inFrame = true;
			try { Loop.Step(); foreach (var a in due) a(); }
			finally { inFrame = false; }
			PlayerPrefs.SaveIfDirty();
			if (quitPending) Quit();
		});

		// Runs host work (a command, a frame, a pause) as the main thread: a task the game continues from there (Firebase's ContinueWith)
		// runs at the start of the next frame (with the tasks it continues in turn), as a device's worker thread finishes within a frame
		// while game time here runs fast.
		public static void OnMain(Action action)
		{
			if (TaskScheduler.Current == main) { action(); return; }
			main.owner = Thread.CurrentThread;
			var task = new Task(action);
			task.RunSynchronously(main);
			task.GetAwaiter().GetResult();
		}
		static readonly MainThread main = new MainThread();

		sealed class MainThread : TaskScheduler
		{
			readonly ConcurrentQueue<Task> queued = new ConcurrentQueue<Task>();
			internal Thread owner;
			protected override void QueueTask(Task task) => queued.Enqueue(task);
			protected override bool TryExecuteTaskInline(Task task, bool wasQueued) => !wasQueued && Thread.CurrentThread == owner && TryExecuteTask(task);
			protected override IEnumerable<Task> GetScheduledTasks() => queued.ToArray();
			internal void RunQueued() { while (queued.TryDequeue(out var t)) TryExecuteTask(t); }
			internal void Clear() => queued.Clear();
		}
		static bool inFrame, quitPending;
		static List<Action> later = new List<Action>();

		// A stand-in's callback that the service makes on the next frame, not within the call.
		internal static void NextFrame(Action callback) => later.Add(callback);

		// A frame in whose OnGUI pass the button showing this text (blanks as one space) is clicked; false when none showed it.
		public static bool PressGuiButton(string text)
		{
			GUI.pressed = text; GUI.hit = false;
			try { Step(); return GUI.hit; }
			finally { GUI.pressed = null; }
		}

		// A frame in whose OnGUI pass the text field drawn as number `field` (from 1) holds this text.
		public static void TypeGuiText(int field, string text)
		{
			GUI.typed[field] = text;
			try { Step(); }
			finally { GUI.typed.Clear(); }
		}

		// What the last frame's OnGUI pass drew: button texts, and text fields as "[number] text".
		public static IReadOnlyList<string> GuiDrawn() => GUI.drawn.ToArray();

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Loop.FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Pause(bool paused) => OnMain(() =>
		{
			foreach (var mb in Behaviours()) if (!mb.isDestroyed && mb.gameObject.activeInHierarchy) Loop.Call(mb, "OnApplicationPause", paused);
			PlayerPrefs.Save();
		});

		// The app in the background for that long (between Pause(true) and Pause(false)): no frame runs; the engine's real-time
		// clock (and the trusted time that follows it) moves on by the whole span at once, so hours-long cooldowns pass, while the
		// wall clock (DateTime.UtcNow) moves only by the span's first 11 s, slept for real: enough for the rate prompt's check of
		// more than 10 s away, and a short absence stays exact.
		const float AwayRealCap = 11;
		public static void Away(float seconds)
		{
			System.Threading.Thread.Sleep(TimeSpan.FromSeconds(Math.Min(seconds, AwayRealCap)));
			Time.unscaledNow += seconds;
		}

		public static void LowMemory() => Application.RaiseLowMemory();

		// Application.Quit: OnApplicationQuit to every live behaviour, prefs saved; the host loop then ends.
		public static void Quit()
		{
			if (QuitRequested) return;
			QuitRequested = true;
			foreach (var mb in Behaviours()) if (!mb.isDestroyed && mb.gameObject.activeInHierarchy) Loop.Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
		// Unity quits at the end of the frame in which Application.Quit was called.
		internal static void RequestQuit() { if (inFrame) quitPending = true; else Quit(); }

		public static IEnumerable<GameObject> ActiveObjects() => Loop.SceneObjects().Where(g => g.live && g.activeInHierarchy);
		public static GameObject FindActive(string name) => ActiveObjects().FirstOrDefault(g => g.name == name);
		public static Component FindComponent(Type type) => (Component)Loop.FindAll(type, false).FirstOrDefault(o => o is Component) ?? (Component)Loop.FindAll(type, true).FirstOrDefault(o => o is Component);
		public static IEnumerable<KeyValuePair<string, object>> PlayerPrefsEntries() => PlayerPrefs.All().OrderBy(kv => kv.Key).ToArray();

		// For tests: every object destroyed at once, scenes unloaded, time back to 0; prefs reread from disk on next use.
		public static void Reset(bool keepScenes = true)
		{
			PlayerPrefs.SaveIfDirty();
			Loop.Reset();
			later.Clear();
			main.Clear();
			Resetting?.Invoke();
			SceneManager.Reset(keepScenes);
			Resources.Reset();
			PlayerPrefs.Forget();
			Time.Reset();
			QuitRequested = quitPending = false;
		}

		static IEnumerable<MonoBehaviour> Behaviours() => Loop.behaviours.Where(b => !b.isDestroyed && b.awoken).ToArray();
	}
}
