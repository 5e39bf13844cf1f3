using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spin wheel. Initialize arms it with the section the spin must stop on; a tap on its Button then
/// reports onTapDown and onStarted, turns the wheel for spinTime seconds of game time and reports the
/// section once through onFinished. It has to be armed again for the next spin.
/// </summary>
public class LuckyWheel : MonoBehaviour
{
	public int sections = 8;
	public int turns = 5;
	public float spinTime = 4f;

	private Button button;
	private bool armed;
	private bool spinning;
	private int section;
	private Action onTapDown;
	private Action onStarted;
	private Action<int> onFinished;

	private Button SpinButton
	{
		get
		{
			if (button == null)
			{
				button = GetComponent<Button>();
				if (button == null)
				{
					button = gameObject.AddComponent<Button>();
				}
				button.onClick.AddListener(Spin);
			}
			return button;
		}
	}

	void OnEnable()
	{
		SpinButton.interactable = armed && !spinning;
	}

	public void Initialize(int section, Action onTapDown, Action onStarted, Action<int> onFinished)
	{
		if (spinning)
		{
			return;
		}
		this.section = section;
		this.onTapDown = onTapDown;
		this.onStarted = onStarted;
		this.onFinished = onFinished;
		armed = true;
		SpinButton.interactable = true;
	}

	/// <summary>
	/// Enables or disables the tap on the wheel (disabled while its screen closes).
	/// </summary>
	public void ForceButtonStatus(bool status)
	{
		SpinButton.interactable = status;
	}

	private void Spin()
	{
		if (!armed || spinning || !SpinButton.interactable)
		{
			return;
		}
		armed = false;
		spinning = true;
		SpinButton.interactable = false;
		if (onTapDown != null)
		{
			onTapDown();
		}
		if (onStarted != null)
		{
			onStarted();
		}
		StartCoroutine(Turn());
	}

	private IEnumerator Turn()
	{
		float step = 360f / Mathf.Max(1, sections);
		float start = transform.localEulerAngles.z;
		float end = section * step;
		float angle = turns * 360f + Mathf.Repeat(end - start, 360f);
		for (float time = 0f; time < spinTime; time += Time.deltaTime)
		{
			float t = 1f - time / spinTime;
			SetAngle(start + angle * (1f - t * t * t));
			yield return null;
		}
		SetAngle(end);

		Action<int> finished = onFinished;
		onTapDown = null;
		onStarted = null;
		onFinished = null;
		spinning = false;
		if (finished != null)
		{
			finished(section);
		}
	}

	private void SetAngle(float z)
	{
		Vector3 euler = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(euler.x, euler.y, z);
	}
}
