/*
 * Handles a map button that opens the theme UI while Neverland is active, and otherwise shows a
 * dialog with the player's total stars against a maximum derived from the highest unlocked level.
 * Each branch sends its own analytics events first.
 */
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;

public class StarThemeButton : CancelAutoPlayButton
{
    protected override void OnClick()
    {
        base.OnClick();

        if (GlobalData.IsNeverlandActive)
        {
            ShowThemeUI();
        }
        else
        {
            ShowTotalStar();
        }
    }

    /// <summary>
    /// Show the totalAmount of star collected so far
    /// </summary>

    void ShowTotalStar()
    {
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapStar");

        int Value = LevelPlayerPrefs.GetTotalStars();
        int maxStar = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        // The maximum is rounded up to whole blocks of 20 levels, at 60 stars per block. For
        // example, a highest level of 25 gives (24/20+1)*60 = 120, and 20 gives 60.
        maxStar = ((maxStar - 1) / 20 + 1) * 60;
        string totalValue = Value + "/" + maxStar;

        totalValue = string.Format("\n<size=60><color=#FACF00FF>{0}</color></size>\n", totalValue);
        if (TextStrings.IsRTL)
        {
            // For right-to-left languages, the formatted string, markup included, is reversed
            // before it goes into the dialog text.
            totalValue = totalValue.Reverse();
        }

        WelrinorSingletonSafe<PopupCanvas>.Instance.ShowFBPopup("TotalStarButton", true);

        WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(string.Format(TextStrings.Get(rowIds.ID_EARNED_STARS_TEXT), totalValue)
            + TextStrings.Get(rowIds.ID_EARNED_STARS_TEXT_NEW),
            TextStrings.Get(rowIds.ID_EARNED_STARS),
            null,
            true,
            WelrinorSingletonSafe<SpriteLoader>.Instance.iconStarPopUp,
            TweenMe.ShowEffect.Scale0to1,
            eAlign: WelrinorPivot.None, soundPath: "earn star2").Closed += (res) =>
        {
            // The leaderboard plane is only closed if the popup canvas still exists when the
            // dialog closes.
            if (WelrinorSingletonSafe<PopupCanvas>.HasInstance)
            {
                WelrinorSingletonSafe<PopupCanvas>.Instance.mogasLeaderboardPlane.CloseDisable();
            }

        };
    }

    void ShowThemeUI()
    {
        // The analytics label depends on whether Neverland is enabled in the config.
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", ValbeNex.ValbeNexConfig.ENABLE_NEVERLAND ? "MapThemeStar" : "MapTheme");
        ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("Theme", "MapButton");
        WelrinorSingletonSafe<ThemeUI>.Instance.Show();
    }
}
