/*
 * Welcome popup whose enter action refreshes the tourney button's status, opens the name change
 * popup and closes itself through the content's PlaneTweener; Show only reactivates the content.
 */
using UnityEngine;
using FF9.UI;
using Welrinor;

/// <summary>
/// Welcome tourney popup
/// </summary>
public class TourneyWelcomPopupView : MonoBehaviour
{
    public NameChangeView NameChangePopup;
    public TourneyButton TourneyButton;
    public GameObject PopupContent;

    public void OnEnterClick()
    {
        TourneyButton.CheckTourneyStatus();
        ShowEnterNamePopup();
    }

    private void ShowEnterNamePopup()
    {
        NameChangePopup.Show();
        Hide();
    }

    public void Show()
    {
        PopupContent.SetActive(true);
    }

    public void Hide()
    {
        PopupContent.GetComponent<PlaneTweener>().Close();
    }
}
