/*
 * A button that opens the life shop popup anchored at its serialized pivot, but only when a
 * PopupCanvas instance exists.
 */
using Welrinor;

public class BuyLifeButton : WelrinorButtonInteractable
{
	public WelrinorPivot pivot;

	protected override void OnClick()
	{
		base.OnClick();
		if (WelrinorSingletonSafe<PopupCanvas>.HasInstance)
		{
			WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP, string.Empty, this.pivot);
		}
	}
}
