/*
 * Button that opens one of three Neverland leaderboards, chosen by the serialized leaderboardType,
 * through the game service manager. When the login manager reports no connection, a click starts a
 * connection instead and opens nothing.
 */
using Welrinor;
using UnityEngine;

public class NLeaderboardButton : WelrinorButtonInteractable
{
    enum LeaderboardType
    {
        Score,
        Time,
        Key
    }
    [SerializeField]
    LeaderboardType leaderboardType;
    protected override void OnClick()
    {
        base.OnClick();
        if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
        {
            if (leaderboardType == LeaderboardType.Score)
                WelrinorSingleton<GameServiceManager>.Instance.ShowNeverlandScoreLeaderboard();
            else if (leaderboardType == LeaderboardType.Time)
                WelrinorSingleton<GameServiceManager>.Instance.ShowNeverlandTimeLeaderboard();
            else if (leaderboardType == LeaderboardType.Key)
                WelrinorSingleton<GameServiceManager>.Instance.ShowNeverlandKeyLeaderboard();
        }
        else
        {
            WelrinorSingleton<LoginManager>.Instance.Connect();
        }
    }
}
