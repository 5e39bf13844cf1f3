// Stand-in for Unity's GameObject: components, hierarchy activation (Awake/OnEnable/OnDisable), tags, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool active = true;
		string tagName = "Untagged";
		internal bool live;          // takes part in the player loop (false for prefab assets and objects still being set up)
		internal bool isAsset;       // a prefab asset (from Resources or the scene filling), outside every scene
		internal int blankDepth = -1; // >= 0: stands for a missing prefab; GetComponent<T>() adds T
		internal int sceneHandle;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, Type.EmptyTypes) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Loop.Register(this);
			Loop.Attach(this, typeof(RectTransform));
			foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public int layer { get; set; }
		public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
		public bool CompareTag(string t) => tagName == t;
		public bool activeSelf => active;
		public bool activeInHierarchy { get { for (var t = tr; t != null; t = t.parentT) if (!t.go.active) return false; return true; } }
		public bool isStatic { get; set; }
		public Scene scene => new Scene(tr.root.gameObject.sceneHandle);

		public void SetActive(bool value)
		{
			if (active == value || isDestroyed) return;
			bool was = activeInHierarchy;
			active = value;
			bool now = activeInHierarchy;
			if (was != now && live) { if (now) Loop.ActivateTree(this); else Loop.DeactivateTree(this); }
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Loop.AddComponent(this, type, blankDepth >= 0 ? blankDepth + 1 : -1);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			if (blankDepth >= 0 && !isDestroyed && Loop.CanAdd(type)) return AddComponent(type);
			return null;
		}
		public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type && !c.isDestroyed);
		public bool TryGetComponent<T>(out T c) { c = (T)(object)comps.FirstOrDefault(x => x is T && !x.isDestroyed); return c != null; }
		public T[] GetComponents<T>() => comps.Where(c => !c.isDestroyed).OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => comps.Where(c => type.IsInstanceOfType(c) && !c.isDestroyed).ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var found = Loop.Walk(this, includeInactive).SelectMany(g => g.comps).FirstOrDefault(c => type.IsInstanceOfType(c) && !c.isDestroyed);
			if (found == null && blankDepth >= 0 && Loop.CanAdd(type)) return AddComponent(type);
			return found;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Loop.Walk(this, includeInactive).SelectMany(g => g.comps).Where(c => !c.isDestroyed).OfType<T>().ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Loop.Walk(this, includeInactive).SelectMany(g => g.comps).Where(c => type.IsInstanceOfType(c) && !c.isDestroyed).ToArray();

		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component GetComponentInParent(Type type)
		{
			for (var t = tr; t != null; t = t.parentT)
				if (t.go.activeInHierarchy)
					foreach (var c in t.go.comps) if (type.IsInstanceOfType(c) && !c.isDestroyed) return c;
			return null;
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var r = new List<T>();
			for (var t = tr; t != null; t = t.parentT)
				if (includeInactive || t.go.activeInHierarchy) r.AddRange(t.go.comps.Where(c => !c.isDestroyed).OfType<T>());
			return r.ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var c in comps.OfType<MonoBehaviour>().ToArray()) any |= Loop.CallByName(c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"SendMessage {methodName} has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var g in Loop.Walk(this, false).ToArray()) foreach (var c in g.comps.OfType<MonoBehaviour>().ToArray()) any |= Loop.CallByName(c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError($"BroadcastMessage {methodName} has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/');
				int i = parts.IndexOf('/');
				var rootName = parts.Substring(0, i);
				foreach (var g in Loop.SceneObjects().Where(g => g.tr.parentT == null && g.name == rootName && g.activeInHierarchy))
				{
					var t = g.tr.Find(parts.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Loop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => Loop.SceneObjects().FirstOrDefault(g => g.tagName == tag && g.activeInHierarchy);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Loop.SceneObjects().Where(g => g.tagName == tag && g.activeInHierarchy).ToArray();
	}
}
