/*
 * Hides itself on enable when login is disabled; a click opens the achievements screen when
 * connected and otherwise only starts a connection.
 */
using UnityEngine;

public class AchievementsButton : Welrinor.WelrinorButtonBase
{
    void OnEnable()
    {
        base.OnEnable();

        if(!Welrinor.WelrinorSingleton<LoginManager>.Instance.IsEnabled)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

    protected override void OnClick()
    {
        base.OnClick();

        if(Welrinor.WelrinorSingleton<LoginManager>.Instance.IsConnected)
        {
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.ShowAchievementsUI();
        }
        else
        {
            Welrinor.WelrinorSingleton<LoginManager>.Instance.Connect();
        }
    }
}
