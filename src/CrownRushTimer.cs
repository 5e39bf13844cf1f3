/*
 * Updates the pre-level popup's crown rush countdown every frame. While the event is live it shows
 * a localized status prefix plus the remaining time. When the event has ended after being shown
 * live, it closes the play dialog once and then switches the popup back to its normal layout. When
 * ItemManager forbids the event, the text is blanked.
 */
using System;
using Welrinor;
using UnityEngine;

public class CrownRushTimer : WelrinorUpdater
{
    public WelrinorText CrownRushTimerText;
    public CrownRushView CrownRushView;
	/// <summary>
	/// Set while a live event is shown, so the close runs only once per live period rather than
	/// every frame after the end.
	/// </summary>
	bool crushRushActiveUI = false;
	protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();
        if (!WelrinorSingleton<CrownRushManager>.Instance.CanResetIceRush())
        {
            CrownRushTimerText.Set(string.Empty);
            return;
        }
		if (WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive())
        {
			crushRushActiveUI = true;
			TimeSpan time = WelrinorSingleton<CrownRushManager>.Instance.GetCrownRemainingTime();
            // Negative remaining time leaves the last text in place instead of showing a negative
            // value.
            if (time.TotalSeconds >= 0)
            {
                CrownRushTimerText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_REFRESH_STATUS)+" "+time.ToWelrinorString());
            }
        }
        else
        {
			if(crushRushActiveUI)
				ClosePopup();
        }
    }
	private void ClosePopup()
    {
		GetComponent<PreLevelPopUp>().ClosePlayDialog(() =>
		{
			// Unity's overloaded null check skips the layout switch when this component was
			// destroyed before the dialog finished closing.
			if (this != null)
				CrownRushView.SetPlayPopup(false);
		});
		crushRushActiveUI = false;

	}
}
