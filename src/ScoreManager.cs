using UnityEngine;
using Welrinor;

/// <summary>
/// Level progress kept on the device: the highest level and unlocking up to a level given from
/// outside (an admin gift, the cloud copy of the player's data).
/// </summary>
public class ScoreManager : WelrinorSingleton<ScoreManager>
{
	public int MAX_LEVELS = BranchPairSetup.MAXLEVEL;

	/// <summary>
	/// Unlocks every level up to level. With fillScores, the levels before it that have no score get
	/// their one-star score, so the map shows them as played.
	/// </summary>
	public void CheckLevelsAreUnlocked(int level, bool fillScores = true)
	{
		level = Mathf.Clamp(level, 1, MAX_LEVELS);
		LevelPlayerPrefs.SetUnlock(level);
		if (!fillScores)
		{
			return;
		}
		for (int i = 1; i < level; i++)
		{
			if (LevelPlayerPrefs.GetScore(i) == 0)
			{
				LevelPlayerPrefs.SetScore(i, LevelPlayerPrefs.GetScoreForStar(i, 1));
			}
		}
	}
}
