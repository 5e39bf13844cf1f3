/*
 * Keeps each user's best score per level, both in memory and saved locally as JSON under one
 * ObscuredPrefs key. Score lists arriving from the cloud are merged by taking the maximum per user
 * and level. After each merge the highest level per user is recomputed, the map is saved, and the
 * current user's higher cloud scores are copied into LevelPlayerPrefs. GetScoresToUpload goes the
 * other way and picks the local level scores that beat what the cloud has.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Welrinor.Dalmelix
{
    public class DalmelixScoreManager : MonoBehaviour
    {
        const string SCORE_MAP_PP_KEY = "DalmelixScoreMapKey";
        /// <summary>
        /// Maps user id to a dictionary of level id to best score.
        /// </summary>
        Dictionary<string, Dictionary<long, long>> userLevelScoreMap = new Dictionary<string, Dictionary<long, long>>();
        /// <summary>
        /// Derived from userLevelScoreMap as the largest level key per user, and rebuilt whenever
        /// that map changes.
        /// </summary>
        Dictionary<string, long> userMaxLevelMap = new Dictionary<string, long>();

        public void Initialize()
        {
            ReadLocal();
        }
        public long GetScore(string userId, long level, long defaultVal = 0)
        {
            if (userLevelScoreMap.ContainsKey(userId) && userLevelScoreMap[userId].ContainsKey(level))
                return userLevelScoreMap[userId][level];
            return defaultVal;
        }
        public long GetMyScore(long level, long defaultVal = 0)
        {
            return GetScore(Dalmelix.Instance.UserId, level, defaultVal);
        }

        public long GetUserMaxLevelScore(string userId, long defaultVal = 0)
        {
            if (userMaxLevelMap.ContainsKey(userId))
                return userMaxLevelMap[userId];
            return defaultVal;
        }
        /// <summary>
        /// A null list leaves everything unchanged. Example: a stored 1200 and an incoming 900 for
        /// the same user and level keep 1200.
        /// </summary>
        public void ScoreListLoaded(List<MogasScore> scoreList)
        {
            if (scoreList == null)
                return;
            foreach (MogasScore score in scoreList)
            {
                if (!userLevelScoreMap.ContainsKey(score.UserId))
                {
                    userLevelScoreMap[score.UserId] = new Dictionary<long, long>();
                }
                if (!userLevelScoreMap[score.UserId].ContainsKey(score.LevelId))
                {
                    userLevelScoreMap[score.UserId][score.LevelId] = 0;
                }
                userLevelScoreMap[score.UserId][score.LevelId] = Math.Max(score.ScoreValue, userLevelScoreMap[score.UserId][score.LevelId]);
            }
            UserLevelScoreMapUpdated();
            SyncLocalFromCloud(scoreList);
        }

        /// <summary>
        /// Walks levels upward from 1 and stops at the first locked level. A level is included only
        /// when its local score beats the known cloud score. Example: levels 1 to 3 unlocked, local
        /// scores 500, 700, 0, cloud scores 500, 600 gives one entry, level 2 with 700.
        /// </summary>
        public List<MogasScore> GetScoresToUpload()
        {
            List<MogasScore> scores = new List<MogasScore>();
            Dictionary<long, long> myScores = new Dictionary<long, long>();
            for (int i = 1; i <= WelrinorSingleton<ScoreManager>.Instance.MAX_LEVELS; i++)
            {
                if (!LevelPlayerPrefs.GetUnlock(i))
                    break;
                long localScore = LevelPlayerPrefs.GetScore(i);
                if (Dalmelix.Instance.ScoreManager.GetMyScore(i) < localScore)
                    myScores.Add(i, localScore);
            }
            foreach (var s in myScores)
            {
                MogasScore score = new MogasScore
                {
                    LevelId = s.Key,
                    ScoreValue = s.Value
                };
                scores.Add(score);
            }
            return scores;
        }
        /// <summary>
        /// Remote values are cast from long to int before they are compared with LevelPlayerPrefs.
        /// After the loop, the current user's highest level (0 if unknown) is passed to SetUnlock.
        /// </summary>
        private void SyncLocalFromCloud(List<MogasScore> cloudScoreList)
        {
            foreach (MogasScore remote in cloudScoreList)
            {
                if (remote.UserId == Dalmelix.Instance.UserId)
                {
                    int level = (int)remote.LevelId;
                    int remoteScore = (int)remote.ScoreValue;
                    if (remoteScore > LevelPlayerPrefs.GetScore(level))
                        LevelPlayerPrefs.SetScore(level, remoteScore);
                }
            }
            LevelPlayerPrefs.SetUnlock((int)GetUserMaxLevelScore(Dalmelix.Instance.UserId));
        }
        void PrintMap()
        {
            string str = string.Empty;
            foreach (var entry in userLevelScoreMap)
            {
                str += "(User: [" + entry.Key + "] : [ ";
                foreach (var inside in entry.Value)
                {
                    str += "(" + inside.Key + "," + inside.Value + "),";
                }
                str += "])";
            }
        }
        void UserLevelScoreMapUpdated()
        {
            // Clearing first drops users no longer in the score map. Each inner dictionary needs
            // at least one key for Max.
            userMaxLevelMap.Clear();
            foreach ( var data in userLevelScoreMap)
            {
                userMaxLevelMap[data.Key] = data.Value.Keys.Max();
            }
            SaveLocal();
        }

        #region MAP
        void SaveLocal()
        {
            ObscuredPrefs.SetString(SCORE_MAP_PP_KEY, JsonConvert.SerializeObject(userLevelScoreMap));
        }
        void ReadLocal()
        {
            // When no saved map exists, the in-memory map is kept. Recomputing afterwards keeps
            // the max-level map in step and writes the map back.
            if (ObscuredPrefs.HasKey(SCORE_MAP_PP_KEY))
                userLevelScoreMap = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<long, long>>>(ObscuredPrefs.GetString(SCORE_MAP_PP_KEY));
            UserLevelScoreMapUpdated();
        }
        #endregion
    }
}
