// Stand-in for Unity's Transform and RectTransform: hierarchy, sibling order and local/world pose through the parent chain (plain math, no layout).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos;
		Quaternion lrot = Quaternion.identity;
		Vector3 lscale = Vector3.one;

		public Vector3 localPosition { get => lpos; set => lpos = value; }
		public Quaternion localRotation { get => lrot; set => lrot = value; }
		public Vector3 localScale { get => lscale; set => lscale = value; }
		public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => parentT == null ? lpos : parentT.TransformPoint(lpos);
			set => lpos = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? lrot : parentT.rotation * lrot;
			set => lrot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lpos + lrot * Vector3.Scale(lscale, p);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = parentT == null ? p : parentT.InverseTransformPoint(p);
			v = Quaternion.Inverse(lrot) * (v - lpos);
			return new Vector3(Div(v.x, lscale.x), Div(v.y, lscale.y), Div(v.z, lscale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
		public Vector3 InverseTransformVector(Vector3 v) => InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero);

		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : TransformDirection(t); }
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Translate(Vector3 t, Transform relativeTo) { position += relativeTo ? relativeTo.TransformDirection(t) : t; }
		public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			var q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) lrot = lrot * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) lrot = lrot * Quaternion.AngleAxis(angle, axis); else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public bool hasChanged { get; set; }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			if (p != null && p.isDestroyed) p = null;
			if (parentT == p) return;
			for (var a = p; a != null; a = a.parentT) if (a == this) { Debug.LogError("Can't make a transform a child of its own child."); return; }
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			int scene = root.go.sceneHandle;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (p == null) go.sceneHandle = scene;
			if (worldPositionStays)
			{
				rotation = wr;
				position = wp;
				var ps = p == null ? Vector3.one : p.lossyScale;
				lscale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (was != now && go.live) { if (now) Loop.ActivateTree(go); else Loop.DeactivateTree(go); }
		}
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				Transform next = null;
				if (part == "..") next = t.parentT;
				else foreach (var c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) => Find(n);
		public int GetSiblingIndex() => parentT == null ? Loop.RootIndex(this) : parentT.children.IndexOf(this);
		public void SetSiblingIndex(int index)
		{
			if (parentT == null) return;
			var l = parentT.children;
			l.Remove(this);
			l.Insert(Math.Clamp(index, 0, l.Count), this);
		}
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

		internal void CopyPose(Transform o) { lpos = o.lpos; lrot = o.lrot; lscale = o.lscale; }
	}

	public enum Space { World, Self }

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public enum Edge { Left, Right, Top, Bottom }

		Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100, 100);

		Vector2 ParentSize => parentT is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
		Vector2 ParentMin => parentT is RectTransform p ? p.rect.min : -Vector2.Scale(ParentSize, new Vector2(0.5f, 0.5f));
		Vector2 AnchorRef { get { var ps = ParentSize; var a = aMin + Vector2.Scale(aMax - aMin, piv); return ParentMin + Vector2.Scale(ps, a); } }

		public Vector2 anchorMin { get => aMin; set { var ap = anchoredPosition; aMin = value; anchoredPosition = ap; } }
		public Vector2 anchorMax { get => aMax; set { var ap = anchoredPosition; aMax = value; anchoredPosition = ap; } }
		public Vector2 pivot { get => piv; set { var ap = anchoredPosition; piv = value; anchoredPosition = ap; } }
		public Vector2 sizeDelta { get => size; set => size = value; }
		public Vector2 anchoredPosition
		{
			get => (Vector2)localPosition - AnchorRef;
			set { var r = AnchorRef; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { var a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
		}
		public Rect rect
		{
			get
			{
				var s = Vector2.Scale(ParentSize, aMax - aMin) + size;
				return new Rect(-Vector2.Scale(piv, s), s);
			}
		}
		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(size, piv);
			set { var o = value - offsetMin; var ap = anchoredPosition; size -= o; anchoredPosition = ap + Vector2.Scale(o, Vector2.one - piv); }
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(size, Vector2.one - piv);
			set { var o = value - offsetMax; var ap = anchoredPosition; size += o; anchoredPosition = ap + Vector2.Scale(o, piv); }
		}
		public void SetSizeWithCurrentAnchors(Axis axis, float s)
		{
			int i = (int)axis;
			var d = size;
			d[i] = s - ParentSize[i] * (aMax[i] - aMin[i]);
			size = d;
		}
		public void GetLocalCorners(Vector3[] c)
		{
			var r = rect;
			c[0] = new Vector3(r.xMin, r.yMin); c[1] = new Vector3(r.xMin, r.yMax); c[2] = new Vector3(r.xMax, r.yMax); c[3] = new Vector3(r.xMax, r.yMin);
		}
		public void GetWorldCorners(Vector3[] c)
		{
			GetLocalCorners(c);
			for (int i = 0; i < 4; i++) c[i] = TransformPoint(c[i]);
		}
		internal void CopyRect(RectTransform o) { aMin = o.aMin; aMax = o.aMax; piv = o.piv; size = o.size; }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
