namespace Welrinor {
	using UnityEngine;
	using Newtonsoft.Json;
	using System.Collections.Generic;
	using System;

	public class WelrinorSkillProfiler : WelrinorSingleton<WelrinorSkillProfiler> {
		private const float LOWER_BUCKET_SIZE = 0.07f;
		private const float HIGHER_BUCKET_SIZE = 0.1f;

		// Each bucket describes bounds the multipliers to be applied to the average
		// Positive values indicate expert players while
		// negative values indicate novice players
		// Each array fills the negative and positive spaces in this order
		private static readonly float[] bucketDistribution = new float[] { 
			0.5f,
			1.5f,
			2.55f,
			3.65f,
			4.8f,
			6f,
			7.25f,
			8.55f,
			9.9f, 
			11.3f 
		};
		private const int MAX_LEVEL_EVALUATION = 100;
		private const float MAX_BUCKET_DISTRIBUTION = 12f;
		private const float EPSILON = 0.00001f;

		private const string PP_LEVELS_TO_BALLS = "WelrinorSkillProfiler.PP_LEVELS_TO_BALLS";
		private const string PP_LEVELS_TO_SKILL = "WelrinorSkillProfiler.PP_LEVELS_TO_SKILL";
		private const int MINIMUM_DATA_POINTS = 5;

		// Records which balls to remove the next time this level is loaded
		private Dictionary<int, int> levelToBallsReward = new Dictionary<int, int>();

		// Returns a score between 
		// [-bucketDistribution.Count, bucketDistribution.Count]
		private Dictionary<int, int> levelToSkillMap = new Dictionary<int, int>();

		public void Initialize () {
			levelToBallsReward = WelrinorJsonConvert.DeserializeObscuredPrefs<Dictionary<int,int>>(PP_LEVELS_TO_BALLS, levelToBallsReward);
			levelToSkillMap = WelrinorJsonConvert.DeserializeObscuredPrefs<Dictionary<int,int>>(PP_LEVELS_TO_SKILL, levelToSkillMap);
		}

		protected override void Save () {
			base.Save ();
			Debug.LogWarning ("SKill Map = " + WelrinorJsonConvert.SerializeObject ( levelToSkillMap ));
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString (PP_LEVELS_TO_BALLS, WelrinorJsonConvert.Serialize (levelToBallsReward));
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString (PP_LEVELS_TO_SKILL, WelrinorJsonConvert.Serialize (levelToSkillMap));
		}

		public void ReportLevelCompleted (int level, int ballsUsed) {
			if (!IsValidLevel(level)) {
				return;
			}

			levelToSkillMap[level] = CalculateSkill(level, ballsUsed, GlobalData.LevelConfigDataMap[level].AverageBalls);
		}

		public int GetExtraSkillBalls (int level) {
			if (ValbeNex.ValbeNexConfig.SKILL_STRATEGY == ValbeNex.ValbeNexConfig.SkillStrategy.None) {
				WelrinorLog.Warn ("Skill profiler is disabled in config");
				return 0;
			}

			int ballsToRemove = GetExtraSkillBallsInternal ( level );

			if(ballsToRemove > 0 && (ValbeNex.ValbeNexConfig.SKILL_STRATEGY&ValbeNex.ValbeNexConfig.SkillStrategy.Add) == ValbeNex.ValbeNexConfig.SkillStrategy.Add) {
				return ballsToRemove;
			} else if (ballsToRemove < 0 && (ValbeNex.ValbeNexConfig.SKILL_STRATEGY&ValbeNex.ValbeNexConfig.SkillStrategy.Subtract) == ValbeNex.ValbeNexConfig.SkillStrategy.Subtract) {
				return ballsToRemove;
			}

			return 0;
		}

		private int GetExtraSkillBallsInternal(int level) {
			if (!IsValidLevel (level) || levelToSkillMap.Count < MINIMUM_DATA_POINTS) {
				Debug.LogWarning (" no data to access skill");
				return 0;
			}

			// Get skill for this level
			if (!levelToBallsReward.ContainsKey (level)) {
				levelToBallsReward[level] =  GetBallsForSkill(GetPastSkillScore(level), GlobalData.LevelConfigDataMap[level].AverageBalls, GlobalData.LevelConfigDataMap[level].Balls);
			}
			return levelToBallsReward [level];
		}

		private int GetClampedAvg(float avgBalls) {
			return Mathf.RoundToInt(Mathf.Clamp (avgBalls , 10, 25));
		}

		// A score between [-bucketDistribution.Length, bucketDistribution.Length]
		// ballsUsed = number of slingshots the player used to complete the puzzle
		// Level:how many balls did it take the average player to clear this
		internal int CalculateSkill (int level, int ballsUsed, float avgBalls) {
			if (!IsValidLevel(level)) {
				return 0;
			}
			int sign = ballsUsed > avgBalls ? 1 : -1;
			float bucketSize = GetClampedAvg (avgBalls) * (ballsUsed > avgBalls ? HIGHER_BUCKET_SIZE : LOWER_BUCKET_SIZE);
			float diff = ballsUsed - avgBalls;

			for (int i = 0; i < bucketDistribution.Length; ++i) {
				float rOfBucket = sign * bucketDistribution [i] * bucketSize;
				if (sign >= 0 && diff <= rOfBucket || sign <= 0 && diff >= rOfBucket) {
					return -sign * i;
				}
			}
			return -sign * bucketDistribution.Length;
		}

		/// <summary>
		/// Positive skill = a better player than average
		/// 
		///	The return value is a number of balls to give or subtract from the player
		/// The more positive the skill, the fewer balls the player gets. 
		/// The more negative the skill, the more balls the player gets. 
		/// </summary>
		/// <returns>The balls for skill.</returns>
		internal int GetBallsForSkill (int skill, float avgBalls,  int total ) {

			if (skill == 0) {
				return 0;
			}

			int sign = skill >= 0 ? -1 : 1;
			float bucketSize = GetClampedAvg (avgBalls) * (skill >= 0 ? LOWER_BUCKET_SIZE : HIGHER_BUCKET_SIZE);

			skill = Mathf.Abs (skill);
			if (skill < 1 || skill > bucketDistribution.Length) {
				WelrinorLog.Error ("-- this cannot happen -- " + skill);
				return 0;
			}

			float max = MAX_BUCKET_DISTRIBUTION;
			if (skill < bucketDistribution.Length) {
				max = bucketDistribution [skill];
			} 
			float res = Mathf.RoundToInt (sign * bucketSize * UnityEngine.Random.Range (bucketDistribution [skill - 1], max)); 
			return Mathf.RoundToInt (Mathf.Clamp (res, -.35f * total, .5f * total));
		}

		bool IsValidLevel (int level) {
			return GlobalData.LevelConfigDataMap.ContainsKey(level);
		}

		internal int GetPastSkillScore (int level) {
			int start = Mathf.Max (1, level - MAX_LEVEL_EVALUATION);

			float weightedAverage = 0f;
			int totalOfSeries = 0;
			for (int i = start; i < level; ++i) {
				int weight = 1 + i - start;
				if (levelToSkillMap.ContainsKey (i)) {
					weightedAverage += weight * levelToSkillMap [i];
					totalOfSeries += weight;
				}
			}

			if (Math.Abs(totalOfSeries) < EPSILON) {
				return 0;
			}
			return Mathf.Clamp (Mathf.RoundToInt (weightedAverage / (float)totalOfSeries), -bucketDistribution.Length, bucketDistribution.Length);
		}
	}
}
