// Stand-in for Unity's PlayerPrefs: real key/value storage in a JSON file under Application.persistentDataPath, written at the end of a frame, on Save and at quit.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;
		static bool dirty;

		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

		static Store S
		{
			get
			{
				var path = FilePath;
				if (store == null || loadedFrom != path)
				{
					loadedFrom = path;
					try { store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : null; }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message); store = null; }
					store ??= new Store();
				}
				return store;
			}
		}

		static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

		public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; dirty = true; }
		public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; dirty = true; }
		public static void SetString(string key, string value) { Remove(key); S.strings[key] = value ?? ""; dirty = true; }
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
		public static void DeleteKey(string key) { Remove(key); dirty = true; }
		public static void DeleteAll() { store = new Store(); loadedFrom = FilePath; dirty = true; }

		public static void Save()
		{
			if (store == null) return;
			try { File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(store, Formatting.Indented)); dirty = false; }
			catch (Exception e) { Debug.LogError("PlayerPrefs: cannot write " + loadedFrom + ": " + e.Message); }
		}

		internal static void SaveIfDirty() { if (dirty) Save(); }
		internal static void Forget() { store = null; loadedFrom = null; dirty = false; }

		internal static IEnumerable<KeyValuePair<string, object>> All()
		{
			var s = S;
			foreach (var kv in s.ints) yield return new KeyValuePair<string, object>(kv.Key, kv.Value);
			foreach (var kv in s.floats) yield return new KeyValuePair<string, object>(kv.Key, kv.Value);
			foreach (var kv in s.strings) yield return new KeyValuePair<string, object>(kv.Key, kv.Value);
		}
	}
}
