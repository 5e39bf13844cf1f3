/*
 * Owns the persisted crown rush state and its rules. Initialize loads the model from obscured
 * prefs and then calls CheckForCrownRush, which may start a new event window. The streak, from 0
 * to 5, is the event level: CrownRushLevelUP raises it, CrownRushReset clears it, and
 * GetBoostForCurrentLevel maps it to a boost list. The UI classes poll IsCrownRushLive,
 * GetCurrentLevel and GetCrownRemainingTime each frame or on enable.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using Welrinor.CrownRush;
using ValbeNex;
public class CrownRushManager : WelrinorSingleton<CrownRushManager>
{
    private const string PP_CROWN_RUSH_KEY = "CrownRushManager.CrownRushDataKey";
	/// <summary>
	/// Null until Initialize finds saved data or CheckForCrownRush creates a model. Several members
	/// check for null, but GetCrownRemainingTime, SetIntroShowTrue and CrownRushLevelUP dereference
	/// it directly.
	/// </summary>
	CrownRushModel CrownRushData;
	public bool IsCrownRushAvailable
    {
        get { return ValbeNexConfig.ENABLE_ICERUSH; }
    }

    /// <summary>
    /// Every time comparison in the model goes through this property. It uses UnbiasedTime's UTC
    /// when an instance exists and the system UTC clock otherwise.
    /// </summary>
    public DateTime Now
    {
        get
        {
            if (UnbiasedTime.Instance != null)
            {
                return UnbiasedTime.Instance.UtcNow();
            }
            return DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Returns false when no ItemManager exists yet, which blocks a new event and blanks the timer
    /// text.
    /// </summary>
    public bool CanResetIceRush()
    {
		return WelrinorSingleton<ItemManager>.HasInstance && WelrinorSingleton<ItemManager>.Instance.CanRewardIceRush();
    }

    public void Initialize()
    {
        CrownRushData = WelrinorJsonConvert.DeserializeObscuredPrefs<CrownRushModel>(PP_CROWN_RUSH_KEY, null);
        CheckForCrownRush();
    }

    /// <summary>
    /// A new window needs three things: the feature flag, a max unlocked level of at least 310, and
    /// ItemManager's permission.
    /// </summary>
    public void CheckForCrownRush()
    {
        if (IsCrownRushAvailable && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 310 && CanResetIceRush())
        {
            // A model that has ended but whose NextStartTime is still ahead is kept as it is.
            // IsCrownRushLive then reports false until a later check replaces it.
            if (CrownRushData == null|| (!CrownRushData.IsLive() && CrownRushData.NextStartTime < Now))
            {
                // The window is 1440 minutes long, with a 1400-minute gap before the next start.
                // The new model has streak 0 and IsIntroShown false, and it is not written to
                // prefs here; the next Save stores it.
                CrownRushData = new CrownRushModel(1440, 1400);
            }
        }
    }

    /// <summary>
    /// The streak is zeroed in memory only. Until Save runs, a RefreshPause reload brings back the
    /// saved streak.
    /// </summary>
    public void CrownRushReset()
    {
        if (CrownRushData != null)
        {
            CrownRushData.CurrentStreak = 0;
            Debug.Log("Crownrush Resetted!");
        }
    }

    /// <summary>
    /// Returns 0 when no model exists, which the UI treats as no crown.
    /// </summary>
    public int GetCurrentLevel()
    {
        if (CrownRushData != null)
        {
            return CrownRushData.CurrentStreak;
        }
        return 0;
    }

    public bool IsCrownRushLive()
    {
        return IsCrownRushAvailable && CrownRushData != null && CrownRushData.IsLive();
    }

    public TimeSpan GetCrownRemainingTime()
    {
        // Requires a model; callers check IsCrownRushLive first. The result is negative once
        // EndTime has passed.
        return CrownRushData.GetRemainingTime();
    }

	/// <summary>
	/// Loads the model lazily. When there is still no model, the intro counts as shown, so it is
	/// never offered without an event.
	/// </summary>
	public bool IsIntroShown()
    {
		if (CrownRushData == null)
			Initialize();
		return CrownRushData == null || CrownRushData.IsIntroShown;
	}
    public void SetIntroShowTrue()
    {
        CrownRushData.IsIntroShown = true;
		Save();
    }

    /// <summary>
    /// The streak caps at 5, which is the highest case GetBoostForCurrentLevel handles. A level-up
    /// at the cap is not saved again.
    /// </summary>
    public void CrownRushLevelUP()
    {
        if (CrownRushData.CurrentStreak < 5)
        {
            CrownRushData.CurrentStreak++;
            Save();
        }
    }

	/// <summary>
	/// Serializes the whole model, so the intro flag, streak and both times are stored together
	/// under one key.
	/// </summary>
	protected override void Save()
	{
		string serializedString = WelrinorJsonConvert.Serialize(CrownRushData, string.Empty);
		ObscuredPrefs.SetString(PP_CROWN_RUSH_KEY, serializedString);
	}

    /// <summary>
    /// Reloads from prefs, discarding any in-memory change that was not saved, and may start a new
    /// window.
    /// </summary>
    protected override void RefreshPause()
    {
        Initialize();
    }

    /// <summary>
    /// The lists are cumulative. For example, level 3 gives ThunderBubble, Magic and Splash. Level
    /// 0, or any other value outside 1 to 5, returns null.
    /// </summary>
    public List<BoostType> GetBoostForCurrentLevel()
    {
        switch (GetCurrentLevel())
        {
            case 1:
                return new List<BoostType>
                {
                    BoostType.ThunderBubble
                };

            case 2:
                return new List<BoostType>
                {
                    BoostType.ThunderBubble,
                    BoostType.Magic
                };

            case 3:
                return new List<BoostType>
                {
                    BoostType.ThunderBubble,
                    BoostType.Magic,
                    BoostType.Splash
                };

            case 4:
                return new List<BoostType>
                {
                    BoostType.ThunderBubble,
                    BoostType.Magic,
                    BoostType.Bomb,
                    BoostType.Splash
                };

            case 5:
                return new List<BoostType>
                {
                    BoostType.ThunderBubble,
                    BoostType.Magic,
                    BoostType.Bomb,
                    BoostType.Splash,
                    BoostType.Arrow
                };

            default:
                return null;
        }
    }
}
