// Stand-in for Unity's UnityEngine.Object: the null rule for destroyed objects, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int instanceId = --nextId;
		internal void NewId() { instanceId = --nextId; }
		internal bool isDestroyed;
		string objName = "";

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objName;
		internal virtual void SetName(string v) { objName = v ?? ""; }
		public int GetInstanceID() => instanceId;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && isDestroyed;
		public override int GetHashCode() => instanceId;
		public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			Loop.destroyQueue.Add((obj, Time.now + Math.Max(0, t)));
		}
		public static void DestroyImmediate(Object obj) => Loop.DestroyNow(obj);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Loop.DestroyNow(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.sceneHandle = SceneManagement.SceneManager.DontDestroyHandle;
		}

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Loop.FindAll(type, false).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Loop.FindAll(typeof(T), false).Cast<T>().ToArray();
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
