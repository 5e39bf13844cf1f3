/*
 * Stores the player's ticket count and the silver and gold key counts as static fields, mirrored
 * into ObscuredPrefs. Initialize loads them, and every change goes through SaveKeys or SaveTicket,
 * which floor negative counts at zero before writing. SaveTicket also raises TicketChanged for
 * listeners. Adding a ticket only works when the count is zero, and adding or spending one can
 * schedule a local refill notification timed from NeverlandManager's remaining event time.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using Welrinor.Notification;

public class NItemManager : WelrinorSingleton<NItemManager>
{
    /// <summary>
    /// Starts as an empty lambda so SaveTicket can invoke it without a null check.
    /// </summary>
    public static Action TicketChanged = () => { };

    public static int Ticket;
    public static int SilverKey = 0;
    public static int GoldKey = 0;

    const string PP_KEY_TICKET = "Tickets";
    const string PP_KEY_SILVER = "Silver";
    const string PP_KEY_GOLD = "Gold";

    int? notificationId;

    public DateTime UtcNow
    {
        get { return UnbiasedTime.Instance.UtcNow(); }
    }

    public void Initialize()
    {
        // If any one of the three keys is missing, all three counts are reset and written, so one
        // lost key also resets the other two.
        if (!ObscuredPrefs.HasKey(PP_KEY_TICKET)
            || !ObscuredPrefs.HasKey(PP_KEY_SILVER)
            || !ObscuredPrefs.HasKey(PP_KEY_GOLD))
        {
            // The default state is one ticket and no keys.
            Ticket = 1;
            SilverKey = 0;
            GoldKey = 0;

            SaveKeys();
            SaveTicket();
        }
        // Reads back from prefs even right after the defaults were written, so the statics always
        // match what was stored.
        Ticket = ObscuredPrefs.GetInt(PP_KEY_TICKET);
        SilverKey = ObscuredPrefs.GetInt(PP_KEY_SILVER);
        GoldKey = ObscuredPrefs.GetInt(PP_KEY_GOLD);
    }

    public void AddKeys(int count, bool isSilverKey)
    {
        WelrinorLog.Warn("Adding Key: " + count);
        if (isSilverKey)
        {
            // Key counts are capped at the amount that opens the chest. For example, with a cap of
            // 5, holding 4 and adding 3 leaves 5.
            SilverKey = UnityEngine.Mathf.Min(SilverKey + count, AppConfig.NEVERLAND_KEY_TO_OPEN_SILVER);
        }
        else
        {
            GoldKey = UnityEngine.Mathf.Min(GoldKey + count, AppConfig.NEVERLAND_KEY_TO_OPEN_GOLD);
        }

        SaveKeys();
    }

    /// <summary>
    /// Checks only that count keys are held. On success it clears the chosen key type to zero
    /// rather than subtracting count, so spending 5 of 7 silver keys leaves 0.
    /// </summary>
    public bool TrySpendKeys(int count, bool isSilverKey)
    {
        bool canSpend = isSilverKey ? SilverKey >= count : GoldKey >= count;
        if (!canSpend)
            return false;

        if (isSilverKey)
        {
            SilverKey = 0;
        }
        else
        {
            GoldKey = 0;
        }

        SaveKeys();

        return true;
    }

    /// <summary>
    /// Clamps negative counts to zero and then writes both key types, even when only one changed.
    /// </summary>
    void SaveKeys()
    {
        if (SilverKey < 0)
        {
            SilverKey = 0;
        }

        if (GoldKey < 0)
        {
            GoldKey = 0;
        }

        ObscuredPrefs.SetInt(PP_KEY_SILVER, SilverKey);
        ObscuredPrefs.SetInt(PP_KEY_GOLD, GoldKey);
    }

    /// <summary>
    /// This function can be called w/o worrying the ticket logic as the
    /// ticket cannot be added if the ticket count is not zero
    /// </summary>
    /// <param name="count"></param>
    public void AddTicket(int count = 1, bool resetNotification = true)
    {
        WelrinorLog.Warn("Adding Ticket : " + count);
        if (Ticket > 0)
        {
            WelrinorLog.Warn(" Rejecting Ticket: I already have Ticket and you are adding again");
            return;
        }

        // Because of the early return, this only runs from zero, so the result is always exactly
        // count.
        Ticket += count;
        SaveTicket();

        if (resetNotification)
        {
            SetTicketRefilNotification();
        }
    }

    /// <summary>
    /// Use Ticket to pass for Neverland.
    /// In addition to the Ticket manipulation, also sets ticket refill notification to notify players
    /// the next time ticket is available
    /// </summary>
    /// <param name="count"></param>
    public void SpendTicket(int count)
    {
        if (Ticket >= count)
        {
            Ticket -= count;
            SaveTicket();
            SetTicketRefilNotification();
        }
        else
        {
            WelrinorLog.Error("No Ticket");
        }
    }

    /// <summary>
    /// Save current ticket information to the internal storage
    /// </summary>
    void SaveTicket()
    {
        // A negative count, for example from an oversized spend, is stored as zero.
        if (Ticket < 0)
        {
            Ticket = 0;
        }

        ObscuredPrefs.SetInt(PP_KEY_TICKET, Ticket);

        // Listeners are notified after every save, including saves made by Initialize.
        TicketChanged();
    }

    void SetTicketRefilNotification()
    {
        double timeInSeconds = WelrinorSingleton<NeverlandManager>.Instance.GetRemainingTime().TotalSeconds;
        //Do not "refill" up until the time it hits zero
        if (Ticket > 0 || timeInSeconds < 60)
        {
            return;
        }

        //Cancel any previously scheduled notification
        CancelTicketNotification();
        UnityEngine.Debug.Log("Settng notifications");
        if (WelrinorSetting.HasInstance && LocalNotifications.HasInstance
            && WelrinorSetting.Instance.userSetting.notificationOn
            && WelrinorSetting.Instance.userSetting.bonusLevelNotificationOn)
        {
            // The remaining seconds are truncated to an int. The returned id is kept so the next
            // call can cancel this notification first.
            notificationId = LocalNotifications.Instance.ScheduleNeverlandTicket((int)timeInSeconds);
        }
    }

    void CancelTicketNotification()
    {
        if (notificationId.HasValue && WelrinorNotificationController.HasInstance)
        {
            WelrinorNotificationController.Instance.CancelLocalNotification(notificationId.Value);
        }
    }
}
