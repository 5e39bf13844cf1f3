/*
 * A persistent singleton used as a coroutine host, so code that is not a MonoBehaviour, or is
 * about to be disabled, can still schedule delayed callbacks and UI fades. Delay and
 * ButtonInteractable wait in unscaled real time, while the CanvasGroup fade follows scaled
 * Time.time; DelayFrame and DelayEndFrame wait for the next frame or for the end of the current
 * one. Every coroutine runs on this object, so it survives scene loads but ends if this object is
 * destroyed.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	public class WelrinorTween : WelrinorSingleton< WelrinorTween >
	{
		private Coroutine fadeCoroutine;

		/// <summary>
		/// Button the interactable.
		/// </summary>
		/// <param name="button">Button.</param>
		/// <param name="time">Time.</param>
		public void ButtonInteractable(Button button, float time = 1f)
		{
			if (button != null)
			{
				// The button is disabled at once and re-enabled by DelayCor after the given time;
				// both null checks cover a button destroyed in between, which Unity reports as
				// null.
				button.interactable = false;
			}
			StartCoroutine(DelayCor(time, delegate
				{
					if (button != null)
					{
						button.interactable = true;
					}
				}));
		}
		/// <summary>
		/// Initialize this instance.
		/// </summary>
		public void Initialize()
		{

		}
		/// <summary>
		/// Delay the specified delay and toAct.
		/// </summary>
		/// <param name="delay">Delay.</param>
		/// <param name="toAct">To act.</param>
		public void Delay(float delay, Action toAct)
		{
			StartCoroutine(DelayCor(delay, toAct));
		}
		/// <summary>
		/// Delays the cor.
		/// </summary>
		/// <returns>The cor.</returns>
		/// <param name="delay">Delay.</param>
		/// <param name="onComplete">On complete.</param>
		private IEnumerator DelayCor(float delay, Action onComplete)
		{
			// A realtime wait, so the callback still fires while timeScale is 0.
			yield return new WaitForSecondsRealtime(delay);

			if (onComplete != null)
			{
				onComplete();
			}
		}
		/// <summary>
		/// Enables the button.
		/// </summary>
		/// <returns>The button.</returns>
		/// <param name="button">Button.</param>
		/// <param name="delay">Delay.</param>
		private IEnumerator EnableButton(Button button, float delay)
		{
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - start < delay)
			{
				yield return null;
			}

		}
		/// <summary>
		/// Crosses the fade alpha coroutine.
		/// </summary>
		/// <returns>The fade alpha coroutine.</returns>
		/// <param name="cg">Cg.</param>
		/// <param name="targetAlpha">Target alpha.</param>
		/// <param name="time">Time.</param>
		private IEnumerator CrossFadeAlphaCoroutine(CanvasGroup cg, float targetAlpha, float time)
		{
			// The start alpha is captured once, so the fade is linear from it to the target: 1 to
			// 0 over 2 seconds gives 0.5 after one second.
			float start = Time.time;
			float startingAlpha = cg.alpha;
			float normalisedTime;
			do
			{
				// Clamping to 1 makes the last step set targetAlpha, and reaching 1 is what ends
				// the loop; the body always runs at least once and then yields a
				// frame.
				normalisedTime = Mathf.Clamp((Time.time - start) / time, 0, 1);

				if (cg != null)
				{
					cg.alpha = Mathf.Lerp(startingAlpha, targetAlpha, normalisedTime);
				}
				yield return null;
			}
			while (cg != null && normalisedTime < 1);
		}
		/// <summary>
		/// Crosses the fade alpha.
		/// </summary>
		/// <param name="cg">Cg.</param>
		/// <param name="target">Target.</param>
		/// <param name="time">Time.</param>
		public void CrossFadeAlpha(CanvasGroup cg, float target = 0, float time = 1f)
		{
			if (cg != null)
			{
				Stop();
				fadeCoroutine = StartCoroutine(CrossFadeAlphaCoroutine(cg, target, time));
			}
		}
		/// <summary>
		/// Sets the alpha.
		/// </summary>
		/// <param name="go">Go.</param>
		/// <param name="target">Target.</param>
		public void SetAlpha(GameObject go, float target)
		{
			if (go == null)
			{
				return;
			}
			Graphic[] graphicsArray = go.GetComponentsInChildren<Graphic>();

			foreach (Graphic gra in graphicsArray)
			{
				// Sets alpha instantly on every Graphic under go while keeping its RGB;
				// GetComponentsInChildren without includeInactive skips inactive children.
				gra.color = new Color(gra.color.r, gra.color.g, gra.color.b, target);
			}
		}
		/// <summary>
		/// Crosses the fade alpha.
		/// </summary>
		/// <param name="gameObject">Game object.</param>
		/// <param name="target">Target.</param>
		/// <param name="animationTime">Animation time.</param>
		public void CrossFadeAlpha(GameObject gameObject, float target, float animationTime)
		{
			Graphic[] graphicsArray = gameObject.GetComponentsInChildren<Graphic>();
			foreach (Graphic gra in graphicsArray)
			{
				// Graphic.CrossFadeAlpha tweens the CanvasRenderer's alpha rather than color.a,
				// and false makes it follow scaled time, so this and SetAlpha act on separate
				// values that multiply together.
				gra.CrossFadeAlpha(target, animationTime, false);
			}
		}
		/// <summary>
		/// Stop this instance.
		/// </summary>
		public void Stop()
		{
			StopCoroutine("CrossFadeAlphaCoroutine");
			if (fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
				fadeCoroutine = null;
			}
		}
		/// <summary>
		/// Delays the frame.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public void DelayFrame(Action onComplete)
		{
			StartCoroutine(DelayFrameCor(onComplete));
		}
		/// <summary>
		/// Delays the end frame.
		/// </summary>
		/// <param name="onComplete">On complete.</param>
		public void DelayEndFrame(Action onComplete)
		{
			StartCoroutine(DelayEndFrameCor(onComplete));
		}
		/// <summary>
		/// Delays the frame cor.
		/// </summary>
		/// <returns>The frame cor.</returns>
		/// <param name="onComplete">On complete.</param>
		private IEnumerator DelayFrameCor(Action onComplete)
		{
			// Resumes after one frame has passed.
			yield return null;

			if (onComplete != null)
			{
				onComplete();
			}
		}
		/// <summary>
		/// Delays the end frame cor.
		/// </summary>
		/// <returns>The end frame cor.</returns>
		/// <param name="onComplete">On complete.</param>
		private IEnumerator DelayEndFrameCor(Action onComplete)
		{
			// Resumes after all cameras and GUI for this frame have rendered.
			yield return new WaitForEndOfFrame();
			onComplete();
		}
	}
}
