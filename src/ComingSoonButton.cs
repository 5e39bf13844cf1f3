/*
 * Shows an all-levels-completed dialog with a thank-you title. When the configured NewLevelsTime
 * is still in the future, the dialog adds the time left until then. The button reacts only once
 * MaxLevelUnlocked reaches 6000.
 */
using System;
using Google2u;
using Welrinor;

public class ComingSoonButton : WelrinorButtonInteractable
{
    protected override void OnClick()
    {
        if (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 6000)
        {
            base.OnClick();
            ShowComingSoonDialog();
        }
    }

    public static void ShowComingSoonDialog()
    {
        // The leading space separates the countdown from the localized text.
        var ss = " ";
        var config = WelrinorSingleton<ConfigDownloader>.Instance.config.setting;
        var nlt = config.NewLevelsTime;
        if (nlt > DateTime.UtcNow)
            ss += nlt.Subtract(DateTime.UtcNow).ToWelrinorString();

        WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(TextStrings.Get(Localization.rowIds.ID_ALL_LEVELS_COMPLETED) + ss,
            TextStrings.Get(Localization.rowIds.ID_THANK_YOU) + "!", null, true,
            WelrinorSingletonSafe<SpriteLoader>.Instance.others.comingSoon);
    }
}
