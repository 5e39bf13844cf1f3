/*
 * Holds the game's global level state and per-level configuration as static members, so every
 * method reads the same current level and data map. LoadLevelData fills the config map and
 * high-score reward table once, or again when forced, and marks level 1 unlocked. The
 * classification helpers (dragon, mini-boss, double-boss, Neverland, paywall, cherry monster) take
 * an explicit level, or fall back to the current level when given their default argument. The
 * reporting and mapping helpers shift the current level by an offset or look it up in the config
 * map.
 */
using System;
using System.Collections.Generic;
using Welrinor;

public class GlobalData
{
	public const int NEVERLAND_LEVEL_NUMBER = 1000001;

	/// <summary>
	/// This class is game dependant. try to organize it well for easy access
	/// </summary>
	public class LevelConfigData
	{
		public LevelConfigData(int level, int squirrelBirds, int balls, int starOne, int starTwo, int starThree)
		{
			Level = level;
			SquirrelBirds = squirrelBirds;
			Balls = balls;
			StarOneScore = starOne;
			StarTwoScore = starTwo;
			StarThreeScore = starThree;
		}
		
		/// <summary>
		/// Unlike the six-argument constructor, which leaves AverageBalls at 0, this one also sets
		/// AverageBalls.
		/// </summary>
		public LevelConfigData(int level, int squirrelBirds, int balls, int averageBalls, int starOne, int starTwo, int starThree)
		{
			Level = level;
			SquirrelBirds = squirrelBirds;
			Balls = balls;
			AverageBalls = averageBalls;
			StarOneScore = starOne;
			StarTwoScore = starTwo;
			StarThreeScore = starThree;
		}

		public int Level { get; private set;}
		public int SquirrelBirds { get; private set;}
		public int Balls { get; private set;}
		public int AverageBalls{ get; private set;}
		public int StarOneScore { get; private set;}
		public int StarTwoScore { get; private set;}
		public int StarThreeScore { get; private set;}

		/// <summary>
		/// AverageBalls is not part of this text.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[LevelConfigData: Level={0}, SquirrelBirds={1}, Balls={2}, StarOneScore={3}, StarTwoScore={4}, StarThreeScore={5}]", Level, SquirrelBirds, Balls, StarOneScore, StarTwoScore, StarThreeScore);
		}
	}


	public static int GetCurrentLevel()
	{
		return Level;
	}

    /// <summary>
    /// Adds 10000 when the flag is set, so level 42 reports as 10042 with the flag and 42 without
    /// it.
    /// </summary>
    public static int GetReportingLevel(bool isSecondWitchAttack = false)
    {
        return Level + (isSecondWitchAttack ? 10000 : 0);
    }

    /// <summary>
    /// From level 4001 up, the result is the StarOneScore of the config entry keyed by the
    /// reporting level, so that entry must exist in LevelConfigDataMap. Below 4001 the result is
    /// the reporting level itself.
    /// </summary>
    public static int GetCurrentLevelMapped(bool isSecondWitchAttack)
    {
        if (Level >= 4001)
        {
            return LevelConfigDataMap[GetReportingLevel(isSecondWitchAttack)].StarOneScore;
        }
        else
        {
            return GetReportingLevel(isSecondWitchAttack);
        }
    }

	/// <summary>
	/// Accepts levels 1 through MAXLEVEL, and also any level that IsNeverlandLevel accepts while
	/// Neverland is enabled.
	/// </summary>
	public static bool IsValidLevel()
	{
        return (GetCurrentLevel() > 0 && GetCurrentLevel() <= BranchPairSetup.MAXLEVEL) || IsNeverlandLevel();
	}

    /// <summary>
    /// A default of 0 means the current level, so level 0 itself can never be tested. Any multiple
    /// of 20 matches, for example 40 and 60, and so do multiples of 50 (such as 50 or 150) and of
    /// 100.
    /// </summary>
    public static bool IsDragonLevel(int level = 0)
    {
        if (level == 0)
        {
            level = Level;
        }

        return IsDragonDoubleBossLevel(level) || IsDragonMiniBossLevel(level) || level % 20 == 0;
    }
    
    public static bool IsDragonMiniBossLevel(int level = 0)
    {
        if (level == 0)
        {
            level = Level;
        }

        // Multiples of 100 are excluded, so 50 and 150 are mini-boss levels but 100 is not.
        return !IsDragonDoubleBossLevel(level) && level % 50 == 0;
    }
    
    public static bool IsDragonDoubleBossLevel(int level = 0)
    {
        if (level == 0)
        {
            level = Level;
        }

        return  level % 100 == 0;
    }

    public static void SetCurrentLevel(int lvl)
    {
        Level = lvl;
    }

    /// <summary>
    /// Keyed by level number. LoadLevelData replaces the whole dictionary with the downloader's
    /// data.
    /// </summary>
    public static Dictionary<int, LevelConfigData> LevelConfigDataMap = new Dictionary<int, LevelConfigData> ();
	/// <summary>
	/// Keeps its empty 15x4 shape until LoadLevelData replaces it with the parsed four-column
	/// table.
	/// </summary>
	public static int[,] PointReward= new int[15,4];
	public static bool DataLoaded = false;
	// 3.9 Level handling
	private static int Level		= 1;
	/// <summary>
	/// Starts at 1 and changes only through SetCurrentLevel.
	/// </summary>
	public static int PreviousLevelNewStar = -1;
	public static bool PreviousLevelStarPosted = false;

	/// <summary>
	/// Leveles the load data.
	/// </summary>
	public static void LoadLevelData(bool forceRefresh = false)
	{
		// Loads at most once unless forceRefresh is set, so repeated calls keep the existing map.
		if (DataLoaded && !forceRefresh) {
			return;
		}
		LevelConfigDataMap.Clear();
        LevelConfigDataMap = LevelsConfigDownloader.Instance.GetRawData();
        // Too few entries is only logged and loading still completes, so lookups of missing levels
        // can fail later.
        if (LevelConfigDataMap.Count < BranchPairSetup.MAXLEVEL)
        {       
            WelrinorLog.Error("Invalid data. Max level = " + BranchPairSetup.MAXLEVEL + " but configured data for " + LevelConfigDataMap.Count, null);
        }

        PointReward = MyUtilities.ParseFile ("MapData/config_high_score_rules", 4);

		LevelPlayerPrefs.SetUnlock (1);
		DataLoaded = true;
	}

	/// <summary>
	/// Returns the next dragon level if the supplied level is equal to the dragon level.
	/// </summary>
	/// <param name="level">Level.</param>
	public static int GetNextDragonLevel(int level, EnemyTheme enemyTheme = EnemyTheme.MiniBoss)
	{
		return GetDragonLevel(level, 1, enemyTheme);

	}

	/// <summary>
	/// /// Returns the prev dragon level if the supplied level is equal to the dragon level.

	/// </summary>
	/// <returns>The prev dragon level.</returns>
	/// <param name="level">Level.</param>
	public static int GetPrevDragonLevel(int level, EnemyTheme enemyTheme = EnemyTheme.MiniBoss)
	{
		return GetDragonLevel(level, 0, enemyTheme);
	}

	/// <summary>
	/// The level is floored to a multiple of 50, or 100 for Boss, and then temp multiples are
	/// added. Level 137 with MiniBoss gives 100 for prev (temp 0) and 150 for next (temp 1). With
	/// Boss it gives 100 and 200.
	/// </summary>
	public static int GetDragonLevel(int level, int temp, EnemyTheme enemyTheme = EnemyTheme.MiniBoss)
	{
        int divisor = (enemyTheme == EnemyTheme.Boss ? 100 : 50);
		return (level / divisor * divisor) + (temp * divisor);
	}

    public static bool IsNeverlandActive
    {
        get
        {
            return ValbeNex.ValbeNexConfig.ENABLE_NEVERLAND;
        }
    }

	/// <summary>
	/// Returns false whenever Neverland is disabled. Otherwise any level at or above 100000 counts,
	/// NEVERLAND_LEVEL_NUMBER included.
	/// </summary>
	public static bool IsNeverlandLevel(int level = -1)
	{
        if (!IsNeverlandActive)
            return false;

		int levelReference = level == -1 ? GetCurrentLevel() : level;

		return levelReference >= 100000;
	}

	public static bool IsPayWallLevel(int level = -1)
	{
		if (level == -1)
		{
			level = GetCurrentLevel();
		}
		
		// The decision is left entirely to CheatingLevelsManager, and only the default -1 is
		// replaced by the current level.
		return CheatingLevelsManager.IsCheatingLevel(level);
	}

    /// <summary>
    /// Returns wether or not the level is from the Cherry Night (special)
    /// The level should be set as default or passed manually
    /// </summary>
    /// <returns><c>true</c>, if cherry monster level was ised, <c>false</c> otherwise.</returns>
    /// <param name="level">Level.</param>
    public static bool IsCherryMonsterLevel(int level = 0)
    {
        if (level == 0)
        {
            level = Level;
        }

        return level == 9999;
    }
}
