// Stand-in for Unity's UnityEngine.UI selectables (no navigation, no visuals): Selectable, Button, Toggle, Slider, InputField, Dropdown.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[System.Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		[SerializeField] private bool m_Interactable = true;
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public Transition transition { get; set; } = Transition.ColorTint;
		public SpriteState spriteState { get; set; }

		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[System.Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] private bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		[System.Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		private float m_Value;
		public float value { get { return m_Value; } set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class InputField : Selectable
	{
		[SerializeField] private string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}

	public class Dropdown : Selectable
	{
		[System.Serializable] public class OptionData { public string text; }
		[System.Serializable] public class DropdownEvent : UnityEvent<int> { }
		[SerializeField] private List<OptionData> m_Options = new List<OptionData>();
		private int m_Value;
		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }
		public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
		public int value { get { return m_Value; } set { int v = Mathf.Clamp(value, 0, Mathf.Max(0, m_Options.Count - 1)); if (m_Value == v) return; m_Value = v; onValueChanged.Invoke(v); } }
	}
}
