/*
 * A button that, after the base click handling, opens the diamond shop popup only when a
 * PopupCanvas instance exists.
 */
using System;
using Welrinor;

[Obsolete("to deprecate")]
public class BuyDiamondButton : WelrinorButtonInteractable
{
	protected override void OnClick()
	{
		base.OnClick();
		if (WelrinorSingletonSafe<PopupCanvas>.HasInstance)
		{
			WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, string.Empty, WelrinorPivot.None);
		}
	}
}
