/*
 * Tracks how many shots the player spends on a level and turns level start, continue, booster and
 * finish moments into analytics hits. LevelStarted must run first, since it resets the counters
 * and stores the level number that every later hit reads. PhaseFinished sets the phase label used
 * by continue events, and BallShooted and BoostUsed grow the shot count that LevelFinished
 * reports. Continue, level-up and booster hits go out only on pay-wall levels.
 */
using Welrinor;
using UnityEngine;

public class LevelPlayMonitor : WelrinorSingleton<LevelPlayMonitor>
{
    /// <summary>
    /// Event category for the win, level-up and lose hits sent by LevelFinished.
    /// </summary>
    const string CATEGORY = "LevelMonitor";

    int myBallCount;
    int myLevelNum;

    int phaseBallCount;
    int currentPhase;

    const int BOOST_BALLS_ADDITION = 3;

    public LevelPlayMonitor()
    {
    }

    /// <summary>
    /// Only levels 1 to 6000 reach the local, ValbeNex and screen reporting. A Neverland level
    /// sends its own "Started" hit instead, and any other number sends nothing here. The pay-wall
    /// check is separate, so one level can produce both hits.
    /// </summary>
    public void LevelStarted(int level, int bubbles)
    {
        /// Reset counter
        myBallCount = 0;
        myLevelNum = level;
        phaseBallCount = 0;
        currentPhase = 0;

        if (level <= 6000 && level > 0)
        {
            /// send data for level
            LocalAnalytics.Instance.ReportLevelPlay(level);
            ValbeNex.ValbeNexbaseAnalytics.SendLevelStartHit(level);
            WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SetScreen(GetScreenName(level));
        }
        else if (GlobalData.IsNeverlandLevel(level))
        {
            WelrinorGoogleAnalytics.Client.SendEventHit("Neverland", "Started", string.Empty, -1, null, null, GetScreenName(level));
        }

        if (GlobalData.IsPayWallLevel(myLevelNum))
        {
            Debug.Log("Rigged Phase started with [" + bubbles + "] balls");
            /// log data for realized balls
            WelrinorGoogleAnalytics.Client.SendEventHit("RigPhaseBalls", "Level_" + myLevelNum, "Phase_Started", bubbles, null, null, GetScreenName(myLevelNum));
        }
    }

    /// <summary>
    /// Neverland levels share one screen name, and every other level gets its number; for example,
    /// level 12 gives "Game-12".
    /// </summary>
    public string GetScreenName(int level)
    {
        if (GlobalData.IsNeverlandLevel(level))
        {
            return "Neverland";
        }

        return "Game-" + level;
    }

    public void PhaseFinished(int phase)
    {
        /// Reset counter
        phaseBallCount = 0;
        // Stored only as a label: continue events sent after this carry "Phase_" plus this number.
        currentPhase = phase;
    }

    public void LevelUpUsed(int actualPrice)
    {
        SendContinueEvent("LevelUp", actualPrice);
    }

    public void ContinueShown(int coinPrice)
    {
        SendContinueEvent("ContinueShow", coinPrice);
    }

    public void ContinueDeclined(int coinPrice)
    {
        SendContinueEvent("ContinueDeclined", coinPrice);
    }

    public void ContinuePurchased(int coinPrice)
    {
        SendContinueEvent("ContinuePurchased", coinPrice);
    }

    public void ContinuedByVideo(int balls)
    {
        SendContinueEvent("ContinueByVideo", balls);
    }

    public void ContinuedByStarterPack(int numberOfContinues)
    {
        SendContinueEvent("ContinueStarter", numberOfContinues);
    }

    /// <summary>
    /// Shared by all continue and booster reports. The value's meaning depends on the caller: a
    /// coin price, a ball count or a number of continues. Nothing is sent unless the current level
    /// is a pay-wall level.
    /// </summary>
    void SendContinueEvent(string action, int value)
    {
        if (GlobalData.IsPayWallLevel(myLevelNum))
        {
            WelrinorGoogleAnalytics.Client.SendEventHit("PayWall_" + myLevelNum, "Phase_" + currentPhase, action, value, null, null, GetScreenName(myLevelNum));
        }
    }

    /// <summary>
    /// Neverland levels are not reported at finish. A win with level-up is reported as "LevelUp"
    /// with value -1 instead of the shot count, while a plain win or a loss carries the shot count
    /// with boost equivalents included. The star rating sent to ValbeNex comes from the given
    /// score, not the saved best.
    /// </summary>
    public void LevelFinished(bool won, bool usedLevelUp, int score)
    {
        if (GlobalData.IsNeverlandLevel(myLevelNum))
        {
            return;
        }

        string result = "Lose";
        if (won)
        {
            result = "Win";
            if (usedLevelUp)
            {
                result = "LevelUp";
            }
        }

        ValbeNex.ValbeNexbaseAnalytics.SendLevelMonitorHit(myLevelNum, myBallCount, score, result, LevelPlayerPrefs.GetStar(myLevelNum, score));

        string levelString = myLevelNum.ToLevelString();
        if (GlobalData.IsNeverlandLevel(myLevelNum))
        {
            levelString = "Neverland";
        }

        string screenName = GetScreenName(myLevelNum);

        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SetScreen(screenName);

        if (won && !usedLevelUp)
        {
            WelrinorGoogleAnalytics.Client.SendEventHit(CATEGORY, "Win", levelString, myBallCount, null, null, screenName);
        }
        else if (won && usedLevelUp)
        {
            WelrinorGoogleAnalytics.Client.SendEventHit(CATEGORY, "LevelUp", levelString, -1, null, null, screenName);
        }
        else
        {
            WelrinorGoogleAnalytics.Client.SendEventHit(CATEGORY, "Lose", levelString, myBallCount, null, null, screenName);
        }
    }


    public void BallShooted()
    {
        ++myBallCount;
        ++phaseBallCount;
    }

    public void BoostUsed(BoostType boost)
    {
        SendContinueEvent(string.Format("Booster_{0}", boost), 1);
        int equivalentBalls = GetBoostEquivalentBalls(boost);
        // A boost adds its equivalent to both counters, so the reported shot count treats one Bomb
        // like three extra shots.
        myBallCount += equivalentBalls;
        phaseBallCount += equivalentBalls;
    }

    private int GetBoostEquivalentBalls(BoostType boost)
    {
        // Bomb and Magic count as 3 shots, Fireball and Snake as 4, and any other boost type adds
        // nothing.
        switch (boost)
        {
            case BoostType.Bomb:
            case BoostType.Magic:
                return BOOST_BALLS_ADDITION + 0;
            case BoostType.Fireball:
            case BoostType.Snake:
                return BOOST_BALLS_ADDITION + 1;
            default:
                return 0;
        }
    }
}
