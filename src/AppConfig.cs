/*
 * Holds game-balance numbers as static constants and tables, and turns some of them into a value
 * on request: by level band, by a pick from a table, by product id, or from live state. The level
 * getters branch on fixed thresholds, with the Neverland check taking priority. GetLocalGiftTime
 * reads the highest unlocked level from UnlockManager through GetLevelMulti rather than taking a
 * level as input. The Neverland booster prices and the two key properties read ValbeNexConfig on
 * every access. MapScreenLoaded must be called to refresh ConfigAdjustFactor, which combines a
 * ConfigDownloader setting, the current gem count and the in-app purchase total from
 * LocalAnalytics into one clamped factor.
 */
using UnityEngine;
using System.Collections.Generic;
using Welrinor;
using ValbeNex;
using Currency = Welrinor.BillingManager.Currency;

/// <summary>
/// The class responsible for setting App configurations. Call it through AppManager
/// </summary>
public class AppConfig
{
    // Debug flag.
    public static bool TEST = false;
    public static bool TEST_RESOURCES = false;
    public static bool TEST_LEVELUP = false;
    public static bool TEST_XMAS = false;

    public static bool TEST_DAY_DIFFERENCE = false; // if yes, the day difference from local time is not quantizes

    /// <summary>
    /// Signed bounds in pairs, an upper add limit and a lower sub limit, with separate pairs below
    /// for the rigged and skill variants.
    /// </summary>
    public const float MAX_ADD_PERCENT = 0.75f;
    public const float MAX_SUB_PERCENT = -0.35f;

    public const float MAX_ADD_PERCENT_RIGGED = 0.35f;
    public const float MAX_SUB_PERCENT_RIGGED = -0.20f;

    public const float MAX_ADD_PERCENT_SKILL = 0.50f;
    public const float MAX_SUB_PERCENT_SKILL = -0.35f;

    public const int INITIAL_LIFE_CAP = 4;
    public const float LIFE_TIMER_SEC = 960f;
    public const int TENSION_BALLS = 6;
    public const int CONTINUE_BALLS = 9;

    /// <summary>
    /// Public static arrays like this one are not readonly, so any code can replace them or edit
    /// their entries at runtime; only the const values in this class are fixed.
    /// </summary>
    public static int[] CONTINUE_REWARDED_VIDEO_BALLS = { 2, 3, 3, 4 };

    public const int PLUS_BALLS_BOOST_BALLS = 5;
    public const int REW_VIDEO_MAX_PURCHASE_AMOUNT = 250;
    public const int CONTINUE_REW_VIDEO_MAX_PURCHASE_AMOUNT = 100;
    public const int BOOSTER_REW_VIDEO_MAX_PURCHASE_AMOUNT = 100;

    /// <summary>
    /// Four entries, the same count as CONTINUE_REWARDED_VIDEO_BALLS, growing from a single Pack to
    /// two.
    /// </summary>
    public static ContinueBoosterPack[] ContinueBoosterPacks = new ContinueBoosterPack[]
        {
            new ContinueBoosterPack(new Pack(6, 1)),
            new ContinueBoosterPack(new Pack(6, 1), new Pack(11, 1)),
            new ContinueBoosterPack(new Pack(6, 2), new Pack(11,  1)),
            new ContinueBoosterPack(new Pack(6, 2), new Pack(11, 2))
        };

    /// <summary>
    /// Five base delays; GetLocalGiftTime clamps its index into this range and scales the chosen
    /// entry by the level multiplier.
    /// </summary>
    public static int[] LocalGiftTime = { 450, 600, 750, 900, 1100 };

    // Gift configurations.
    private static float _configAdjustFactor = 1;
    // "<1" means harder, ">1" means easier
    public static int[] GoldGiftRate = { 20, 25, 25, 40 };
    public static int[] GoldGiftLocal = { 5, 5, 6, 8 };
    public static int[] InfiniteLifeGiftLocal = { 30, 45, 45, 90 };
    public static int[] GoldGiftSpinWheel = { 8, 10, 12 };
    public static int[] GoldGiftQuest = { 15, 20, 20, 30 };
    public static int[] GoldGiftLocal_FreeUser = { 4, 4, 6, 6 };
    public static int[] GoldGiftSpinWheel_FreeUser = { 6, 8, 8 };
    public static int[] GoldWillChurn = { 25, 30, 50 };
    public static int[] InifiniteLifeWillChurn = { 60, 90, 90, 120 };
    public static int[] GoldGiftFbLogin = { 10, 10, 15 };
    public static int[] GoldGiftFbInvite = { 3, 3, 3, 4 };
    public static int[] GoldGiftFbTwitterPost = { 3, 3, 4, 6 };
    public static int[] GoldGiftRewardedVideo = { 3, 3, 4, 4, 5 };
    
    public static List<GiftManager.GiftReward> LevelRushGifts = new List<GiftManager.GiftReward> { 
        new GiftManager.GiftReward(GiftManager.GiftType.BOMB, 1, ReasonLabel.LevelRushGift),
        new GiftManager.GiftReward(GiftManager.GiftType.INFINITE_LIFE, 120, ReasonLabel.LevelRushGift),
        new GiftManager.GiftReward(GiftManager.GiftType.COLORFUL, 1, ReasonLabel.LevelRushGift)
    };
    
    // if day 1, user gets all of these in order.
    // if day 2... day 3... randomly.
    public class FirstGoldGift
    {
        /// <summary>
        /// These nested arrays share names with the outer ones, so AppConfig.GoldGiftLocal and
        /// AppConfig.FirstGoldGift.GoldGiftLocal are separate tables.
        /// </summary>
        public static int[] GoldGiftLocal = { 10, 15, 20 };
        public static int[] GoldGiftSpinWheel = { 20, 25, 30 };
        public static int[] GoldGiftQuest = { 35, 40, 50 };
    }

    public const int BASE_GOLD_VALUE = 50;

    // Spin wheel costs in order
    public static int[] SPIN_WHEEL_COST = new int[] { 20, 30, 40, 50, 60, 70, 80 };
    public const int FULL_LIFE_COST = 40;

    // continue costs. this will deplete after first time.
    public static int[] ContinueCost = new int[] { 50, 70, 90, 110, 125, 150, 175, 200 };
    public static int MAX_CONTINUE_COST = 350;

    // Booster configurations.

    public const int NEVERLAND_BOOSTER_DEFAULT_PRICE = 35;

    public static int[] NeverlandLifeCost = { 10, 15, 25, 38, 50 };
    public static int[] ContinueCostNeverLand = { 10, 15, 25, 38, 50 };

    /// <summary>
    /// Private, so it is reached only through SilverGiftCoin.
    /// </summary>
    private static int[] GoldGiftSilver = { 5, 7, 8, 8, 10 };
    public static int[] GiftSilverKeys = { 4, 5, 6, 7 };

    // Level/neverland configurations.
    
    public const int NEVERLAND_CONFIG_DATA_FROM = 1000002;
    public const int NEVERLAND_CONFIG_DATA_TO = 1000016;
    public const int NEVERLAND_LIFE_TIMER_SEC = 21600;
    public const int NEVERLAND_FREEZE_TIME_SEC = 10;
    public const int MAX_CONTINUE = 1;

    public const int MAX_VIDEO_CONTINUE_NEVERLAND = 1;
    public const int MAX_VIDEO_CONTINUE_NORMAL = 3;

    public const int NEVERLAND_MIN_DURATION_MINUTE = 1;
    public const int NEVERLAND_MAX_DURATION_MINUTE = 3; // the bonus level rewards turn to silver key after this duration

    public const int BASE_NEVERLAND_CONTINUE_COST = 10;
    public const int MAX_NEVERLAND_CONTINUE_COST = 100;

    /// <summary>
    /// The silver and gold key probabilities add up to 100.
    /// </summary>
    public const int NEVERLAND_SILVER_KEY_PROBABILITY = 75;
    public const int NEVERLAND_SILVER_SPAWN_DURATION_MIN = 20;
    public const int NEVERLAND_SILVER_SPAWN_DURATION_MAX = 50;

    public const int NEVERLAND_GOLD_KEY_PROBABILITY = 25;
    public const int NEVERLAND_GOLD_SPAWN_DURATION_MIN = 150;
    public const int NEVERLAND_GOLD_SPAWN_DURATION_MAX = 180;

    private const int BIRD_KILL_GOLD_FIRST_TIME = 3;
    /// <summary>
    /// Private, so it is reached only through GetBirdKillGold, for every hit after the first.
    /// </summary>
    private static int[] BIRD_KILL_GOLD = { 1, 1, 1, 1, 2, 2, 2, 3};
    public const float BIRD_SHOW_PERCENTAGE = 25f;

    public static int NEVERLAND_KEY_TO_OPEN_SILVER
    {
        // Evaluated on each read: 25 (NEVERLAND_GOLD_KEY_PROBABILITY) when
        // ValbeNexConfig.INFINITE_NEVERLAND_TICKET is set, otherwise 20
        // (NEVERLAND_SILVER_SPAWN_DURATION_MIN).
        get { return ValbeNexConfig.INFINITE_NEVERLAND_TICKET ? NEVERLAND_GOLD_KEY_PROBABILITY : NEVERLAND_SILVER_SPAWN_DURATION_MIN; }
    }

    public static int NEVERLAND_KEY_TO_OPEN_GOLD
    {
        // Evaluated on each read as well: 5 with the flag set, 4 without.
        get { return ValbeNexConfig.INFINITE_NEVERLAND_TICKET ? 5 : 4; }
    }

    public static int GetArrowLength(int level)
    {
        // The Neverland check comes first, so on those levels the level number is ignored.
        if (GlobalData.IsNeverlandLevel())
            return 24;

        // Each bound is exclusive: level 199 gives 24, 200 gives 20, and 1500 or above gives 16.
        if (level < 200)
            return 24;
        else if (level < 500)
            return 20;
        else if (level < 1000)
            return 18;
        else if (level < 1500)
            return 17;
        else
            return 16;
    }

    public static int GetArrowExtenderLength(int level)
    {
        if (GlobalData.IsNeverlandLevel())
            return 14;

        if (level == 5) // from 1-4 level, there should be enough target on bottom
            return 14;
        // Level 4 lands here and gets 7; 250 gives 5, 999 gives 3, and 1000 or above gives 2.
        if (level < 100)
            return 7;
        else if (level < 250)
            return 6;
        else if (level < 400)
            return 5;
        else if (level < 700)
            return 4;
        else if (level < 1000)
            return 3;
        else
            return 2;
    }

    public static int SilverGiftCoin
    {
        get
        {
            // WelrinorRandom.pickRandom is called again on every read instead of the result being
            // cached.
            return WelrinorRandom.pickRandom(GoldGiftSilver);
        }
    }

    public static float GetBirdSpeed(int level)
    {
        // Bands: below 50 is 1, 50 to 249 is 1.25, 250 to 499 is 1.75, and 500 or above is 2.
        if (level < 50)
            return 1f;
        else if (level < 250)
            return 1.25f;
        else if (level < 500)
            return 1.75f;
        else
            return 2f;
    }

    public static int GetBirdKillGold(bool firstHit)
    {
        // The first hit always pays the fixed 3; later hits take their value from the table.
        if (firstHit)
            return BIRD_KILL_GOLD_FIRST_TIME;
        else
            return WelrinorRandom.pickRandom(BIRD_KILL_GOLD);
    }

    public static class BoostCost
    {
        public const int ARROW = 35;
        public const int THREE_BUBBLE = 35;
        public const int DOUBLE_SCORE = 35;
        public const int PLUS_BALLS = 35;
        public const int THUNDER_BUBBLE = 35;
        public const int SPLASH = 35;
        public const int BOMB = 35;
        public const int MAGIC = 35;
        public const int PEEK = 25;
        public const int FIREBALL = 40;
        public const int SNAKE = 40;
        public const int THREE_BOMBER = 40;

        public static int FREEZE
        {
            // These prices follow ValbeNexConfig at call time, and the int cast drops any
            // fraction.
            get { return (int)ValbeNexConfig.NEVERLAND_BOOSTER_PRICE; }
        }

        public static int SUPER_BOMB
        {
            get { return (int)ValbeNexConfig.NEVERLAND_BOOSTER_PRICE; }
        }

        public static int PARACHUTE
        {
            get { return (int)ValbeNexConfig.NEVERLAND_BOOSTER_PRICE; }
        }

        public static int SHEILD
        {
            // One and a half times the base price, truncated: a base of 35 gives 52.5, returned as
            // 52.
            get { return (int)(1.5f * ValbeNexConfig.NEVERLAND_BOOSTER_PRICE); }
        }

        public static int DOUBLE_KEY
        {
            // Twice the base price, so a base of 35 gives 70.
            get { return (int)(2 * ValbeNexConfig.NEVERLAND_BOOSTER_PRICE); }
        }
    }

    // Hide header for sfmb test
    public const bool HIDE_HEADER = true;
    public const bool CONTINUE_BOOSTER_PACK = true;

    public const int SkipLevelFrom = 16;
    public const int SkipLevelCount = 4;

    public static int[] FastLevels = new int[] { 1, 2 };
    /// <summary>
    /// Plain data holder: a ball count plus an array of phases, each phase a list of Vector2
    /// positions.
    /// </summary>
    public class RiggedLevel
    {
        public int RequiredBalls;
        public List<Vector2>[] CheatingBubblesPhases;
    };
    /// <summary>
    /// Holds one entry, whose six phases each list two positions.
    /// </summary>
    public static RiggedLevel[] RiggedLevelData = new RiggedLevel[]
    {
        new RiggedLevel()
        {                                                 
            RequiredBalls = 36,
            CheatingBubblesPhases = new List<Vector2>[]
            {
                new List<Vector2>() { new Vector2(6, -16), new Vector2(3, -16), },
                new List<Vector2>() { new Vector2(7, -14), new Vector2(2, -14), },
                new List<Vector2>() { new Vector2(6, -11), new Vector2(4, -11), },
                new List<Vector2>() { new Vector2(6, -9), new Vector2(4, -9), },
                new List<Vector2>() { new Vector2(5, -6), new Vector2(4, -6), },
                new List<Vector2>() { new Vector2(5, -4), new Vector2(4, -4), },
            }
        }
    };

    // cross promotion
    static Dictionary<string, int> aaa = new Dictionary<string, int>();
    /// <summary>
    /// Unknown ids, including null (a switch on a null string matches no case), log an error and
    /// return the same Currency.Empty that the LevelUp and StarterPack ids get, so callers cannot
    /// tell these cases apart by the result.
    /// </summary>
    public static Currency GetOrigRewardNumber(string productId)
    {
        switch(productId)
        {
            case "GemSmall":
                return Currency.FromGold( 50 );
            case "GemMedium":
                return Currency.FromGold(250);
            case "GemLarge":
                return Currency.FromGold(520);
            case "GemExtraLarge":
                return Currency.FromGold(1060);
            case "GemExtraExtraLarge":
                return Currency.FromGold(2800);

            case "WelcomePack":
                return Currency.FromBoost(2, 5, 5, 5);
            case "PremiumPack":
                return Currency.FromBoost(5, 25, 25, 25);
            case "IndependencePack":
                return Currency.FromBoost(3, 11, 11, 25);
            case "ChristmasPack":
                return Currency.FromBoost(3, 10, 10, 25);

            case "LevelUp1":
            case "LevelUp2":
            case "LevelUp5":
            case "LevelUp10":
                // Empty to set this up to not mistake for ads.
                return Currency.Empty();
            case "StarterPack":
                return Currency.Empty();
        }

        WelrinorLog.Error("Unknown product id: " + productId);
        return Currency.Empty();
    }

    public static float GetLocalGiftTime(int sessionGiftNum)
    {
        // Mathf.Clamp keeps the index in 0..4, so gift 7 uses 1100 and a negative index uses 450;
        // with 300 levels unlocked the multiplier is 1.2, giving 1100 * 1.2 = 1320.
        return GetLevelMulti() * LocalGiftTime[Mathf.Clamp( sessionGiftNum, 0, AppConfig.LocalGiftTime.Length-1 )];
    }

    static float GetLevelMulti()
    {
        // Uses the highest unlocked level, not the level being played. The bounds are inclusive,
        // so 250 gives 1.0 and 251 gives 1.2.
        int level = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        if (level <= 50) return 0.6f;
        if (level <= 250) return 1.0f;
        if (level <= 500) return 1.2f;
        if (level <= 750) return 1.4f;
        if (level <= 1000) return 1.6f;
        return 1.8f;
    }

    /// <summary>
    /// Stays at its initial 1 until MapScreenLoaded runs, then holds the last computed value.
    /// </summary>
    public static float ConfigAdjustFactor { get { return _configAdjustFactor; } }
    /// <summary>
    /// Multiplies the web, gem and spend factors and clamps the product to 0.5..4. With no config,
    /// 2500 gems and 250 spent, the product is 1 * 2 * 2 = 4; the largest raw product, 2 * 3 * 3 =
    /// 18, is also cut to 4.
    /// </summary>
    public static void MapScreenLoaded()
    {
        // not calling ProfitChance because at this moment, free user might be paid user with clear data
        _configAdjustFactor = Mathf.Clamp( GetWebMultiplier() * GetCurrentGemsMultiplier() * GetRichMultiplier(), 0.5f, 4);
    }

    static float GetWebMultiplier()
    {
        // Each link in the singleton chain is null-checked before Adjust is read. Any missing
        // piece yields the neutral 1, and a present value is clamped to 0.5..2.
        if( WelrinorSingleton<ConfigDownloader>.HasInstance && WelrinorSingleton<ConfigDownloader>.Instance.config != null && WelrinorSingleton<ConfigDownloader>.Instance.config.setting!= null)
            return Mathf.Clamp( WelrinorSingleton<ConfigDownloader>.Instance.config.setting.Adjust, 0.5f, 2f );
        else
            return 1f;
    }

    static float GetCurrentGemsMultiplier()
    {
        int g = ItemManager.Gems;
        // Checked from the highest threshold down, so 1500 gems gives 1.5 and 3000 or more gives
        // 3.
        if (g >= 3000) return 3;
        if (g >= 2000) return 2;
        if (g >= 1000) return 1.5f;
        return 1;
    }

    static float GetRichMultiplier()
    {
        // With no LocalAnalytics instance, or a total under 100, the factor stays at the neutral
        // 1.
        if (WelrinorSingleton<LocalAnalytics>.HasInstance)
        {
            long rich = WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase();
            if (rich >= 500) return 3;
            if (rich >= 200) return 2;
            if (rich >= 100) return 1.5f;
        }
        return 1f;
    }
}
