/*
 * Shows the crown rush countdown during gameplay and hides itself when no event is live. Start
 * hides it at once if the event is not live. Each frame then either hides it after the event ends,
 * blanks the text when ItemManager forbids the event, or writes the remaining time.
 */
using System;
using Welrinor;
using UnityEngine;

public class CrownrushOverlay :WelrinorUpdater
{
    public WelrinorText CrownRushTimerText;
	public GameObject CrownrushInfo;
	void Start()
    {
        if (!WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive())
            gameObject.SetActive(false);
    }
	protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();
        if (WelrinorSingleton<CrownRushManager>.Instance.IsCrownRushLive())
        {
            if (!WelrinorSingleton<CrownRushManager>.Instance.CanResetIceRush())
            {
                CrownRushTimerText.Set(string.Empty);
                return;
            }
            TimeSpan time = WelrinorSingleton<CrownRushManager>.Instance.GetCrownRemainingTime();
            // When the remaining time is negative, the previous text stays.
            if (time.TotalSeconds >= 0)
            {
                CrownRushTimerText.Set(time.ToWelrinorString());
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
	public void OnCrownRushInfoClick()
    {
		if(CrownrushInfo!=null)
			CrownrushInfo.SetActive(true);
    }
}
