// Stand-in for Unity's UnityEngine.UI layout, scrolling and canvas components (no layout pass): they keep their settings; ScrollRect moves its content on drag.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour { }
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 spacing { get; set; } }
	public class LayoutElement : UIBehaviour { public bool ignoreLayout { get; set; } }
	public class ContentSizeFitter : UIBehaviour { }
	public class Mask : UIBehaviour { }
	public class CanvasScaler : UIBehaviour { public Vector2 referenceResolution { get; set; } = new Vector2(800, 600); }
	public class GraphicRaycaster : UIBehaviour { }

	public class Scrollbar : Selectable
	{
		[System.Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		private float m_Value;
		public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		[System.Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		[SerializeField] private RectTransform m_Content;
		[SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		private Vector2 m_Normalized = new Vector2(0, 1);
		public RectTransform content { get { return m_Content; } set { m_Content = value; } }

		// A scroll view placed without its content gets an empty content panel, as the scene would hold one.
		protected override void Awake()
		{
			base.Awake();
			if (m_Content == null)
			{
				var go = new GameObject("Content");
				go.transform.SetParent(transform, false);
				m_Content = (RectTransform)go.transform;
			}
		}
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public Vector2 velocity { get; set; }
		public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public Vector2 normalizedPosition { get { return m_Normalized; } set { SetNormalized(value); } }
		public float horizontalNormalizedPosition { get { return m_Normalized.x; } set { SetNormalized(new Vector2(value, m_Normalized.y)); } }

		private void SetNormalized(Vector2 value)
		{
			if (value == m_Normalized) return;
			m_Normalized = value;
			m_OnValueChanged.Invoke(value);
		}

		public void StopMovement() { velocity = Vector2.zero; }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { Move(eventData.delta); }
		public virtual void OnScroll(PointerEventData eventData) { Move(eventData.delta); }

		private void Move(Vector2 delta)
		{
			if (!IsActive() || m_Content == null) return;
			if (!horizontal) delta.x = 0;
			if (!vertical) delta.y = 0;
			if (delta == Vector2.zero) return;
			m_Content.anchoredPosition += delta;
			m_OnValueChanged.Invoke(m_Normalized);
		}
	}
}
