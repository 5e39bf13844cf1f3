/*
 * Opens the Facebook leaderboard popup while this object is enabled and closes it on disable. The
 * popup can be made to wait for friend permission and for a delay. Check runs on enable and again
 * on each FacebookManager.OnLogin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor;
using UnityEngine.Profiling;

public class ShowMogasLeaderboard : MonoBehaviour
{
    public bool showOnlyIfFBConnected;
    public int sortingOrder = 8;
    public float addDelay;
    public bool showHighscoreLB = false;
    /// <summary>
    /// Id of the pending delayed show, kept so OnDisable can cancel it.
    /// </summary>
    private int? tweenId;

    private void OnEnable()
    {
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
        Check();
    }

    private void Check()
    {
        if (!showOnlyIfFBConnected || WelrinorSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions)
        {
            if (addDelay > 0)
            {
                // The delayed call is bound to this GameObject. After addDelay seconds it shows
                // the popup.
                tweenId = LeanTween.delayedCall(gameObject, addDelay, () => { ShowNow(); }).id;
            }
            else
            {
                ShowNow();
            }
        }
    }

    private void ShowNow()
    {
        // Does nothing when no PopupCanvas exists. Otherwise it passes the active scene name, the
        // highscore flag and sortingOrder (8 by default).
        if (WelrinorSingletonSafe<PopupCanvas>.HasInstance)
            WelrinorSingletonSafe<PopupCanvas>.Instance.ShowFBPopup(SceneManager.GetActiveScene().name,showHighscoreLB,sortingOrder);
    }
    private void OnDisable()
    {
        FacebookManager.OnLogin -= Check;
        if (tweenId.HasValue)
        {
            LeanTween.cancel(tweenId.Value);
        }
        // Closes the leaderboard panel on disable, whether or not this object opened it.
        if (WelrinorSingletonSafe<PopupCanvas>.HasInstance)
            WelrinorSingletonSafe<PopupCanvas>.Instance.mogasLeaderboardPlane.Close();
    }
}
