/*
 * Triggers an online score upload check when a completed level is one of the goal levels listed
 * for the current game's GameId in the downloaded config.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Welrinor
{
    [Serializable]
    public class MogasGoals
    {
        public MogasGoals()
        {
            GameId = string.Empty;
            LevelGoals = new List<int>();
        }
        public string GameId { get; set; }
        public List<int> LevelGoals { get; set; }
    }

    public class MogasGoalManager : WelrinorSingleton<MogasGoalManager>
    {
        public void ReportLevelCompleted(int level)
        {
            foreach (var goal in ConfigDownloader.Instance.config.mogasGoals)
            {
                if (goal.GameId == Dalmelix.Dalmelix.Instance.GameId)
                {
                    foreach (var levGoal in goal.LevelGoals)
                    {
                        if (level == levGoal)
                        {
                            Dalmelix.Dalmelix.Instance.ScoreSaver.CheckUploadScore();
                            break;
                        }
                    }
                    // Only the first config entry matching GameId is consulted, and the inner
                    // break allows at most one upload check per call.
                    break;
                }
            }
        }
    }
}
