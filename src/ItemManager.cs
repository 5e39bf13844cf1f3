/*
 * Keeps the player's lives, gems and spins in static fields, loads them from ObscuredPrefs in
 * Initialize, and writes them back through SaveLife, SaveGems and SaveSpins. Those methods clamp
 * negatives to zero and raise the matching changed action. A repeating life timer event is
 * registered with WelrinorEventManager every LIFE_TIMER_SEC seconds; spending from a full stock
 * restarts it, and GetTimeToFullLife adds whole timer periods to its remaining time. An
 * infinite-life deadline, stored as a date, turns SpendLife into a no-op until it passes. Life and
 * spin changes reschedule local notifications, and the CanReward methods gate rewards on the state
 * of UnbiasedTime.
 */
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using ValbeNex;
using FBAnalytics = ValbeNex.ValbeNexbaseAnalytics;

public class ItemManager : WelrinorSingleton<ItemManager>
{
	/// <summary>
	/// Upper bound on how far ahead of now SetInfinite may push the infinite-life deadline.
	/// </summary>
	public const int MAX_INFINITE_LIFE_HOURS = 100;

	/// <summary>
	/// Static, so every caller sees one count; the Save methods persist these values and fire the
	/// changed actions.
	/// </summary>
	public static int Lifes;
    /// <summary>
    /// Stored cap before the bonuses that CapOfLife adds; it defaults to 4 when no value is saved.
    /// </summary>
    private static int capOfLife;
    public static int Gems;
    public static int Spins;

    /// <summary>
    /// These start as empty delegates, so the Save methods can invoke them without a null check.
    /// </summary>
    public static Action LifeChanged = () => { };
    public static Action GemsChanged = () => { };
    public static Action SpinsChanged = () => { };
    
    public const string EVENT_LIFE_TIMER = "ItemManager.EVENT_LIFE_TIMER";
    /// <summary>
    /// Seconds per life timer period: 960 s, or 16 minutes.
    /// </summary>
    const float LIFE_TIMER_SEC = 960;

    const string PP_KEY_CAP_OF_LIFE = "CapOfLife";
    const string PP_KEY_LIFES = "Lifes";
    const string PP_KEY_GEMS = "Gems";
    const string PP_KEY_SPINS = "Spins";
    const string InfiniteLifeKey = "InfiniteLifeKey";
	/// <summary>
	/// Flag recording whether FirebaseCapOfLife has already added its one extra cap slot, so
	/// repeated calls add or remove that slot at most once.
	/// </summary>
	const string PP_KEY_FIRE_LIFE_ADDED = "ItemManager.PP_KEY_FIRE_LIFE_ADDED";

	
	public static int CapOfLife 
	{ 
		get
		{
			// Effective cap is the stored value plus one, plus one more when
			// ValbeNexConfig.MAX_LIFE_INCREASE_NEW is set; with the default stored 4 that gives 5,
			// or 6.
			return capOfLife + 1 + (ValbeNexConfig.MAX_LIFE_INCREASE_NEW ? 1 : 0);
		} 
	}

	/// <summary>
	/// Ids of the last scheduled life and spin notifications, kept so they can be cancelled before
	/// a new one is scheduled.
	/// </summary>
	int? lifeNotificationId = null;
	int? spinNotificationId = null;
	/// <summary>
	/// Infinite lives last while this is later than UtcNow; MinValue means there are none.
	/// </summary>
	DateTime infiniteLifeTill = DateTime.MinValue;
	/// <summary>
	/// Local time the pending full-life notification is due; used to skip rescheduling when a new
	/// due time falls within 30 seconds of it.
	/// </summary>
	DateTime lastFullTime = DateTime.MinValue;


    /// <summary>
    /// Infinite-life checks read the current UTC time from UnbiasedTime.
    /// </summary>
    public DateTime UtcNow { get { return UnbiasedTime.Instance.UtcNow(); } }

    public void Initialize()
    {
        WelrinorSingleton<WelrinorEventManager>.Instance.RegisterEvent(EVENT_LIFE_TIMER, 0, LIFE_TIMER_SEC);

        // Read before the defaults below, because a fresh start fills lives with CapOfLife.
        capOfLife = ObscuredPrefs.GetInt(PP_KEY_CAP_OF_LIFE, 4);
		
        // If any one of the three keys is missing, all three are rewritten: gems and spins to zero
        // and lives to the full cap.
        if (!ObscuredPrefs.HasKey(PP_KEY_GEMS) || !ObscuredPrefs.HasKey(PP_KEY_LIFES) || !ObscuredPrefs.HasKey(PP_KEY_SPINS))
        {
            Gems = 0;
            Spins = 0;
            Lifes = CapOfLife;
            SaveGems();
            SaveLife();
            SaveSpins();
        }
        // Read back even after writing defaults, so both paths end with the values from storage.
        Gems = ObscuredPrefs.GetInt(PP_KEY_GEMS);
        Lifes = ObscuredPrefs.GetInt(PP_KEY_LIFES);
        Spins = ObscuredPrefs.GetInt(PP_KEY_SPINS);
        infiniteLifeTill = WelrinorObscuredPrefs.GetDate(InfiniteLifeKey, DateTime.MinValue);
    }

    public void AddSpin(int count = 1, bool resetNotification = true) {
        WelrinorLog.Warn("Adding Spin: " + count);
        // Spins are added only when the count is zero; a call while a spin is held is logged and
        // ignored, so spins never stack.
        if(Spins > 0) {
            WelrinorLog.Warn(" Rejecting spin: I already have spin and you are adding again");
            return;
        }
        Spins += count;
        SaveSpins();
        WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(WelrinorSingletonSafe<BaseManager>.Instance.sfxReward.fullLife);

        if(resetNotification) {
            ScheduleSpinWheelNotification();
        }
    }

    public void SpendSpin(int count)
    {
        // Asking for more than is held is logged and changes nothing.
        if (Spins >= count)
        {
            Spins -= count;
            SaveSpins();
            
        } else {
            WelrinorLog.Error("Cannot spend spins. " + "Spending " + count + " spins out of " + Spins);
        }
    }

    public void AddGems(int count, ReasonLabel reasonLabel)
    {
        WelrinorLog.Warn("Adding Gems: " + count + " Reason: " + reasonLabel);
        string tourneyID = null;
        
        // The previous tourney id is looked up only for tourney rewards; any exception is logged,
        // and the gems are still added with a null id.
        try {
            if(reasonLabel == ReasonLabel.TourneyGlobal || 
            reasonLabel == ReasonLabel.TourneyLeague) {
            
                tourneyID = WelrinorSingleton<Welrinor.Dalmelix.API.DalmelixTourneyManager>.Instance.GetPreviousTourney().TourneyInfo.TourneyId;
            }
        } catch(Exception ex) {
            WelrinorLog.Exception(ex, null);
        }
        
        // Testing rewards skip both analytics calls but still change the balance.
        if(reasonLabel != ReasonLabel.Testing) {
            WelrinorGoogleAnalytics.Client.SendEventHit(PP_KEY_GEMS, "Added", reasonLabel.ToString(), count, tourneyID, null);
            FBAnalytics.SendCurrencyAddedHit(count, reasonLabel.ToString());
        }


        Gems += count;
        WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(WelrinorSingletonSafe<BaseManager>.Instance.sfxReward.coinAdded);
        
        SaveGems();

        WelrinorSingleton<GameServiceManager>.Instance.ReportRich(Gems);
        // The toast waits 1.5 s; setUseEstimatedTime makes the delay ignore Time.timeScale, so it
        // still shows while the game is paused.
        LeanTween.delayedCall(1.5f, () =>
        {
            WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_GOLD, count), 2.5f);
        }).setUseEstimatedTime(true);
    }

    public bool TrySpendGems(int count, ReasonLabel reasonLabel)
    {
        return TrySpendGems(count, reasonLabel.ToString());
    }

    public bool TrySpendGems(int count, string reasonLabel)
    {
        // Returns false with no analytics and no change when the balance is short; for example, 30
        // gems and a count of 50 leaves 30.
        if (Gems < count)
            return false;
        WelrinorGoogleAnalytics.Client.SendEventHit(PP_KEY_GEMS, "Spend", reasonLabel, count);
        FBAnalytics.SendCurrencySpendHit(count, reasonLabel);
        Gems -= count;
        SaveGems();

        return true;
    }
    
    public bool HasInfiniteLife
    {
        get
        {
            return infiniteLifeTill > UtcNow;
        }
    }

    /// <summary>
    /// Extends from the current deadline if it is still running, otherwise from now. For example,
    /// 90 h left plus 1200 minutes would reach 110 h and is clamped to 100 h. Lives are then filled
    /// and the deadline is stored.
    /// </summary>
    public void SetInfinite(float minutes)
    {
        if (infiniteLifeTill < UtcNow)
            infiniteLifeTill = UtcNow;
        infiniteLifeTill = infiniteLifeTill.AddMinutes(minutes);

        if (infiniteLifeTill > UtcNow.AddHours(MAX_INFINITE_LIFE_HOURS))
            infiniteLifeTill = UtcNow.AddHours(MAX_INFINITE_LIFE_HOURS);
        FullLife();
        WelrinorObscuredPrefs.SetDate(InfiniteLifeKey, infiniteLifeTill);
    }

    public TimeSpan GetInfiniteTimeRemaining()
    {
        // Negative once the deadline has passed.
        return infiniteLifeTill - UtcNow;
    }

    public void AddLife(int num = 1, bool resetTimer = false, bool toast = false)
    {
        WelrinorLog.Warn("Adding life : " + num);
        // Clamped to CapOfLife: at 4 of 5 lives, adding 3 leaves 5.
        Lifes += num;
        if (Lifes > CapOfLife)
            Lifes = CapOfLife;
        
        // Restarts the life timer so the next refill period begins now.
        if (resetTimer)
            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEvent(EVENT_LIFE_TIMER, LIFE_TIMER_SEC);
        if(toast) {
            LeanTween.delayedCall(1.5f, () => {
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_LIFE, num), 2f);
            }).setUseEstimatedTime(true);
        }
        // Saving fires LifeChanged; the full-life notification is then rescheduled for the new
        // count.
        SaveLife();
        SetLifeFullNotification();
    }

    public void IncrementCapOfLife(int count, bool showToast = false)
    {
        if (showToast && WelrinorSingletonSafe<WelrinorToast>.HasInstance) {
            WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_LIFE, count), 4f);
        }
        // Changes the stored cap only and does not clamp Lifes, so a lowered cap is applied later
        // by GetLife or AddLife. The count may be negative, as FirebaseCapOfLife uses it to take a
        // slot back.
        capOfLife += count;
        ObscuredPrefs.SetInt(PP_KEY_CAP_OF_LIFE, capOfLife);
		
    }
	
	/// <summary>
	/// toAdd true adds one cap slot unless the flag says it was already added; toAdd false removes
	/// the slot only if it was. Other combinations do nothing, so the flag and the cap stay in step
	/// across repeated calls.
	/// </summary>
	public void FirebaseCapOfLife(bool toAdd) 
	{
		bool already = ObscuredPrefs.GetBool(PP_KEY_FIRE_LIFE_ADDED, false);
		if(toAdd && !already) 
		{
			IncrementCapOfLife(1);
			ObscuredPrefs.SetBool(PP_KEY_FIRE_LIFE_ADDED, true);
		} else if(!toAdd && already) 
		{
			IncrementCapOfLife(-1);
			ObscuredPrefs.SetBool(PP_KEY_FIRE_LIFE_ADDED, false);
		}
	}
	
    public void FullLife()
    {
        WelrinorSingletonSafe<BaseManager>.Instance.CreatePlayAudioObject(WelrinorSingletonSafe<BaseManager>.Instance.sfxReward.fullLife);

        Lifes = CapOfLife;;
        SaveLife();
        SetLifeFullNotification();
    }

    public int GetLife()
    {
        // Trims lives that exceed a cap that has since dropped, and persists the trimmed value.
        if (Lifes > CapOfLife)
        {
            Lifes = CapOfLife;
            SaveLife();
        }
        return Lifes;
    }

    public bool IsLifeFull()
    {
        // Exact comparison: a count above the cap reads as not full until GetLife trims it.
        return Lifes == CapOfLife;
    }

    public void SpendLife(int count)
    {
        // Under infinite lives nothing is spent or saved.
        if (HasInfiniteLife)
            return;

        if (Lifes >= count)
        {
            // Spending from a full stock restarts the life timer, so the first refill comes one
            // full period later.
            if (Lifes == CapOfLife)
                WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEvent(EVENT_LIFE_TIMER, LIFE_TIMER_SEC);
            Lifes -= count;
            SaveLife();
            SetLifeFullNotification();
        }
        else
        {
            WelrinorLog.Error("Cannot spend life,no life");
        }
    }

    /// <summary>
    /// Writes all three counters after the base save; each Save method also fires its changed
    /// action.
    /// </summary>
    protected override void Save()
    {
        base.Save();
        SaveLife();
        SaveGems();
        SaveSpins();
    }

    void SaveGems()
    {
        if (Gems < 0)
        {
            Gems = 0;
        }
        ObscuredPrefs.SetInt(PP_KEY_GEMS, Gems);
        // Only gems flush PlayerPrefs to disk immediately; lives and spins are written without an
        // explicit flush.
        PlayerPrefs.Save();
       
        GemsChanged();
    }

    void SaveLife()
    {
        if (Lifes < 0)
        {
            Lifes = 0;
        }
        ObscuredPrefs.SetInt(PP_KEY_LIFES, Lifes);
       
        LifeChanged();
    }

    void SaveSpins()
    {
        if (Spins < 0)
        {
            Spins = 0;
        }
        ObscuredPrefs.SetInt(PP_KEY_SPINS, Spins);
       
        SpinsChanged();
    }


    /// <summary>
    /// Adds the time left on the running period to one full period for each further missing life.
    /// For example, with a cap of 5 and 2 lives, (5 - 2 - 1) * 960 = 1920 s is added to what
    /// remains of the current period.
    /// </summary>
    public TimeSpan GetTimeToFullLife()
    {
        if (IsLifeFull())
            return new TimeSpan();
        double toAdd = 0;
        if (Lifes < CapOfLife)
            toAdd = (CapOfLife - Lifes - 1) * LIFE_TIMER_SEC;
        return WelrinorSingleton<WelrinorEventManager>.Instance.GetTimeRemaining(EVENT_LIFE_TIMER).Add(TimeSpan.FromSeconds(toAdd));
    }
    /// <summary>
    /// True once network or local time has updated, or IsTimeout(10) holds. This is looser than
    /// IsUnbiasedTimeReady, which needs the timeout together with local time.
    /// </summary>
    public bool CanRewardLives()
    {
        return UnbiasedTime.Instance.IsNetworkTimeUpdated() || UnbiasedTime.Instance.IsLocalTimeUpdated() || UnbiasedTime.Instance.IsTimeout(10);
    }
    public bool CanRewardNeverlandTicket()
    {
        return CanRewardLives ();
    }
    /// <summary>
    /// Quest, spin wheel and spin tourney rewards need network time alone.
    /// </summary>
    public bool CanRewardQuest()
    {
        return UnbiasedTime.Instance.IsNetworkTimeUpdated();
    }
    public bool CanRewardSpinWheel()
    {
        return UnbiasedTime.Instance.IsNetworkTimeUpdated();
    }
	public bool CanRewardIceRush()
    {
        return IsUnbiasedTimeReady();
    }
    public bool IsUnbiasedTimeReady()
    {
        return UnbiasedTime.Instance.IsNetworkTimeUpdated() || ( UnbiasedTime.Instance.IsLocalTimeUpdated() && UnbiasedTime.Instance.IsTimeout(10) );
    }
    public bool CanRewardSpinTourney() {
        return UnbiasedTime.Instance.IsNetworkTimeUpdated();
    }
    /// <summary>
    /// At 3 or more lives, the pending notification is cancelled and the due time cleared.
    /// Otherwise the due time is (CapOfLife - Lifes) * 960 s; for example, a cap of 5 and 1 life
    /// gives 3840 s. It is rescheduled only if that differs by 30 s or more from the one already
    /// pending.
    /// </summary>
    void SetLifeFullNotification()
    {
        if (Lifes >= 3)
        {
            CancelLifeNotification();
            lastFullTime = DateTime.MinValue;
            return;
        }
        double seconds = (CapOfLife - Lifes) * LIFE_TIMER_SEC;
        // Seconds until the pending due time; with lastFullTime at MinValue this is hugely
        // negative, so the check below does not skip.
        double alreadyPending = lastFullTime.Subtract(DateTime.Now).TotalSeconds;

        if (Math.Abs(seconds - alreadyPending) < 30)
        {
            return;
        }
        CancelLifeNotification();
        lastFullTime = DateTime.Now.AddSeconds(seconds);

        // Schedules only when the settings and notification singletons exist and both the global
        // and the life notification switches are on; the previous notification is already
        // cancelled either way.
        if (WelrinorSingleton<WelrinorSetting>.HasInstance &&
            WelrinorSingleton<LocalNotifications>.HasInstance &&
            WelrinorSingleton<WelrinorSetting>.Instance.userSetting.notificationOn &&
            WelrinorSingleton<WelrinorSetting>.Instance.userSetting.lifeNotificationOn)
        {
            lifeNotificationId = WelrinorSingleton<LocalNotifications>.Instance.ScheduleFullLife((int)seconds);
        }
    }

    void CancelLifeNotification()
    {
        if (lifeNotificationId.HasValue && 
            WelrinorSingleton<Welrinor.Notification.WelrinorNotificationController>.HasInstance)
        {
            WelrinorSingleton<Welrinor.Notification.WelrinorNotificationController>.Instance.CancelLocalNotification(lifeNotificationId.Value);
        }
    }

    void ScheduleSpinWheelNotification() {
        // The time left on the spin wheel event decides when the notification fires.
        double seconds = WelrinorSingleton<WelrinorEventManager>.Instance.GetTimeRemaining("SpinWheelEvent").TotalSeconds;
        if(seconds < 60) {  // do not schedule for under 1 min
            return;
        }

        // Replaces any earlier spin notification before scheduling a new one.
        if(spinNotificationId != null) {
            WelrinorSingleton<Welrinor.Notification.WelrinorNotificationController>.Instance.CancelLocalNotification(spinNotificationId.Value);
        }
        if(WelrinorSingleton<WelrinorSetting>.HasInstance &&
           WelrinorSingleton<LocalNotifications>.HasInstance &&
           WelrinorSingleton<WelrinorSetting>.Instance.userSetting.notificationOn &&
           WelrinorSingleton<WelrinorSetting>.Instance.userSetting.spinNotificationOn){
            spinNotificationId = WelrinorSingleton<LocalNotifications>.Instance.ScheduleSpinWheel((int)seconds);
           }
        
    }

}
