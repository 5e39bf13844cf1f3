/*
 * Stores per-level best scores and the highest unlocked level in ObscuredPrefs, and derives star
 * ratings from each level's score thresholds in GlobalData.LevelConfigDataMap. The total star
 * count is cached under its own key and rebuilt only after a score write or delete has marked it
 * stale.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;


public class LevelPlayerPrefs : MonoBehaviour
{
    public LevelPlayerPrefs()
    {
    }

    static string GetScoreKey(int level)
    {
        return "ScoreLevel-" + level;
    }

    public static int GetStar(int level)
    {
        return GetStar(level, GetScore(level));
    }

    /// <summary>
    /// Picks the highest threshold the score meets; with thresholds 100/200/300, a score of 250
    /// earns 2 stars. A level with no config entry, or a null entry, gives 0.
    /// </summary>
    public static int GetStar(int level, int score)
    {
        if (GlobalData.LevelConfigDataMap.ContainsKey(level))
        {
            GlobalData.LevelConfigData data = GlobalData.LevelConfigDataMap[level];
            if (data != null)
            {
                if (score >= data.StarThreeScore)
                {
                    return 3;
                }
                else if (score >= data.StarTwoScore)
                {
                    return 2;
                }
                else if (score >= data.StarOneScore)
                {
                    return 1;
                }
            }
        }

        return 0;
    }


    public static int GetScoreForStar(int level, int star)
    {
        if (GlobalData.LevelConfigDataMap.ContainsKey(level))
        {
            GlobalData.LevelConfigData data = GlobalData.LevelConfigDataMap[level];
            if (data != null)
            {
                // Out-of-range star counts map to the nearest tier, so 0 returns the one-star
                // score and 5 returns the three-star score.
                star = Mathf.Clamp(star, 1, 3);

                if (star == 1)
                {
                    return data.StarOneScore;
                }
                else if (star == 2)
                {
                    return data.StarTwoScore;
                }
                else if (star == 3)
                {
                    return data.StarThreeScore;
                }
            }
        }

        return 0;
    }


    public static int GetScore(int level)
    {
        return ObscuredPrefs.GetInt(GetScoreKey(level), 0);
    }


    public static void SetScore(int level, int score)
    {
        // Keeps only the best score. An equal score is rewritten, but a lower one is ignored and
        // leaves the star total untouched.
        if (score >= GetScore(level))
        {
            ObscuredPrefs.SetInt(GetScoreKey(level), score);
            totalStarsUpdatePending = true;
        }
    }


    public static void DeleteScore(int level)
    {
        ObscuredPrefs.DeleteKey(GetScoreKey(level));
        totalStarsUpdatePending = true;
    }


    public static bool GetUnlock(int level)
    {
        // Unlocking is a single high-water mark, so every level up to it counts as unlocked.
        return level <= GetMaxUnlockedLevel();
    }


    public static bool SetUnlock(int level)
    {
        if (level > GetMaxUnlockedLevel())
        {
            SetMaxUnlockedLevel(level);
            return true;
        }

        return false;
    }


    public static void DeleteUnlock(int level)
    {
        // Relocks this level and every one above it by lowering the mark to level - 1. Level 1 is
        // never relocked, and a level above the mark changes nothing; with max 10, DeleteUnlock(4)
        // leaves max 3.
        if (level <= GetMaxUnlockedLevel() && level >= 2)
        {
            SetMaxUnlockedLevel(level - 1);
        }
    }


    public static int GetMaxUnlockedLevel()
    {
        // Defaults to 1 so the first level is unlocked on a fresh install.
        return ObscuredPrefs.GetInt("MaxUnlockedLevel", 1);
    }

    public static void SetMaxUnlockedLevel(int level)
    {
        ObscuredPrefs.SetInt("MaxUnlockedLevel", level);
        PlayerPrefs.Save();
    }

    public static void WelcomePackFirstOccurance(bool Value)
    {
        ObscuredPrefs.SetBool("WelcomePackOccrance", Value);
    }

    public static bool IsWelComePackCame()
    {
        return ObscuredPrefs.GetBool("WelcomePackOccrance");
    }


    public static int GetTotalStars()
    {
        UpdateTotalStars();
        return ObscuredPrefs.GetInt("TotalStars", 0);
    }


    public static void SetTotalStars(int stars)
    {
        ObscuredPrefs.SetInt("TotalStars", stars);
    }


    /// <summary>
    /// Starts true so the first total-star read in a session always recounts.
    /// </summary>
    static bool totalStarsUpdatePending = true;

    /// <summary>
    /// The recount sums GetStar over levels 1 to 6000, each reading its saved score, so levels
    /// outside that range never contribute. A value written through SetTotalStars is replaced at
    /// the next read whenever a recount is pending.
    /// </summary>
    static void UpdateTotalStars()
    {
        if (totalStarsUpdatePending)
        {
            int s = 0;
            for (int i = 1; i <= 6000; i++)
            {
                s += GetStar(i);
            }
            SetTotalStars(s);
        }
        totalStarsUpdatePending = false;
    }

}
