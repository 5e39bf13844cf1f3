/*
 * Wraps the platform game service so the game can open leaderboard and achievement screens and
 * unlock level and gem achievements. Each screen opener first makes sure the player is logged in.
 * If not, it starts a login and shows nothing this time, so the player has to ask again after
 * connecting. Achievement reporting compares a level or gem count against ordered tiers, unlocks
 * the first tier that is reached and still incomplete, and reveals the tier after it.
 */
using UnityEngine;
using Welrinor;

public class GameServiceManager : WelrinorSingleton<GameServiceManager>
{
	#region init
	public const string SCORE_LEADERBOARD_ID = "LevelScore"; 
	public const string NEVERLAND_SCORE_LEADERBOARD_ID = "NeverlandScore";
	public const string NEVERLAND_TIME_LEADERBOARD_ID = "NeverlandSurvivalTime";
	public const string NEVERLAND_KEY_LEADERBOARD_ID = "NeverlandKey";

	public void Initialize()
	{
	}

	#endregion

	#region Public Methods	
	public void ShowLeaderboardsUI()
	{
		if (PromptConnect ())
		{
			UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
		}
	}
	
	public void ShowLeaderboardHighScoreUI()
	{	
		if (PromptConnect ())
		{
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(SCORE_LEADERBOARD_ID);
		}
	}

	public void ShowNeverlandScoreLeaderboard()
	{
		if (PromptConnect ())
		{
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(NEVERLAND_SCORE_LEADERBOARD_ID);
		}
	}

	public void ShowNeverlandTimeLeaderboard()
	{
		if (PromptConnect ())
		{
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(NEVERLAND_TIME_LEADERBOARD_ID);
		}
	}

	public void ShowNeverlandKeyLeaderboard()
	{
		if (PromptConnect ())
		{
			UM_GameServiceManager.Instance.ShowLeaderBoardUI(NEVERLAND_KEY_LEADERBOARD_ID);
		}
	}
	
	public void ShowAchievementUI()
	{
		if (PromptConnect ())
		{
			UM_GameServiceManager.Instance.ShowAchievementsUI();
		}
	}
	#endregion

	/// <summary>
	/// The first twelve IDs pair by name with the thresholds in AchievementValues.
	/// </summary>
	public class AchievementIds
	{
		public const string HIGHSCHOOL = "HighSchool";
		public const string CABLECARLAND = "CableCarLand";
		public const string CAVES = "Caves";
		public const string ICESTATUES = "IceStatues";
		public const string ICEBERGSLAND = "IcebergsLand";
		public const string LODGE = "Lodge";
		public const string WINTERSPORTS = "WinterSports";
		public const string IGLOOLAND = "IglooLand";
		public const string ICECREAMLAND = "IcecreamLand";

		public const string RICH = "Rich";
		public const string RICHER = "Richer";
		public const string RICHEST = "Richest";

		public const string DUCKHUNT = "DuckHunt";
		public const string ROADTOGLORY = "RoadtoGlory";
		public const string SILVERLINE = "SilverLine";
		public const string BRONZECROWN = "BronzeCrown";
		public const string GLOBALCHAMP = "GlobalChamp";
		public const string SHININGKNIGHT = "ShiningKnight";
		public const string CROWNJEWEL = "CrownJewel";
		public const string HIGHROLLER = "HighRoller";
		public const string RICHERTHANTHERICHEST = "RicherThanTheRichest";
		public const string KEYMASTER = "KeyMaster";
		public const string KEYCOLLECTOR = "KeyCollector";
		public const string KEYSIGNATURE = "KeySignature";
		public const string TIMETRAVLLER = "TimeTraveller";
		public const string TIMETRACKER = "TimeTracker";
		public const string JUSTINTIME = "JustInTime";
		public const string ACHIEVEMENT_FB_ID = "Facebook";
	}

	/// <summary>
	/// Each tier is unlocked once the reported level or gem count is greater than or equal to its
	/// value.
	/// </summary>
	public class AchievementValues
	{
		public const int HIGHSCHOOL = 18;
		public const int CABLECARLAND = 73;
		public const int CAVES = 130;
		public const int ICESTATUES = 190;
		public const int ICEBERGSLAND = 235;
		public const int LODGE = 290;
		public const int WINTERSPORTS = 356;
		public const int IGLOOLAND = 405;
		public const int ICECREAMLAND = 496;

		public const int RICH = 200;
		public const int RICHER = 500;
		public const int RICHEST = 5000;
	}

	#region achievements	
	/// <summary>
	/// Tiers are tried lowest first, and the || chain stops at the first unlock, so one call
	/// unlocks at most one tier. For example, 600 gems with Rich already complete unlocks Richer
	/// and reveals Richest. Richest then needs a later report.
	/// </summary>
	public bool ReportRich(int gems)
	{
		if( !LoginManager.Instance.IsConnected )
			return false;
		
		return SubmitAchievement(gems, AchievementValues.RICH, AchievementIds.RICH, AchievementIds.RICHER) || 
			SubmitAchievement(gems, AchievementValues.RICHER, AchievementIds.RICHER, AchievementIds.RICHEST) || 
			SubmitAchievement(gems, AchievementValues.RICHEST, AchievementIds.RICHEST);
	}

	/// <summary>
	/// Works the same way per call: level 200 with HighSchool and CableCarLand already complete
	/// unlocks Caves and reveals IceStatues. IceStatues is not unlocked in this call, even though
	/// 200 is at least 190.
	/// </summary>
	public bool ReportAllLevelAchievements(int level)
	{
		if( !LoginManager.Instance.IsConnected )
			return false;

		//To add more achievements, just create a new SubmitAchievement check below
		return SubmitAchievement(level, AchievementValues.HIGHSCHOOL, AchievementIds.HIGHSCHOOL, AchievementIds.CABLECARLAND) ||
			SubmitAchievement(level, AchievementValues.CABLECARLAND, AchievementIds.CABLECARLAND, AchievementIds.CAVES) ||
			SubmitAchievement(level, AchievementValues.CAVES, AchievementIds.CAVES, AchievementIds.ICESTATUES) ||
			SubmitAchievement(level, AchievementValues.ICESTATUES, AchievementIds.ICESTATUES, AchievementIds.ICEBERGSLAND) ||
			SubmitAchievement(level, AchievementValues.ICEBERGSLAND, AchievementIds.ICEBERGSLAND, AchievementIds.LODGE) ||
			SubmitAchievement(level, AchievementValues.LODGE, AchievementIds.LODGE, AchievementIds.WINTERSPORTS) ||
			SubmitAchievement(level, AchievementValues.WINTERSPORTS, AchievementIds.WINTERSPORTS, AchievementIds.IGLOOLAND) ||
			SubmitAchievement(level, AchievementValues.IGLOOLAND, AchievementIds.IGLOOLAND, AchievementIds.ICECREAMLAND) ||
			SubmitAchievement(level, AchievementValues.ICECREAMLAND, AchievementIds.ICECREAMLAND);
	}
	
	/// <summary>
	/// Returns true only when this tier was unlocked now. A reached tier that is already at 100
	/// progress returns false, so the chain moves on to the next tier.
	/// </summary>
	private bool SubmitAchievement(int value, int achValue, string achId, string nextId = null)
	{
		if (value >= achValue && Check (achId))
		{
			UM_GameServiceManager.Instance.UnlockAchievement(achId);
			if (!string.IsNullOrEmpty (nextId))
				UM_GameServiceManager.Instance.RevealAchievement(nextId);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Progress below 100 means the achievement is not yet complete.
	/// </summary>
	private bool Check(string id)
	{
		return LoginManager.Instance.IsConnected && UM_GameServiceManager.Instance.GetAchievementProgress(id) < 100;
	}

	#endregion
	/// <summary>
	/// Returns false while disconnected, after asking LoginManager to connect.
	/// </summary>
	private bool PromptConnect()
	{
		if( !LoginManager.Instance.IsConnected )
		{
			LoginManager.Instance.Connect();
			return false;
		}
		return true;
	}
}
