/*
 * Runs the timed Neverland event, which grants one ticket each time its registered event timer in
 * WelrinorEventManager becomes ready while the player holds none. Initialize, which also runs
 * again after returning from pause, loads the item and score managers and then checks the timer.
 * Update checks it every frame. It starts a run by spending a ticket, sells tickets for gems or a
 * rewarded video, and starts chest opening once either key type reaches its threshold. The per-run
 * key counters are set here and read by the pre-roll UI.
 */
using System;
using UnityEngine;
using Welrinor;
using UnityEngine.SceneManagement;
using Welrinor.Notification;
using rowIds = Google2u.Localization.rowIds;

public class NeverlandManager : WelrinorSingleton<NeverlandManager>
{
    public const string PP_NEVERLAND_UPDATE = "Neverland.Update";

    const string EVENT_KEY = "Neverland.PlayTimeRemaining";

    /// <summary>
    /// Zeroed when a run starts. NeverlandPreRollUI reads these to animate the keys won and then
    /// zeroes them again.
    /// </summary>
    public int SilverKeyCollected { get; set; }
    public int GoldKeyCollected { get; set; }
    public bool NeverlandPlayed { get; set; }

    public void Initialize()
    {
        NItemManager.Instance.Initialize();
        NScoreManager.Instance.Initialize();
        

        // If the timer is ready at load, the timer restarts and a ticket is granted. AddTicket
        // ignores the grant if a ticket is already held.
        if (WelrinorEventManager.Instance.IsReady(EVENT_KEY, true))
        {
            ResetEventTime();

            NItemManager.Instance.AddTicket();
        }

        // Removing the handler before adding it keeps repeated Initialize calls, such as from
        // RefreshPause, from stacking duplicate handlers.
        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
    }

    private void Update()
    {
        // Unlike Initialize, this only checks the timer while no ticket is held.
        if (!IsAvailable() && WelrinorEventManager.Instance.IsReady(EVENT_KEY, true))
        {
            ResetEventTime();

            NItemManager.Instance.AddTicket(1, true);
        }
    }

    /// <summary>
    /// When you come back from the background, refresh the ticket value,
    /// in case it has been changed from sources
    /// </summary>
    protected override void RefreshPause()
    {
        base.RefreshPause();

        Initialize();
    }

    public void StartNeverland(bool reset)
    {
        if (reset)
        {
            ResetEventTime();
        }

        // Without a ticket nothing happens, and the timer may still have been reset above.
        if (NItemManager.Ticket > 0)
        {
            SilverKeyCollected = 0;
            GoldKeyCollected = 0;
            NeverlandPlayed = true;

            // When the config flag is set, the run does not consume the ticket.
            if (!ValbeNex.ValbeNexConfig.INFINITE_NEVERLAND_TICKET)
            {
                NItemManager.Instance.SpendTicket(1);
            }

            // The pre-roll UI reads the high score for this same level id.
            GlobalData.SetCurrentLevel(1000001);
            WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(6);
        }
    }

    public void PurchaseTicketByGems(int price, Action callback)
    {
        if (WelrinorSingleton<ItemManager>.Instance.TrySpendGems(price, ReasonLabel.NeverlandTicket))
        {
            // The callback runs after AddTicket even if AddTicket rejected the ticket because one
            // was already held.
            NItemManager.Instance.AddTicket(1, true);

            callback();
        }
        else
        {
            // If the gem spend fails, the diamond shop opens and the callback is not called.
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Neverland");
        }
    }

    public void PurchaseTicketByAd(Action callback)
    {
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Ads", "Video", "NeverlandEnter", 1);

        WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() =>
        {
            NItemManager.Instance.AddTicket(1, true);
            callback();
        });
    }

    public TimeSpan GetRemainingTime()
    {
        return WelrinorEventManager.Instance.GetTimeRemaining(EVENT_KEY);
    }

    public string GetRemainingTimeString()
    {
        return WelrinorEventManager.Instance.GetTimeRemaining(EVENT_KEY).ToWelrinorString();
    }

    public bool IsAvailable()
    {
        return NItemManager.Ticket > 0;
    }

    /// <summary>
    /// Should be called either during Initialize (from the load) or FirstBuildDone() to reset.
    /// If coming back from the NRewardScene (either from map load or from lose popup), you should not
    /// reset. There is other protection mechanism against that.
    /// </summary>
    public void ResetEventTime()
    {
        WelrinorEventManager.Instance.ResetRegisterEvent(EVENT_KEY, 21600f);
    }

    public bool IsAnyTreasueAvailable { get; set; }

    public bool AwardPendingGifts()
    {
        // Either key type reaching its threshold is enough. The flag is set before the chest
        // sequence starts.
        if ( NItemManager.SilverKey >= AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER || NItemManager.GoldKey >= AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD)
        {
            IsAnyTreasueAvailable = true;
            WelrinorSingletonScene<NRewardManager>.Instance.StartOpeningChest();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the opposite of IsAnyTreasueAvailable, so it is false once AwardPendingGifts has
    /// found a chest.
    /// </summary>
    public bool IsAnyTreasureChestLeft()
    {
        return !IsAnyTreasueAvailable;
    }
}
