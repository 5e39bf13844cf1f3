/*
 * Tracks cooldown timers for bonus events, each held as a BonusEventState in an array indexed by
 * the BonusEvents value, so the array order must match the enum. The array is built lazily on
 * first access to BonusEventInfo, and each state reads its next fire time from ObscuredPrefs,
 * defaulting to the current unbiased time. CheckVisibility compares that time with now, and
 * ResetTime pushes it forward by the event's delay and stores it.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class TimelyEventsManager
{
    #region Variables

    public class PlayerPrefsKeys
    {
        // These prefs should be sorted to the time of their appearance in the game
        public const string LIFE_KEY = "LIFE_KEY";



    }

    public class RefreshTime
    {
        /// <summary>
        /// Seconds that ResetTime adds for the Life event.
        /// </summary>
        public const float LIFE_TIME = 1000.0f;
    }

    public enum BonusEvents
    {
        None = 0,
        Life,

    }

    public class BonusEventState
    {
        public BonusEvents eventName;
        public ObscuredInt numCoins;


        public System.DateTime nextTime;
        public string key;
        public float refreshDelayInSeconds;

        public BonusEventState(BonusEvents eventName, ObscuredInt numCoins, string key, float refreshDelayInSeconds)
        {
            this.eventName = eventName;
            this.numCoins = numCoins;


            this.key = key;
            // With no stored value the default is now, so a new event is visible at once.
            nextTime = System.DateTime.Parse(ObscuredPrefs.GetString(key, UnbiasedTime.Instance.Now().ToString()));
            this.refreshDelayInSeconds = refreshDelayInSeconds;
        }
    }

    static BonusEventState[] bonusEventInfo = null;

    #endregion

    #region Functions

    public static void Initilize()
    {
        // Index 0 is None with a null key, so its time is never stored; index 1 is Life with its
        // 1000 second cooldown.
        bonusEventInfo = new BonusEventState[]
        {
            new BonusEventState(BonusEvents.None, 0, null, 0),
             new BonusEventState(BonusEvents.Life, 1, PlayerPrefsKeys.LIFE_KEY, RefreshTime.LIFE_TIME)
        };
    }

    public static BonusEventState[] BonusEventInfo
    {
        get
        {
            if (bonusEventInfo == null)
            {
                Initilize();
            }
            return bonusEventInfo;
        }
    }

    // Return what will be the next fire time of an event
    public static System.DateTime GetNextFireTime(BonusEvents bonusEventValue)
    {
        BonusEventState bonusEvent = BonusEventInfo[(int)bonusEventValue];
        return bonusEvent.nextTime;
    }

    // Corresponding event title will be visible or not on Title Screen
    public static bool CheckVisibility(BonusEvents bonusEventValue)
    {
        BonusEventState bonusEvent = BonusEventInfo[(int)bonusEventValue];
        // None is always visible; any other event stays hidden until its next fire time has
        // passed.
        if ((int)bonusEventValue != 0 && bonusEvent.nextTime > UnbiasedTime.Instance.Now())
        {
            return false;
        }

        return true;
    }

    // Increase Time when Failed or Claimed
    public static void ResetTime(BonusEvents eventName)
    {
        ResetTime((int)eventName);
    }

    /// <summary>
    /// Reads the field directly rather than through BonusEventInfo, so the array must already be
    /// built.
    /// </summary>
    public static void ResetTime(int index)
    {
        bonusEventInfo[index].nextTime = UnbiasedTime.Instance.Now().AddSeconds(bonusEventInfo[index].refreshDelayInSeconds);
        if (bonusEventInfo[index].key != null)
        {
            ObscuredPrefs.SetString(bonusEventInfo[index].key, bonusEventInfo[index].nextTime.ToString());
        }
    }

    #endregion
}
