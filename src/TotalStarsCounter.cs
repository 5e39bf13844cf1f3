/*
 * Shows total stars over three per unlocked level; an unlocked level of 6001 counts as 6000.
 */
using UnityEngine;

public class TotalStarsCounter : WelrinorText
{
    public int totalStars,totalLevels;

    void Start()
    {
        totalStars = LevelPlayerPrefs.GetTotalStars();
        totalLevels = LevelPlayerPrefs.GetMaxUnlockedLevel();
        if(totalLevels == 6001)
        {
            totalLevels--;
        }
        Set(totalStars + "/" + (3*totalLevels).ToString());
    }

}
