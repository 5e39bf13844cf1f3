/*
 * Defines fixed difficulty tiers, each a ball range scaled by the level average, and looks them up
 * by category from a static list built on first use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor
{
	public class DifficultyStyle
	{
		public DifficultyCategory category;

		public int minBalls;

		public int maxBalls;

		public float multiplier;

		public DifficultyStyle(DifficultyCategory category, int minBalls, int maxBalls, float multiplier)
		{
			this.category = category;
			this.minBalls = minBalls;
			this.maxBalls = maxBalls;
			this.multiplier = multiplier;
		}

		public Interval GetRange(int avgWinBalls)
		{
			// The scale grows with the average: Medium at average 100 gives 1 + 1.5 = 2.5, so 0 to
			// 10. VeryHard gives 2, so -20 to -8.
			float num = 1f + multiplier * (float)avgWinBalls;
			return new Interval((float)minBalls * num, (float)maxBalls * num);
		}
	}

	public class WelrinorLevelsDifficultyConfig
	{
		private static List<DifficultyStyle> difficultyConfig;

		private static void Initialize()
		{
			// The list is built once, on the first lookup, and later calls reuse it.
			if (difficultyConfig == null)
			{
				difficultyConfig = new List<DifficultyStyle>();
				difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.VeryEasy, 8, 16, 0.01f));
				difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.Easy, 5, 9, 0.013f));
				difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.Medium, 0, 4, 0.015f));
				difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.Hard, -4, 0, 0.013f));
				difficultyConfig.Add(new DifficultyStyle(DifficultyCategory.VeryHard, -10, -4, 0.01f));
			}
		}

		public static DifficultyStyle GetStyle(DifficultyCategory category)
		{
			Initialize();
			foreach (DifficultyStyle item in difficultyConfig)
			{
				if (item.category == category)
				{
					return item;
				}
			}
			// A category with no matching tier logs an error and returns null to the caller.
			Debug.LogError("Cannot find category: [" + category + "]");
			return null;
		}
	}
}
