/*
 * Answers seasonal-sale questions and stores a seen flag and a purchased flag per pack. The
 * Christmas season uses the local clock and runs from 21 November through 4 January, or always
 * when AppConfig.TEST_XMAS is set. Its remaining time counts down to 5 January. Flags are kept in
 * ObscuredPrefs under a fixed key per pack; unknown packs log an error and share a fallback key.
 */
using System;
using Welrinor;

public class SeasonalPackManager : WelrinorSingleton<SeasonalPackManager>
{
    /// <summary>
    /// Day in January on which the season ends: the check uses Day &lt; 5, so 4 January is the last
    /// sale day, and the countdown targets 5 January.
    /// </summary>
    private const int JAN_LAST_DATE = 5;

    public bool IsChristmas
    {
        get { return IsChristmasFunc(); }
    }

    private bool IsChristmasFunc()
    {
        if (AppConfig.TEST_XMAS)
        {
            return true;
        }

        // DateTime.Now is local time, so the season boundaries follow the device's time zone.
        DateTime now = DateTime.Now;
        if(now.Month == 12)
        {
            return true;
        }
        if (now.Month == 1 && now.Day < JAN_LAST_DATE)
        {
            return true;
        }

        if (now.Month == 11 && now.Day >= 21)
        {
            return true;
        }

        return false;
    }

    public TimeSpan GetChristmasSaleTimeRemaining()
    {
        // In January the target is 5 January of the current year; in any other month it is 5
        // January of the next year. For example, from 20 December the countdown runs to 5 January
        // following.
        int nextYear = DateTime.Now.Month == 1 ? DateTime.Now.Year : DateTime.Now.Year + 1;
        DateTime nextXmas = new DateTime(nextYear, 1, JAN_LAST_DATE);
        return nextXmas - DateTime.Now;
    }

    public bool IsIndependence
    {
        // Always false, so no Independence season is ever active.
        get { return false; }
    }

    public string GetSaleTimeRemaining(PackType pack)
    {
        switch (pack)
        {
            case PackType.CHRISTMAS:
                // Out of season, or for any pack other than CHRISTMAS, the result is an empty
                // string.
                if (IsChristmas)
                {
                    return GetChristmasSaleTimeRemaining().ToWelrinorString();
                }
                break;
        }
        return string.Empty;
    }

    public bool IsPackSeen(PackType pack)
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(GetSeenPPKey(pack));
    }

    public void SetPackSeen(PackType pack)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(GetSeenPPKey(pack), true);
    }

    public bool IsPackPurchased(PackType pack)
    {
        return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetBool(GetPPKey(pack));
    }

    public void SetPackPurchased(PackType pack)
    {
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(GetPPKey(pack), true);
    }

    private string GetPPKey(PackType pack)
    {
        switch (pack)
        {
            case PackType.WELCOME: return "WelcomePurchased";
            case PackType.PREMIUM: return "PremiumPurchased";
            case PackType.INDEPENDENCE: return "IndependencePurchased";
            case PackType.CHRISTMAS: return "ChristmasPurchased";
        }
        // Reached for NONE or any unlisted value; all such packs share one fallback key.
        WelrinorLog.Error("SeasonalPackManager.GetPPKey : Unknown pack: " + pack);
        return "PackPurchased";
    }

    private string GetSeenPPKey(PackType pack)
    {
        switch (pack)
        {
            case PackType.WELCOME: return "WelcomeSeen";
            case PackType.PREMIUM: return "PremiumSeen";
            case PackType.INDEPENDENCE: return "IndependenceSeen";
            case PackType.CHRISTMAS: return "ChristmasSeen";
        }
        WelrinorLog.Error("SeasonalPackManager.GetSeenPPKey : Unknown pack: " + pack);
        return "PackSeen";
    }

    /// <summary>
    /// NONE has no key of its own, so passing it to the flag methods logs an error and uses the
    /// fallback key.
    /// </summary>
    public enum PackType
    {
        NONE,
        WELCOME,
        PREMIUM,
        INDEPENDENCE,
        CHRISTMAS
    }
}
