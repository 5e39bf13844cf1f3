// Stand-in for Unity's object copying and scene data: Instantiate copies a GameObject tree with its components' serialized fields;
// the scene filling gives a host-made object's empty serialized fields blank objects, as a scene or prefab would have held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (ReferenceEquals(original, null) || original.isDestroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return CloneAsset(original);
			var map = new Dictionary<Object, Object>();
			var prev = Loop.BeginDefer();
			GameObject copy;
			try
			{
				copy = CopyTree(src, map);
				copy.name = src.name + "(Clone)";
				foreach (var kv in map.ToArray()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
				var t = copy.tr;
				if (pos.HasValue)
				{
					t.SetParent(parent, false);
					t.position = pos.Value;
					t.rotation = rot.Value;
				}
				else if (parent == null) { t.localPosition = src.tr.position; t.localRotation = src.tr.rotation; }
				else if (worldSpace) { t.localPosition = src.tr.position; t.localRotation = src.tr.rotation; t.SetParent(parent, true); }
				else t.SetParent(parent, false);
			}
			finally { Loop.EndDefer(prev); }
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.active = src.active;
			g.blankDepth = src.blankDepth;
			map[src] = g;
			map[src.tr] = g.tr;
			g.tr.CopyPose(src.tr);
			if (src.tr is RectTransform sr && g.tr is RectTransform gr) gr.CopyRect(sr);
			foreach (var c in src.comps.ToArray())
			{
				if (c is Transform || c.isDestroyed) continue;
				var n = Loop.Attach(g, c.GetType());
				if (c is Behaviour b) ((Behaviour)n).isEnabled = b.isEnabled;
				map[c] = n;
			}
			foreach (var child in src.tr.children.ToArray())
			{
				var cg = CopyTree(child.go, map);
				cg.tr.parentT = g.tr;
				g.tr.children.Add(cg.tr);
			}
			return g;
		}

		static Object CloneAsset(Object original)
		{
			Object copy = original is Material m ? new Material(m) : (Object)memberwise.Invoke(original, null);
			copy.NewId();
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject) CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
			return copy;
		}

		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && ((int)f.Attributes & 0x80) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && Array.IndexOf(coreTypes, t) < 0 && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		// Game types copy their serialized fields (as Unity does); engine stand-in types copy all their state.
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in Fields(src.GetType()))
			{
				if (f.IsStatic || f.IsLiteral) continue;
				bool stub = f.DeclaringType.Assembly == engine;
				if (!stub && !IsSerialized(f)) continue;
				var v = f.GetValue(src);
				if (v is UnityEventBase || v is Delegate) { if (f.GetValue(dst) == null && v is UnityEventBase) f.SetValue(dst, Activator.CreateInstance(v.GetType())); continue; }
				if (TryClone(v, map, depth, out var n)) f.SetValue(dst, n);
			}
		}

		static bool TryClone(object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			switch (v)
			{
				case null: return true;
				case Object o: result = map.TryGetValue(o, out var n) ? n : o; return true;
				case string _: return true;
				case Array a:
					{
						var c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
						for (int i = 0; i < a.Length; i++) if (TryClone(a.GetValue(i), map, depth + 1, out var e)) c.SetValue(e, i);
						result = c;
						return true;
					}
			}
			var t = v.GetType();
			if (t.IsValueType) return true;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) l.Add(TryClone(e, map, depth + 1, out var x) ? x : null);
				result = l;
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && depth < 8 && !(v is IEnumerable))
			{
				var c = memberwise.Invoke(v, null);
				CopyFields(v, c, map, depth + 1);
				result = c;
				return true;
			}
			return false;
		}
	}

	internal static class SceneFill
	{
		const int MaxDepth = 6;
		const int Budget = 2000;
		static int made, running;

		internal static GameObject Prefab(string name)
		{
			bool prev = Loop.assetMode;
			Loop.assetMode = true;
			try { return new GameObject(name) { blankDepth = 0 }; }
			finally { Loop.assetMode = prev; }
		}

		internal static Object BlankAsset(Type type, string name)
		{
			Object o;
			if (type == typeof(Sprite)) o = Sprite.Blank(name);
			else if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(2, 2);
			else if (type == typeof(Material)) o = new Material((Shader)null);
			else if (type.IsAbstract || type == typeof(Object) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)) return null;
			else
			{
				try { o = (Object)Activator.CreateInstance(type, true); }
				catch (Exception) { return null; }
			}
			o.name = name;
			return o;
		}

		// Fills the empty serialized fields of a component (or a [Serializable] object inside it) declared by game types.
		internal static void Fill(object target, int depth) => Fill(target, depth, (target as Component)?.gameObject, 0);

		static void Fill(object target, int depth, GameObject owner, int nest)
		{
			if (running++ == 0) made = 0;
			try
			{
				foreach (var f in Cloner.Fields(target.GetType()))
				{
					if (f.DeclaringType.Assembly == typeof(Object).Assembly || !Cloner.IsSerialized(f)) continue;
					var cur = f.GetValue(target);
					if (cur != null && !(cur is Object uo && !uo)) continue;
					var v = Blank(f.FieldType, f.Name, depth, owner, nest);
					if (v != null) f.SetValue(target, v);
				}
			}
			finally { running--; }
		}

		static object Blank(Type t, string name, int depth, GameObject owner, int nest)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (depth >= MaxDepth || made >= Budget) return null;
				if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				{
					if (owner == null || (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t) && !Loop.CanAdd(t))) return null;
					// A reference to a game component that the object or a parent holds is that one, as in the scene.
					if (typeof(Component).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly)
						for (var a = owner.transform; a != null; a = a.parentT)
							foreach (var c in a.gameObject.comps) if (t.IsInstanceOfType(c)) return c;
					made++;
					var g = Child(owner, name);
					g.blankDepth = depth + 1;
					if (t == typeof(GameObject)) return g;
					if (typeof(Transform).IsAssignableFrom(t)) return g.tr;
					return Loop.AddComponent(g, t, depth + 1);
				}
				if (typeof(ScriptableObject).IsAssignableFrom(t))
				{
					if (t.IsAbstract) return null;
					made++;
					var so = (ScriptableObject)Activator.CreateInstance(t, true);
					so.name = name;
					Fill(so, depth + 1, owner, nest);
					return so;
				}
				made++;
				return BlankAsset(t, name);
			}
			if (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && nest < 6 && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var o = Activator.CreateInstance(t);
				Fill(o, depth, owner, nest + 1);
				return o;
			}
			return null;
		}

		static GameObject Child(GameObject owner, string name)
		{
			bool prev = Loop.assetMode;
			Loop.assetMode = owner.isAsset;
			try
			{
				var g = new GameObject(name);
				g.tr.SetParent(owner.tr, false);
				return g;
			}
			finally { Loop.assetMode = prev; }
		}
	}
}
