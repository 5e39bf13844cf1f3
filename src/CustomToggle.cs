using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// On/off switch of the settings screen: a click on its Button flips it, shows the on or the off look
/// and reports the new value through onValueChanged (wired in the scene, e.g. to SettingToggle.SetMusicEnable).
/// </summary>
public class CustomToggle : MonoBehaviour
{
	[Serializable]
	public class ToggleEvent : UnityEvent<bool> { }

	public GameObject onState;
	public GameObject offState;
	public ToggleEvent onValueChanged = new ToggleEvent();

	private bool isOn;

	void Awake()
	{
		Button button = GetComponent<Button>();
		if (button == null)
		{
			button = gameObject.AddComponent<Button>();
		}
		button.onClick.AddListener(() => SetToggle(!isOn, true));
	}

	/// <summary>
	/// Shows value; with notify the value is also reported through onValueChanged.
	/// </summary>
	public void SetToggle(bool value, bool notify)
	{
		isOn = value;
		if (onState != null)
		{
			onState.SetActive(value);
		}
		if (offState != null)
		{
			offState.SetActive(!value);
		}
		if (notify)
		{
			onValueChanged.Invoke(value);
		}
	}
}
