/*
 * After the base click handling, logs the button hit to Google Analytics, with a label chosen by
 * the ENABLE_NEVERLAND flag, and to Firebase, then opens the theme screen.
 */
using UnityEngine;
using GameAnalyticsSDK;
using ValbeNex;
using Welrinor;

public class ThemeButton : CancelAutoPlayButton
{
    protected override void OnClick()
    {
        base.OnClick();
		WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", ValbeNexConfig.ENABLE_NEVERLAND ? "MapThemeStar" : "MapTheme");
        ValbeNexbaseAnalytics.SendButtonHit("Theme", "MapButton");
        WelrinorSingletonSafe<ThemeUI>.Instance.Show();
    }
}
