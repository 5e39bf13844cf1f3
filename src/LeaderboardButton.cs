/*
 * Opens the high-score leaderboard when the game service is connected; otherwise it starts a
 * connection instead.
 */
using Welrinor;
using UnityEngine;

public class LeaderboardButton : WelrinorButtonInteractable
{
    protected override void OnClick()
    {
        base.OnClick();
        if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
            WelrinorSingleton<GameServiceManager>.Instance.ShowLeaderboardHighScoreUI();
        else
            WelrinorSingleton<LoginManager>.Instance.Connect();
    }
}
