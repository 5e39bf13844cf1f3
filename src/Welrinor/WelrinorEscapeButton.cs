/*
 * A close button that the back key also presses: while enabled it is the newest WelrinorEscape
 * target, and Escaped runs its click when the button is interactable.
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor back-key button.
	/// </summary>
	public class WelrinorEscapeButton : WelrinorButtonBase, IEscape
	{
		protected new void OnEnable()
		{
			base.OnEnable();
			WelrinorSingleton<WelrinorEscape>.Instance.Add(this);
		}

		protected new void OnDisable()
		{
			base.OnDisable();
			if (WelrinorSingleton<WelrinorEscape>.HasInstance)
			{
				WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
			}
		}

		void IEscape.Escaped()
		{
			if (button == null || button.interactable)
			{
				OnClick();
			}
		}
	}
}
