/*
 * Keeps the player's best Neverland score, best survival time and running gold-key total in
 * ObscuredPrefs and posts them to game service leaderboards. The values load on Start and again on
 * each pause refresh. After a player connects, cloud values are merged in by keeping the larger of
 * local and cloud, gated by a 48-hour event, and then saved. Each submit method updates the local
 * value, saves it and posts it only when logged in on a non-beta build.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using SA.Common.Pattern;
using UnityEngine;

public class NScoreManager : WelrinorSingleton<NScoreManager>
{
    //Save Key
    public const string HIGH_SCORE_PP = "NeverlandHighScorePP";
    public const string HIGH_TIME_PP = "NeverlandHighTimePP";
    public const string HIGH_KEY_COUNT_PP = "NeverlandKeyCountPP";
    private const string EVENT_HIGH_SCORE = "EventFetchScore";
    public const string HIGH_TIME_PP_RANK = "NScoreManger.NeverlandHighTimeRank";
    public const string HIGH_KEY_COUNT_PP_RANK = "NScoreManger.NeverlandKeyCountRank";


    /// <summary>
    /// Stored as long to match the prefs and leaderboard score types.
    /// </summary>
    public long highScore;
    public long highTime;
    public long highKeyCount;

    public void Initialize()
    {

    }

    private void Start()
    {
        ReadScore();
        // Removing before adding keeps the handler from being registered twice, and the handler
        // also removes itself on its first run.
        UM_GameServiceManager.OnPlayerConnected -= GameServiceDataLoaded;
        UM_GameServiceManager.OnPlayerConnected += GameServiceDataLoaded;
    }

    void GameServiceDataLoaded()
    {
        UM_GameServiceManager.OnPlayerConnected -= GameServiceDataLoaded;
        // The event gates the cloud pull and is re-armed for 48 hours after it.
        if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_HIGH_SCORE, true))
        {
            UM_Score score = Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore("NeverlandScore");
            UM_Score time = Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore("NeverlandSurvivalTime");
            UM_Score key = Singleton<UM_GameServiceManager>.Instance.GetCurrentPlayerScore("NeverlandKey");
            if (score != null)
            {
                long cloudHighScore = score.LongScore;
                WelrinorLog.Info("ScoreManager highScoreCloud = " + cloudHighScore);
                if (highScore < cloudHighScore)
                    highScore = cloudHighScore;
            }

            if (time != null)
            {
                long cloudHighTime = time.LongScore;
                // On iPhone the time leaderboard holds seconds scaled by 1000, so 125000 reads
                // back as 125; SubmitTime applies the same factor going out.
                int platformMultiplyer = Application.platform == RuntimePlatform.IPhonePlayer ? 1000 : 1;
                WelrinorLog.Info("ScoreManager highScoreCloud = " + cloudHighTime);
                cloudHighTime = cloudHighTime / platformMultiplyer;
                if (highTime < cloudHighTime)
                    highTime = (long)cloudHighTime;

            }

            if (key != null)
            {
                long cloudHighKeyCount = key.LongScore;
                WelrinorLog.Info("ScoreManager highKeyCount = " + cloudHighKeyCount);
                if (highKeyCount < cloudHighKeyCount)
                    highKeyCount = (long)cloudHighKeyCount;
            }

            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_HIGH_SCORE, 48);
            SaveScores();
            // Ranks are stored only when all three leaderboard entries came back.
            if (score != null && key != null && time != null)    //Data has been pulled from cloud
            {
                Debug.Log("Saving Ranks");
                SaveRanks(score.Rank, time.Rank, key.Rank);
            }
        }
    }

    /// <summary>
    /// A score not above the stored best is ignored, so an equal score is not posted again.
    /// </summary>
    public void SubmitScore(int score)
    {
        if (score <= highScore)
            return;

        highScore = score;
        SaveScores();
        SubmitToLeaderboard("NeverlandScore", score);
    }

    public void SubmitTime(int time)
    {
        if (time <= highTime)
            return;

        highTime = time;
        SaveScores();
        int platformMultiplyer = Application.platform == RuntimePlatform.IPhonePlayer ? 1000 : 1;
        SubmitToLeaderboard("NeverlandSurvivalTime", time * platformMultiplyer);
    }

    /// <summary>
    /// Unlike score and time this adds up: each run's gold keys go onto the total and the total is
    /// posted, so a total of 12 plus 3 keys posts 15.
    /// </summary>
    public void SubmitKey(int keys)
    {
        highKeyCount += keys;
        SaveScores();
        SubmitToLeaderboard("NeverlandKey", highKeyCount);
    }

    void SubmitToLeaderboard(string leaderboardId, long score)
    {
        if (WelrinorSingleton<LoginManager>.Instance.IsConnected)
        {
            if (WelrinorSingleton<AppVersionReader>.Instance.IsBetaVersion())
            {
                WelrinorLog.Warn("Not submitting Testing score : " + highKeyCount);
                return;
            }
            Singleton<UM_GameServiceManager>.Instance.SubmitScore(leaderboardId, score);
        }
    }

    void ReadScore()
    {
        highScore = ObscuredPrefs.GetLong(HIGH_SCORE_PP, 0);
        highTime = ObscuredPrefs.GetLong(HIGH_TIME_PP, 0);
        highKeyCount = ObscuredPrefs.GetLong(HIGH_KEY_COUNT_PP, 0);
    }

    void SaveScores()
    {
        ObscuredPrefs.SetLong(HIGH_SCORE_PP, highScore);
        ObscuredPrefs.SetLong(HIGH_TIME_PP, highTime);
        ObscuredPrefs.SetLong(HIGH_KEY_COUNT_PP, highKeyCount);
    }

    void SaveRanks(int scoreRank, int timeRank, int keyRank)
    {
        Debug.Log("saving ranks");
        ObscuredPrefs.SetLong(HIGH_TIME_PP_RANK, timeRank);
        ObscuredPrefs.SetLong(HIGH_KEY_COUNT_PP_RANK, keyRank);
    }

    /// <summary>
    /// Reloads the three values from prefs whenever the base pause refresh runs.
    /// </summary>
    protected override void RefreshPause()
    {
        base.RefreshPause();
        ReadScore();
    }
}
