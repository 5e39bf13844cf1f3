/*
 * Toggles a tweened game-services menu from a button, but only once the login manager reports a
 * connection; a tap while disconnected starts connecting and leaves the menu as it is. isShowing
 * tracks the toggle and is set even when no menu is assigned.
 */
using UnityEngine;
using Welrinor;


public class GooglePlayGamesButton : WelrinorButtonInteractable {

    [SerializeField]
    private TweenMe googleGamesMenu;
    private bool isShowing;

	void Awake () {
        base.Awake();
        // The menu starts hidden, matching isShowing false, so the first connected tap shows it.
        if (googleGamesMenu != null)
        {
            googleGamesMenu.gameObject.SetActive(false);
        }
        isShowing = false;
	}
	
	protected override void OnClick () {
        base.OnClick();
        if (!WelrinorSingleton<LoginManager>.Instance.IsConnected)
        {
            WelrinorSingleton<LoginManager>.Instance.Connect();
        }
        else if (isShowing)
        {
            HideMenu();
        }
        else
        {
            ShowMenu();
        }
	}

    public void HideMenu()
    {
        if (googleGamesMenu != null)
        {
            googleGamesMenu.CloseDisable();
        }
        isShowing = false;
    }

    public void ShowMenu()
    {
        if (googleGamesMenu != null)
        {
            googleGamesMenu.Show();
        }
        isShowing = true;    
    }
}
