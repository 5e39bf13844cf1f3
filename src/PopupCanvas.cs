/*
 * Holds the shared popups and routes Show requests to them by PopupType. The leaderboard has its
 * own entry point, ShowFBPopup, whose behaviour depends on the Facebook login state. Every popup
 * is deactivated on Start and again on each scene load, so none stays open into a new scene.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.SceneManagement;
using Welrinor.Dalmelix;

public class PopupCanvas : WelrinorSingletonSafe<PopupCanvas>
{
    public enum PopupType
    {
        DIAMOND_SHOP = 0,
        LIFE_SHOP = 1,
        SETTING = 2,

        MOGAS_LEADERBOARD = 3,

        HOW_TO_PLAY = 4,
    }

    public SettingToggle settingUI;
    public PlaneTweener mogasLeaderboardPlane;
    public BuyLifeUI buyLifeUI;

    void Start()
    {
        DisableAll();
        // Removing before adding keeps the scene-loaded handler registered only once.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// source is passed only to the diamond shop; pivot goes to every popup.
    /// </summary>
    public void Show(PopupType popup, string source = "", WelrinorPivot pivot = WelrinorPivot.None)
    {
        ShowPopup(popup, source, pivot);
    }

    public void ShowFBPopup(string source = "", bool highscoreLB = false, int layerOrder = -1)
    {
        // The default of -1 leaves the leaderboard canvas order unchanged.
        if (layerOrder != -1)
        {
            MogasLBCanvas.Instance.SetCanvasOrder(layerOrder);
        }

        if (Dalmelix.Instance.ENABLED)
        {
            // Logged-out players just see the plane. Logged-in players get the plane reset without
            // deactivation, then reopened once the leaderboard content's Show callback runs.
            if (!FacebookManager.Instance.IsLoggedIn)
            {
                mogasLeaderboardPlane.Show();
            }
            else
            {
                //we can't repeat call show...
                mogasLeaderboardPlane.CloseWithoutDisable();
                mogasLeaderboardPlane.GetComponent<MogasLBCanvas>().Show(() =>
                {
                    mogasLeaderboardPlane.Show();
                }, highscoreLB);
            }
        }
    }

    void ShowPopup(PopupType popup, string source, WelrinorPivot pivot)
    {
        switch (popup)
        {
            case PopupType.DIAMOND_SHOP:
                ShopUI.Instance.Show(source, pivot);
                break;

            case PopupType.LIFE_SHOP:
                buyLifeUI.Show(pivot);
                break;

            case PopupType.SETTING:
                settingUI.Show(pivot);
                break;

            // Any type without a case here, including MOGAS_LEADERBOARD and HOW_TO_PLAY, only logs
            // an error; the leaderboard opens through ShowFBPopup instead.
            default:
                WelrinorLog.Error("Invalid popup:" + popup, null);
                break;
        }
    }

    /// <summary>
    /// Animates each popup closed, whereas DisableAll deactivates them at once.
    /// </summary>
    void HideAll()
    {
        buyLifeUI.Close();
        settingUI.Close();
        mogasLeaderboardPlane.Close();
    }

    void DisableAll()
    {
        settingUI.gameObject.SetActive(false);
        buyLifeUI.gameObject.SetActive(false);
        mogasLeaderboardPlane.gameObject.SetActive(false);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        DisableAll();
    }
}
