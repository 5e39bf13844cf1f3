/*
 * A button that can be switched on and off and that guards against double taps: after a click it
 * stays non-interactable for `time` seconds of real time, then returns to the state IsInteractable
 * last set. The re-enable runs on the persistent WelrinorTween host, so a button hidden by its own
 * click is not left locked. FireClick runs the click from code.
 */
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor button with an interactable state.
	/// </summary>
	public class WelrinorButtonInteractable : WelrinorButtonBase
	{
		/// <summary>
		/// Seconds the button stays locked after a click.
		/// </summary>
		public float time = 1f;

		private bool isInteractable = true;

		/// <summary>
		/// Whether the button takes clicks; false also shows it disabled.
		/// </summary>
		public bool IsInteractable
		{
			get
			{
				return button != null ? button.interactable : isInteractable;
			}
			set
			{
				isInteractable = value;
				if (button != null)
				{
					button.interactable = value;
				}
			}
		}

		protected new virtual void Awake()
		{
			base.Awake();
			if (button != null)
			{
				isInteractable = button.interactable;
			}
		}

		protected new virtual void OnEnable()
		{
			base.OnEnable();
		}

		/// <summary>
		/// Clicks the button from code.
		/// </summary>
		public void FireClick()
		{
			OnClick();
		}

		protected override void OnClick()
		{
			base.OnClick();

			if (time > 0 && button != null)
			{
				var locked = button;
				locked.interactable = false;
				WelrinorSingleton<WelrinorTween>.Instance.Delay(time, () =>
				{
					if (locked != null)
					{
						locked.interactable = isInteractable;
					}
				});
			}
		}
	}
}
