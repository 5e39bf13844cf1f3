// Stand-in for Unity's Component, Behaviour and MonoBehaviour: forwarding to the GameObject, enabled, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] internal static GameObject constructingFor;
		internal GameObject go;

		public Component() { go = constructingFor; }

		internal override string GetName() => go != null ? go.name : base.GetName();
		internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }
		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.CompareTag(t);

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public bool TryGetComponent<T>(out T c) => go.TryGetComponent(out c);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public void GetComponents<T>(List<T> results) => go.GetComponents(results);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);
		public Component GetComponentInChildren(Type type, bool includeInactive) => go.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => go.GetComponentsInChildren(includeInactive, results);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public Component GetComponentInParent(Type type) => go.GetComponentInParent(type);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool awoken, isOn, started;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && go != null && go.live && awoken && go.activeInHierarchy && !isDestroyed)
				{
					if (value) Loop.Enable(mb); else Loop.Disable(mb);
				}
			}
		}
		public bool isActiveAndEnabled => this is MonoBehaviour ? isOn : isEnabled && go != null && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal Action cbUpdate, cbLateUpdate, cbOnGUI;
		internal bool cbReady;

		public bool useGUILayout { get; set; } = true;
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (isDestroyed || go == null || !go.activeInHierarchy || !go.live)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Loop.FindMethod(GetType(), methodName, value == null ? -1 : 1);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			var c = StartCoroutine(e);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Coroutine.all.Where(c => c.owner == this && c.root == routine).ToArray()) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (var c in Coroutine.all.Where(c => c.owner == this && c.methodName == methodName).ToArray()) c.Stop(); }
		public void StopAllCoroutines() => Coroutine.StopAll(this);

		public void Invoke(string methodName, float time) => Loop.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Loop.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Loop.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Loop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => Loop.invokes.Any(i => i.owner == this);
		public bool IsInvoking(string methodName) => Loop.invokes.Any(i => i.owner == this && i.method == methodName);
	}
}
