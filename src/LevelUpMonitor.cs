/*
 * Keeps a saved count of how many times each level has been started and turns it into two results:
 * whether the level-up offer may appear, and how many extra balls a stuck player gets. The map
 * lives in memory and is written to ObscuredPrefs as JSON after every start, so Initialize should
 * run before the first LevelStarted to load earlier counts. Extra balls add a play-count award
 * chosen by the remote strategy id, a churn award for predicted churners on levels up to 2000, and
 * an award from the skill profiler.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;
using System.Collections.Generic;
using ValbeNex;
using System;

public class LevelUpMonitor : WelrinorSingleton<LevelUpMonitor>
{
    private const string PP_KEY = "LevelMonitorKey";
    /// <summary>
    /// Maps a level number to its number of starts. A level never started has no entry and reads as
    /// 0.
    /// </summary>
    private Dictionary<int, int> levelToPlayCountMap = new Dictionary<int, int>();

    public LevelUpMonitor()
        : base()
    { }


    /// <summary>
    /// Writes an empty map on a fresh install so the following read always finds the key. Otherwise
    /// the saved counts replace the in-memory map.
    /// </summary>
    public void Initialize()
    {
        if (!ObscuredPrefs.HasKey(PP_KEY))
        {
            levelToPlayCountMap = new Dictionary<int, int>();
            SaveMap();
        }

        ReadMap();
    }

    public void LevelStarted(int levelNum)
    {
        if (levelToPlayCountMap.ContainsKey(levelNum))
        {
            levelToPlayCountMap[levelNum]++;
        }
        else
        {
            levelToPlayCountMap.Add(levelNum, 1);
        }
        // Saved on every start rather than batched.
        SaveMap();
    }


    /// <summary>
    /// Required starts are 3 up to level 30, 2 up to level 100 and 1 beyond, and 1 for any player
    /// who has spent at least 5 dollars in purchases. Level 50 played twice shows the offer; level
    /// 20 played twice does not.
    /// </summary>
    public bool CheckLevelUpPopup(int levelNum)
    {
        bool shouldShowLevelUp = false;

        int maxPlayCountToShowLevelUp = 3;

        if (levelNum <= 30)
        {
            maxPlayCountToShowLevelUp = Math.Min(maxPlayCountToShowLevelUp, 3);
        }
        else if (levelNum <= 100)
        {
            maxPlayCountToShowLevelUp = Math.Min(maxPlayCountToShowLevelUp, 2);
        }
        else
        {
            maxPlayCountToShowLevelUp = Math.Min(maxPlayCountToShowLevelUp, 1);
        }

        if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 5)
        {
            maxPlayCountToShowLevelUp = Math.Min(maxPlayCountToShowLevelUp, 1);
        }

        int mylevelPlayCount = GetPlayCount(levelNum);
        shouldShowLevelUp = mylevelPlayCount >= maxPlayCountToShowLevelUp;
        if (shouldShowLevelUp) {
            WelrinorLog.Info("Will show level up now as user have played : " + mylevelPlayCount);
        }
        return shouldShowLevelUp;
    }


    public int GetPlayCount(int levelNum)
    {
        if (levelToPlayCountMap.ContainsKey(levelNum))
        {
            return levelToPlayCountMap[levelNum];
        }
        return 0;
    }

    /// <summary>
    /// Level 500 started 5 times under the default strategy, with the churn award off, gets 5 from
    /// the play-count award plus the skill profiler's value.
    /// </summary>
    public int GetExtraBalls(int level)
    {
        int playCount = GetPlayCount(level);
        int skillProfilerAward = WelrinorSkillProfiler.Instance.GetExtraSkillBalls(level);
        int extraChurnBalls = 0;
        if (level <= 2000)
        {
            extraChurnBalls = GetExtraChurnBalls(playCount);
        }
        int levelUpBonus = GetBonusBallExperiment(level, playCount);

        return levelUpBonus + extraChurnBalls + skillProfilerAward;
    }
    
    private int GetBonusBallExperiment(int level, int playCount)
    {
        // Strategy ids 2, 4, 5 and 6 select a specific curve or router. Any other id falls back to
        // the 5-at-4 curve.
        long strategyID = ValbeNexConfig.LEVELUP_STRATEGY_ID;
        switch (strategyID)
        {
            case 2:
                return GetBonusAward4At2(playCount);
            case 4:
                return GetBonusAward4at3(playCount);
            case 5:
                return GetBonusPayRouter(level, playCount);
            case 6:
                return GetBonusPayLevelRouter(level, playCount);
            default:
                return GetBonusAward5at4(playCount);
        }
    }

    /// <summary>
    /// Spending or level alone lifts a player into a tier, checked from the highest tier down.
    /// Level 2500 with nothing spent uses the 5-at-4 curve, and 100 dollars spent on level 10 uses
    /// 5-at-5.
    /// </summary>
    private int GetBonusPayLevelRouter(int level, int playCount)
    {
        if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 100 || level >= 3000)
        {
            return GetBonusAward5at5(playCount);
        }
        else if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 50 || level >= 2000)
        {
            return GetBonusAward5at4(playCount);
        }
        else if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 20 || level >= 1000)
        {
            return GetBonusAward4at3(playCount);
        }
        else
        {
            return GetBonusAward4At2(playCount);
        }
    }

    /// <summary>
    /// The same kind of tiers, chosen by spending only, topping out at the 5-at-4 curve.
    /// </summary>
    private int GetBonusPayRouter(int level, int playCount)
    {
        if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 100)
        {
            return GetBonusAward5at4(playCount);
        }
        else if (LocalAnalytics.Instance.GetDollarsInAppPurchase() >= 20)
        {
            return GetBonusAward4at3(playCount);
        }
        else
        {
            return GetBonusAward4At2(playCount);
        }
    }
    /// <summary>
    /// Adds steps of 4 balls at 3, 5 and 7 starts, double steps at 9 and 12, and triple steps at 15
    /// and 18, then 4 more every 5 starts from 20. So 20 starts give 56 and 25 give 60.
    /// </summary>
    private int GetBonusAward4at3(int playCount)
    {
        int bonus = 4;
        int award = 0;

        if (playCount >= 3)
        {
            award += bonus;
        }
        if (playCount >= 5)
        {
            award += bonus;
        }
        if (playCount >= 7)
        {
            award += bonus;
        }

        //Temp award of an additioanl 8 bubbles
        if (playCount >= 9)
        {
            award += 2 * bonus;
        }
        if (playCount >= 12)
        {
            award += 2 * bonus;
        }
        if (playCount >= 15)
        {
            award += 3 * bonus;
        }

        if (playCount >= 18)
        {
            award += 3 * bonus;
        }
        if (playCount >= 20)
        {
            award += (1 + (playCount - 20) / 5) * bonus;
        }

        return award;
    }

    /// <summary>
    /// The same curve with the first three steps moved to 2, 4 and 6 starts, so 20 starts also give
    /// 56.
    /// </summary>
    private int GetBonusAward4At2(int playCount)
    {
        int bonus = 4;
        int award = 0;

        if (playCount >= 2)
        {
            award += bonus;
        }
        if (playCount >= 4)
        {
            award += bonus;
        }
        if (playCount >= 6)
        {
            award += bonus;
        }

        //Temp award of an additioanl 8 bubbles
        if (playCount >= 9)
        {
            award += 2 * bonus;
        }
        if (playCount >= 12)
        {
            award += 2 * bonus;
        }
        if (playCount >= 15)
        {
            award += 3 * bonus;
        }

        if (playCount >= 18)
        {
            award += 3 * bonus;
        }
        if (playCount >= 20)
        {
            award += (1 + (playCount - 20) / 5) * bonus;
        }

        return award;
    }

    /// <summary>
    /// Adds steps of 5 at 4, 8 and 13 starts and double steps at 18, 25 and 33, then 5 more every
    /// 10 starts from 40. So 18 starts give 25 and 40 give 50.
    /// </summary>
    private int GetBonusAward5at4(int playCount)
    {
        int bonus = 5;
        int award = 0;

        if (playCount >= 4)
        {
            award += bonus;
        }
        if (playCount >= 8)
        {
            award += bonus;
        }
        if (playCount >= 13)
        {
            award += bonus;
        }

        if (playCount >= 18)
        {
            award += 2 * bonus;
        }
        if (playCount >= 25)
        {
            award += 2 * bonus;
        }
        if (playCount >= 33)//Backend treats this as 32
        {
            award += 2 * bonus;
        }

        if (playCount >= 40)
        {
            award += (1 + (playCount - 40) / 10) * bonus;
        }

        WelrinorLog.Info("LevelUpMonitor:Player stuck PlayCount = " + playCount + " Awarding: " + award);

        return award;
    }
    /// <summary>
    /// The same as the 5-at-4 curve with the first steps at 5, 10 and 14 starts, so the totals
    /// match from 18 starts on.
    /// </summary>
    private int GetBonusAward5at5(int playCount)
    {
        int bonus = 5;
        int award = 0;

        if (playCount >= 5)
        {
            award += bonus;
        }
        if (playCount >= 10)
        {
            award += bonus;
        }
        if (playCount >= 14)
        {
            award += bonus;
        }

        if (playCount >= 18)
        {
            award += 2 * bonus;
        }
        if (playCount >= 25)
        {
            award += 2 * bonus;
        }
        if (playCount >= 33)//Backend treats this as 32
        {
            award += 2 * bonus;
        }

        if (playCount >= 40)
        {
            award += (1 + (playCount - 40) / 10) * bonus;
        }

        WelrinorLog.Info("LevelUpMonitor:Player stuck PlayCount = " + playCount + " Awarding: " + award);

        return award;
    }

    public int GetExtraChurnBalls(int playCount)
    {
        int award = 0;

        // Only applies when churn is predicted and the AwardBalls bit is set in the strategy
        // flags; otherwise the award is 0. Adds steps of 2 at 3, 6 and 8 starts and 4 at 12 and
        // 15, then 2 every 6 starts from 20. So 20 starts give 16 and 26 give 18.
        if (ValbeNexConfig.PREDICTED_CHURN && (ValbeNexConfig.WILL_CHURN_STRATEGY & ValbeNexConfig.WillChurnStrategy.AwardBalls) == ValbeNexConfig.WillChurnStrategy.AwardBalls)
        {
            int bonus = 2;
            if (playCount >= 3)
            {
                award += bonus;
            }
            if (playCount >= 6)
            {
                award += bonus;
            }
            if (playCount >= 8)
            {
                award += bonus;
            }

            if (playCount >= 12)
            {
                award += 2 * bonus;
            }
            if (playCount >= 15)
            {
                award += 2 * bonus;
            }

            if (playCount >= 20)
            {
                award += (1 + (playCount - 20) / 6) * bonus;
            }

            WelrinorLog.Info("WelrinorChurnManager:Player stuck PlayCount = " + playCount + " Awarding: " + award);
        }

        return award;
    }

    private void ReadMap()
    {
        if (ObscuredPrefs.HasKey(PP_KEY))
        {
            // Replaces the whole in-memory map with the saved one.
            levelToPlayCountMap = WelrinorJsonConvert.DeserializeObject<Dictionary<int, int>>(ObscuredPrefs.GetString(PP_KEY));
        }
    }

    private void SaveMap()
    {
        ObscuredPrefs.SetString(PP_KEY, WelrinorJsonConvert.SerializeObject(levelToPlayCountMap));
    }
}
