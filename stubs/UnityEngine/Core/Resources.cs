// Stand-in for Unity's Resources: text/data files from the Resources folder, ScriptableObjects from <path>.json, blank placeholders for art and prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static string root;

		internal static string Root
		{
			get
			{
				if (root != null) return root;
				var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(dir)) return root = dir;
				for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources"))) return root = Path.Combine(d.FullName, "Resources");
				return root = dir;
			}
		}

		// Files named <path>.<any extension>, matched without regard to case (first by name order).
		static string[] Files(string path)
		{
			path = path.Replace('\\', '/').Trim('/');
			var dir = Root;
			var parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir)) return new string[0];
				var sub = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
				if (sub == null) return new string[0];
				dir = sub;
			}
			if (!Directory.Exists(dir)) return new string[0];
			var leaf = parts[parts.Length - 1];
			return Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), leaf, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")).OrderBy(f => f).ToArray();
		}

		static string DataFile(string path, params string[] exts) =>
			Files(path).OrderBy(f => { int i = Array.IndexOf(exts, Path.GetExtension(f).ToLowerInvariant()); return i < 0 ? exts.Length : i; }).FirstOrDefault();

		// An untyped load gives the asset as stored: a .json named after a ScriptableObject type is that asset.
		public static Object Load(string path) => Load(path, ScriptableType(path) ?? (DataFile(path) != null ? typeof(TextAsset) : typeof(GameObject)));
		static Type ScriptableType(string path) => !Files(path).Any(f => f.EndsWith(".json")) ? null : AppDomain.CurrentDomain.GetAssemblies()
			.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return new Type[0]; } })
			.FirstOrDefault(t => t.Name == Path.GetFileName(path) && typeof(ScriptableObject).IsAssignableFrom(t));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			if (path == null) return null;
			var key = (path.ToLowerInvariant(), type);
			if (cache.TryGetValue(key, out var hit) && hit) return hit;
			var made = Make(path, type);
			if (made != null) cache[key] = made;
			return made;
		}

		static Object Make(string path, Type type)
		{
			string leaf = Path.GetFileName(path);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var go = SceneFill.Prefab(leaf);
				if (type == typeof(GameObject) || type == typeof(Object)) return go;
				return Loop.CanAdd(type) || type == typeof(Transform) || type == typeof(RectTransform) ? go.GetComponent(type) : null;
			}
			if (type == typeof(TextAsset))
			{
				var f = DataFile(path, ".txt", ".csv", ".json", ".bytes", ".xml");
				return f == null ? null : new TextAsset(File.ReadAllBytes(f)) { name = leaf };
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				var f = Files(path).FirstOrDefault(x => x.EndsWith(".json", StringComparison.OrdinalIgnoreCase));
				if (f == null || type.IsAbstract) return null;
				var so = (ScriptableObject)Activator.CreateInstance(type, true);
				JsonConvert.PopulateObject(File.ReadAllText(f), so);
				so.name = leaf;
				Loop.Call(so, "Awake");
				Loop.Call(so, "OnEnable");
				return so;
			}
			return SceneFill.BlankAsset(type, leaf);
		}

		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type)
		{
			var dir = Path.Combine(Root, path.Trim('/'));
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).Select(Path.GetFileNameWithoutExtension).Distinct().OrderBy(n => n)
				.Select(n => Load(path.Trim('/') + "/" + n, type)).Where(o => o != null).ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object => FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray();
		public static Object[] FindObjectsOfTypeAll(Type type) =>
			cache.Values.Where(o => o && type.IsInstanceOfType(o)).Concat(Loop.FindAll(type, true)).Distinct().ToArray();

		public static AsyncOperation UnloadUnusedAssets()
		{
			foreach (var k in cache.Where(kv => !kv.Value).Select(kv => kv.Key).ToList()) cache.Remove(k);
			return new AsyncOperation { isDone = true };
		}
		public static void UnloadAsset(Object asset) { }

		internal static void Reset() => cache.Clear();
	}
}
