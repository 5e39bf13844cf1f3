// Stand-in for Unity's UnityEngine.SceneManagement: scenes the host registers by build index, loaded by building their root objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene : IEquatable<Scene>
	{
		readonly int handle;
		internal Scene(int handle) { this.handle = handle; }
		internal int Handle => handle;
		SceneManager.Loaded Info => SceneManager.Find(handle);
		public string name => Info?.name ?? (handle == SceneManager.DontDestroyHandle ? "DontDestroyOnLoad" : null);
		public int buildIndex => Info?.buildIndex ?? -1;
		public bool isLoaded => Info != null || handle == SceneManager.DontDestroyHandle;
		public string path => Info == null ? "" : "Assets/Scenes/" + Info.name + ".unity";
		public int rootCount => GetRootGameObjects().Length;
		public bool IsValid() => handle != 0 && (Info != null || handle == SceneManager.DontDestroyHandle);
		public GameObject[] GetRootGameObjects() { int h = handle; return Loop.SceneObjects().Where(g => g.tr.parentT == null && g.sceneHandle == h).ToArray(); }
		public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
		public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
		public bool Equals(Scene o) => handle == o.handle;
		public override bool Equals(object o) => o is Scene s && s.handle == handle;
		public override int GetHashCode() => handle;
	}

	public static class SceneManager
	{
		internal sealed class Registered { public int buildIndex; public string name; public Action build; }
		internal sealed class Loaded { public int handle, buildIndex; public string name; }

		internal const int DontDestroyHandle = -2;
		internal static readonly Dictionary<int, Registered> registry = new Dictionary<int, Registered>();
		static readonly List<Loaded> loaded = new List<Loaded>();
		static readonly List<(AsyncOperation op, Action run)> pending = new List<(AsyncOperation, Action)>();
		static int nextHandle = 1;
		internal static int ActiveHandle { get; private set; }

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static Loaded Find(int handle) => loaded.FirstOrDefault(l => l.handle == handle);
		public static int sceneCount => loaded.Count;
		public static int sceneCountInBuildSettings => registry.Count;

		public static Scene GetActiveScene() => new Scene(ActiveHandle);
		public static bool SetActiveScene(Scene scene)
		{
			if (Find(scene.Handle) == null) return false;
			var old = GetActiveScene();
			ActiveHandle = scene.Handle;
			if (old != scene) activeSceneChanged?.Invoke(old, scene);
			return true;
		}
		public static Scene GetSceneAt(int index) => new Scene(loaded[index].handle);
		public static Scene GetSceneByName(string name) => new Scene(loaded.FirstOrDefault(l => l.name == name)?.handle ?? 0);
		public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(loaded.FirstOrDefault(l => l.buildIndex == buildIndex)?.handle ?? 0);

		static Registered Lookup(int index) => registry.TryGetValue(index, out var r) ? r : null;
		static Registered Lookup(string name) => registry.Values.FirstOrDefault(r => r.name == name || r.name.EndsWith("/" + name));

		public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Queue(Lookup(sceneBuildIndex), "index " + sceneBuildIndex, mode, true);
		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Queue(Lookup(sceneName), "'" + sceneName + "'", mode, true);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => Queue(Lookup(sceneBuildIndex), "index " + sceneBuildIndex, mode, false);
		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Queue(Lookup(sceneName), "'" + sceneName + "'", mode, false);

		// Unity loads a scene at the start of the next frame (sync) or over a frame or two (async).
		static AsyncOperation Queue(Registered r, string what, LoadSceneMode mode, bool sync)
		{
			if (r == null)
			{
				Debug.LogError($"Scene {what} couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			var op = new AsyncOperation();
			if (sync) op.frames = 1;
			pending.Add((op, () => Load(r, mode)));
			return op;
		}

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
		public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			var l = Find(scene.Handle);
			if (l == null || loaded.Count <= 1) { Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported."); return null; }
			var op = new AsyncOperation();
			pending.Add((op, () => Unload(l)));
			return op;
		}

		internal static void RunPending()
		{
			foreach (var p in pending.ToArray())
			{
				p.op.frames++;
				p.op.progress = 0.9f;
				if (p.op.frames < 2 || !p.op.allowSceneActivation) continue;
				pending.Remove(p);
				p.run();
				p.op.Finish();
			}
		}

		internal static void Load(Registered r, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var l in loaded.ToArray()) Unload(l);
			var scene = new Loaded { handle = nextHandle++, buildIndex = r.buildIndex, name = r.name };
			loaded.Add(scene);
			var old = GetActiveScene();
			if (mode == LoadSceneMode.Single || ActiveHandle == 0) { ActiveHandle = scene.handle; Time.levelLoadTime = Time.now; }
			int prevBuilding = Loop.buildingScene;
			Loop.buildingScene = scene.handle;
			var prev = Loop.BeginDefer();
			try { r.build?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { Loop.buildingScene = prevBuilding; Loop.EndDefer(prev); }
			sceneLoaded?.Invoke(new Scene(scene.handle), mode);
			if (old.Handle != ActiveHandle) activeSceneChanged?.Invoke(old, GetActiveScene());
		}

		static void Unload(Loaded l)
		{
			foreach (var g in new Scene(l.handle).GetRootGameObjects()) Loop.DestroyNow(g);
			loaded.Remove(l);
			if (ActiveHandle == l.handle) ActiveHandle = loaded.Count > 0 ? loaded[0].handle : 0;
			sceneUnloaded?.Invoke(new Scene(l.handle));
		}

		internal static void Reset(bool keepRegistry)
		{
			if (!keepRegistry) registry.Clear();
			loaded.Clear(); pending.Clear(); ActiveHandle = 0;
			sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
		}
	}
}
