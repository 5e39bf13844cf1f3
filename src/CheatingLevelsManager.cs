/*
 * Reads two paywall level numbers and their trial counts from ValbeNexConfig and decides whether a
 * level gets help clearing. When the paywall is disabled, or for any other level,
 * ShouldHelpLevelClear returns true. For either paywall level, it returns true only once the play
 * count exceeds that level's trial count. IsCheatingLevel and GetCheatingDetails flag the two
 * paywall levels while the paywall is enabled, and GetCheatingDetails always sets path to the
 * single rigged level asset.
 */
using Welrinor;
using ValbeNex;

public static class CheatingLevelsManager
{
	public const string CHEATING_LEVEL_1_PATH = "MapData/Levels/_RiggedLevel1";

	private const string PP_KEY_CHEATING_LEVEL1_TRAILS_KEY = "CheatingLevelsManager.Level1Trails";

	private const string PP_KEY_CHEATING_LEVEL2_TRAILS_KEY = "CheatingLevelsManager.Level2Trails";

	public static bool IsCheatingOnInServer
	{
		get
		{
			return ValbeNexConfig.ENABLE_PAYWALL;
		}
	}

	public static long CheatingLevel1Index
	{
		get
		{
			return ValbeNexConfig.PAYWALL_1_LEVEL;
		}
	}

	public static long CheatingLevel2Index
	{
		get
		{
			return ValbeNexConfig.PAYWALL_2_LEVEL;
		}
	}

	public static long CheatingLevel1Trail
	{
		get
		{
			return ValbeNexConfig.PAYWALL_1_TRIAL;
		}
	}

	public static long CheatingLevel2Trail
	{
		get
		{
			return ValbeNexConfig.PAYWALL_2_TRIAL;
		}
	}

	public static bool ShouldHelpLevelClear(int level = -1)
	{
		if (!CheatingLevelsManager.IsCheatingOnInServer)
		{
			return true;
		}
		// A level of -1 means the current level from GlobalData. For example, with level index 20
		// and trial 3, a play count of 4 on level 20 returns true, and a count of 3 or less
		// returns false.
		if (level == -1)
		{
			level = GlobalData.GetCurrentLevel();
		}
		if ((long)level == CheatingLevelsManager.CheatingLevel1Index)
		{
			return WelrinorSingleton<LevelUpMonitor>.Instance.GetPlayCount(level) > CheatingLevelsManager.CheatingLevel1Trail;
		}
		if ((long)level == CheatingLevelsManager.CheatingLevel2Index)
		{
			return WelrinorSingleton<LevelUpMonitor>.Instance.GetPlayCount(level) > CheatingLevelsManager.CheatingLevel2Trail;
		}
		return true;
	}

	public static void GetCheatingDetails(int level, out bool canCheat, out string path)
	{
		canCheat = ((long)level == CheatingLevelsManager.CheatingLevel1Index || (long)level == CheatingLevelsManager.CheatingLevel2Index) && CheatingLevelsManager.IsCheatingOnInServer;
		path = "MapData/Levels/_RiggedLevel1";
	}

	public static bool IsCheatingLevel(int level)
	{
		return ((long)level == CheatingLevelsManager.CheatingLevel1Index || (long)level == CheatingLevelsManager.CheatingLevel2Index) && CheatingLevelsManager.IsCheatingOnInServer;
	}
}
