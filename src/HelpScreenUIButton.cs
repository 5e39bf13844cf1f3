/*
 * Button that opens the help screen at its configured tab when clicked.
 */
using Welrinor;
using UnityEngine;

public class HelpScreenUIButton : WelrinorButtonInteractable
{
	public HelpScreenUI.TabType tab;

	protected override void OnClick ()
	{
		base.OnClick ();
		WelrinorSingletonSafe<HelpScreenUI>.Instance.Show (tab);
	}
}
