/*
 * Shows a short text for a while and then hides it. It sits in the first scene; a new text
 * replaces the one showing and restarts the time, which runs in real time so a paused game
 * still hides it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	/// <summary>
	/// Welrinor toast.
	/// </summary>
	public class WelrinorToast : WelrinorSingletonSafe<WelrinorToast>
	{
		private const float DEFAULT_TIME = 2f;

		private WelrinorText toastText;
		private Coroutine hiding;

		/// <summary>
		/// Whether a toast is showing.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return toastText != null && toastText.gameObject.activeSelf;
			}
		}

		/// <summary>
		/// Shows message for time seconds.
		/// </summary>
		public void Show(string message, float time = DEFAULT_TIME)
		{
			if (toastText == null)
			{
				var go = new GameObject("Toast");
				go.transform.SetParent(transform, false);
				go.AddComponent<Text>();
				toastText = go.AddComponent<WelrinorText>();
			}

			toastText.gameObject.SetActive(true);
			toastText.Set(message);
			WelrinorLog.Info("Toast: " + message);

			if (hiding != null)
			{
				StopCoroutine(hiding);
			}
			hiding = StartCoroutine(HideAfter(time));
		}

		/// <summary>
		/// Shows message in the studio's toast style, for time seconds.
		/// </summary>
		public void ShowWelrinor(string message, float time)
		{
			Show(message, time);
		}

		private IEnumerator HideAfter(float time)
		{
			yield return new WaitForSecondsRealtime(time);
			toastText.gameObject.SetActive(false);
			hiding = null;
		}
	}
}
