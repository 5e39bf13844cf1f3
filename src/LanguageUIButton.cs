/*
 * Opens the language popup when clicked, after the base click handling.
 */
using UnityEngine;
using Welrinor;
using GUIAnimator;

public class LanguageUIButton : WelrinorButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        LanguagePopup.Instance.Show();
    }
}
