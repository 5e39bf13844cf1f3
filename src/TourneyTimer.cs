/*
 * Runs on every WelrinorUpdater tick to show the ongoing tourney's countdown and react when it
 * runs out. While the remaining time is zero or more, it writes the same localized label into both
 * timer texts. On the first tick it turns negative, it raises TourneyEnded, shows LoadingPanel,
 * asks DalmelixTourneyManager to refresh and hides TourneyPopup. The manager's RewardAvailable
 * event then hides LoadingPanel and shows the reward popup.
 */
using System;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix.API;

public class TourneyTimer : WelrinorUpdater
{
    public WelrinorText PremiumTimerText;
    public WelrinorText NormalTimerTimerText;
    public TourneyRewardPopupView TourneyRewardPopupView;
    public TourneyPopup TourneyPopup;
    public GameObject LoadingPanel;

    public static event Action TourneyEnded = delegate { };

    bool IsRefreshed;

    private void OnEnable()
    {
        base.OnEnable();
        // Removing the handler before adding it keeps a re-enabled component from handling
        // RewardAvailable twice.
        DalmelixTourneyManager.RewardAvailable -= OnReward;
        DalmelixTourneyManager.RewardAvailable += OnReward;

    }

    private void OnDisable()
    {
        base.OnDisable();
        DalmelixTourneyManager.RewardAvailable -= OnReward;
    }

    void OnReward(Tourney t)
    {
        LoadingPanel.SetActive(false);
        TourneyRewardPopupView.Show();
        TourneyPopup.Hide();
    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        if (WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData == null)
        {
            return;
        }

        if (!WelrinorSingleton<DalmelixTourneyManager>.Instance.CanShowTourneyUI() || WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.OnGoingTourneyId == null)
        {
            return;
        }

        TimeSpan remainingTime = WelrinorSingleton<DalmelixTourneyManager>.Instance.GetOnGoingTourneyRemainingTime();

        // For example, 0.4 seconds left still counts as running. At -0.1 seconds the refresh
        // branch runs once, and IsRefreshed stays true until a later tick sees the time at zero or
        // above again.
        if (remainingTime.TotalSeconds >= 0)
        {
            IsRefreshed = false;
            NormalTimerTimerText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY) +" "+ WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.OnGoingTourneyId+" "+ TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_REFRESH_STATUS) + " : " + remainingTime.ToWelrinorString());
            PremiumTimerText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY) + " " + WelrinorSingleton<DalmelixTourneyManager>.Instance.LocalTourneyData.OnGoingTourneyId + " " + TextStrings.Get(Google2u.Localization.rowIds.ID_TOURNEY_REFRESH_STATUS) + " : " + remainingTime.ToWelrinorString());
        }
        else if(IsRefreshed == false)
        {
            TourneyEnded();
            LoadingPanel.SetActive(true);
            WelrinorSingleton<DalmelixTourneyManager>.Instance.RefreshTourneyData();
            TourneyPopup.Hide();
            IsRefreshed = true;
        }
    }
}
