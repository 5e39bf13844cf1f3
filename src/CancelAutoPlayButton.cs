/*
 * Clicking clears LevelSelectController.NeedShowPlayDialog after the base click handling.
 */
using Welrinor;

public class CancelAutoPlayButton : WelrinorButtonInteractable
{
	protected override void OnClick()
	{
		base.OnClick();
		LevelSelectController.NeedShowPlayDialog = false;
	}
}
