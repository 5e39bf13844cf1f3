/*
 * Keeps a rolling, persisted record of per-level skill scores and turns their weighted average
 * into a bonus-ball count. Initialize must run first to load the saved queue and build both lookup
 * tables. Each finished level compares the balls used with the level average, turns the result
 * into a score from -2 to 2, queues it and saves the queue. GetProfilingBalls maps the weighted
 * score to a tier and scales that tier's ball interval.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

namespace Welrinor
{
	public class WelrinorDifficultyProfiling : WelrinorSingleton<WelrinorDifficultyProfiling>
	{
		public enum PlaySkill
		{
			VERY_WEAK = -2,
			WEAK,
			NORMAL,
			STRONG,
			VERY_STRONG
		}

		private struct DifficultyStyle
		{
			public PlaySkill PlaySkill;

			public int MinBalls;

			public int MaxBalls;

			public float Multiplier;

			internal DifficultyStyle(PlaySkill playSkill, int minBalls, int maxBalls, float multiplier)
			{
				PlaySkill = playSkill;
				MinBalls = minBalls;
				MaxBalls = maxBalls;
				Multiplier = multiplier;
			}
		}

		public Queue<int> SkillSet;

		private List<DifficultyStyle> DifficultyConfig;

		private Dictionary<int, float> SkillToBallPercentage = new Dictionary<int, float>();

		public int ConsideredLevels = 100;

		private const string ObscuredPresKey = "WelrinorDifficultyProfiling.SkillPatternA";

		internal void Initialize()
		{
			SkillSet = WelrinorJsonConvert.DeserializeObscuredPrefs<Queue<int>>("WelrinorDifficultyProfiling.SkillPatternA", new Queue<int>());
			DifficultyConfig = new List<DifficultyStyle>
			{
				new DifficultyStyle(PlaySkill.VERY_WEAK, 8, 16, 0.01f),
				new DifficultyStyle(PlaySkill.WEAK, 5, 9, 0.013f),
				new DifficultyStyle(PlaySkill.NORMAL, 0, 4, 0.015f),
				new DifficultyStyle(PlaySkill.STRONG, -4, 0, 0.013f),
				new DifficultyStyle(PlaySkill.VERY_STRONG, -10, -4, 0.01f)
			};
			SkillToBallPercentage = new Dictionary<int, float>
			{
				{ -2, 10f },
				{ -1, 5f },
				{ 0, 0f },
				{ 1, -5f },
				{ 2, -10f }
			};
		}

		private void SavePlayerSkillSet()
		{
			ObscuredPrefs.SetString("WelrinorDifficultyProfiling.SkillPatternA", WelrinorJsonConvert.Serialize(SkillSet, string.Empty));
		}

		private Interval GetProfilingBallsInterval(int avgBalls)
		{
			PlaySkill playerSkill = CalculateCummulativeSkill();
			DifficultyStyle difficultyStyle = DifficultyConfig.Find((DifficultyStyle x) => x.PlaySkill == playerSkill);
			// With average 50 and NORMAL, this spans 0 to 3.
			return new Interval((float)avgBalls * (float)difficultyStyle.MinBalls * difficultyStyle.Multiplier, avgBalls * difficultyStyle.MaxBalls * difficultyStyle.Multiplier);
		}

		public int GetProfilingBalls(int avgBalls)
		{
			return GetProfilingBallsInterval(avgBalls).PickRandom();
		}

		public void AddCurrentLevelSkill(int avgBalls, int ballsUsed)
		{
			// Only one entry is dropped per call, so the queue stays at no more than
			// ConsideredLevels scores while the cap is unchanged.
			if (SkillSet.Count >= ConsideredLevels)
			{
				SkillSet.Dequeue();
			}
			SkillSet.Enqueue(GetCurrentSkill(avgBalls, ballsUsed));
			SavePlayerSkillSet();
		}

		private int GetCurrentSkill(int avgBalls, int ballsUsed)
		{
			// Percentage above the average: an average of 20 with 21 balls used gives 5.
			float num = ((float)ballsUsed - (float)avgBalls) / (float)avgBalls * 100f;
			int result = -2;
			// Picks the largest key whose threshold is at least that percentage: 5 meets the
			// thresholds for keys -2 and -1, so the result is -1. A percentage above 10 meets
			// none, and -2 is returned.
			foreach (KeyValuePair<int, float> item in SkillToBallPercentage)
			{
				if (num <= item.Value && result < item.Key)
				{
					result = item.Key;
				}
			}
			return result;
		}

		private PlaySkill CalculateCummulativeSkill()
		{
			if (SkillSet == null || SkillSet.Count == 0)
			{
				return PlaySkill.NORMAL;
			}
			float num = 0f;
			int num2 = 1;
			int num3 = 0;
			// Weights run from 1 upward starting at the oldest queued score, so recent levels
			// count more. Scores [-2, 0, 1] give (-2 + 0 + 3) / 6, which rounds to 0, NORMAL.
			foreach (int item in SkillSet)
			{
				num += (float)(item * num2);
				num3 += num2;
				num2++;
			}
			int value = Mathf.RoundToInt(num / (float)num3);
			return (PlaySkill)Mathf.Clamp(value, -2, 2);
		}
	}
}
