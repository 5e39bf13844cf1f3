/*
 * A settings button whose icon and label follow the current scene. In a game it shows the first
 * icon and a quit label; anywhere else it shows the second icon and a back label. On click, it
 * loads the menu scene from the map, quits home through GameSceneController from a game, and
 * otherwise logs an error.
 */
using Welrinor;
using UnityEngine;

public class SettingExitButton : WelrinorButtonInteractable
{
    [SerializeField]
    private WelrinorText buttonText;

    /// <summary>
    /// Needs at least two entries: index 0 is the in-game icon and index 1 the other.
    /// </summary>
    [SerializeField]
    private GameObject[] icons;
    
    private void OnEnable()
    {
        base.OnEnable();
        if(Welrinor.Constants.Levels.IsGame())
        {
            icons[0].SetActive(true);
            icons[1].SetActive(false);
            buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_QUIT_GAME));
        }
        else
        {
            icons[0].SetActive(false);
            icons[1].SetActive(true);
            buttonText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_BACK));
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        if(Welrinor.Constants.Levels.IsMap())
        {
            WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(Welrinor.Constants.Levels.MenuScene());
        }
        else if(Welrinor.Constants.Levels.IsGame())
        {
            if(WelrinorSingletonScene<GameSceneController>.HasInstance)
            {
                WelrinorSingletonScene<GameSceneController>.Instance.QuitAndGoHome();
            }
        }
        else
        {
            Debug.LogError("ExitButtonPressed nowhere?");
        }
    }
}
