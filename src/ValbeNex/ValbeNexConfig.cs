/*
 * Exposes remotely configured game switches and numbers as static properties read through Firebase
 * Remote Config. Each property calls GetBool or GetLong with a parameter key. While
 * ValbeNex.IsEnabled() holds, the fetched value is used unless it is empty or the placeholder
 * string, in which case the method's own default is returned. Otherwise the value comes from
 * defaultConfigValues. ValbeNexConfigManager hands the same dictionary to Remote Config as its
 * defaults, so its keys and boxed types must stay in step with the getters.
 */
using System;
using System.Collections.Generic;
using Firebase.RemoteConfig;
using Welrinor;
using UnityEngine;

namespace ValbeNex
{
    public static class ValbeNexConfig
    {
        #region Constants

        /// <summary>
        /// Remote Config key names. Each key read by a property needs an entry in
        /// defaultConfigValues, or the offline path logs an error.
        /// </summary>
        static class Parameters
        {
            public const string PREDICTED_CHURN = "predicted_churn";
            public const string PREDICTED_BUY = "predicted_buy";
            public const string PREDICTED_NOT_BUY = "predicted_not_buy";
            public const string WILL_CHURN_STRATEGY = "will_churn_strategy";
            public const string WILL_BUY_STRATEGY = "will_buy_strategy";
            public const string SKILL_STRATEGY = "skill_strategy";
            public const string LEVELUP_STRATEGY_ID = "levelup_strategy_id";
            public const string ENABLE_NEVERLAND = "enable_neverland";
            public const string ENABLE_TOURNEY = "enable_tourney_v3";
            public const string NEVERLAND_BOOSTER_PRICE = "neverland_booster_price";
            public const string NEVERLAND_SHOW_AD = "neverland_show_ad";
            public const string MAX_LIFE_INCREASE_NEW = "max_life_increase_new";
            public const string INFINITE_NEVERLAND_TICKET = "neverland_infinite_life";
            public const string ENABLE_PAYWALL = "enable_paywall";
            public const string PAYWALL_1_LEVEL = "paywall_1_level";
            public const string PAYWALL_2_LEVEL = "paywall_2_level";
            public const string PAYWALL_1_TRIAL = "paywall_1_trial";
            public const string PAYWALL_2_TRIAL = "paywall_2_trial";
            public const string AD_LEVEL = "ad_level";
            public const string ENABLE_ICERUSH = "enable_icerush";
            public const string SALE_MULTIPLIER = "sale_multiplier";
        }

        /// <summary>
        /// A remote value equal to this is treated as unset, the same as an empty string.
        /// </summary>
        const string DUMMY_VALUE = "None";

        /// <summary>
        /// Numbers are boxed longs and switches are boxed bools, matching the unboxing casts in
        /// GetLong and GetBool. A boxed int here would fail the cast, and the getter would fall
        /// back to zero.
        /// </summary>
        public static readonly Dictionary<string, object> defaultConfigValues = new Dictionary<string, object>
        {
            {Parameters.PREDICTED_CHURN, false},
            {Parameters.PREDICTED_BUY, false},
            {Parameters.PREDICTED_NOT_BUY, false},
            {Parameters.WILL_CHURN_STRATEGY, 0L},
            {Parameters.WILL_BUY_STRATEGY, 0L},
            {Parameters.SKILL_STRATEGY, 3L},
            {Parameters.LEVELUP_STRATEGY_ID, 2L},
            {Parameters.ENABLE_NEVERLAND, true},  // False disable Neverland.
            {Parameters.ENABLE_TOURNEY, true},
            {Parameters.ENABLE_ICERUSH, true},
            {Parameters.NEVERLAND_BOOSTER_PRICE, 35L},
            {Parameters.NEVERLAND_SHOW_AD, false},
            {Parameters.MAX_LIFE_INCREASE_NEW, false},
            {Parameters.INFINITE_NEVERLAND_TICKET, false},
            {Parameters.AD_LEVEL, 11L},
            {Parameters.SALE_MULTIPLIER, 1L},
            {Parameters.ENABLE_PAYWALL, false },  // False  disable pay wall.
            {Parameters.PAYWALL_1_LEVEL, 23L },
            {Parameters.PAYWALL_1_TRIAL, 4L },
            {Parameters.PAYWALL_2_LEVEL, 98L },
            {Parameters.PAYWALL_2_TRIAL, 8L },
        };

        #endregion

        #region Enums

        /// <summary>
        /// Members take 0, 1 and 2, so a remote value of 3 reads as GiveGift | AwardBalls.
        /// </summary>
        [Flags]
        public enum WillChurnStrategy
        {
            None = 0,
            GiveGift,
            AwardBalls
        }

        [Flags]
        public enum WillBuyStrategy
        {
            None = 0,
            NoAds,
            ShowBuyPopup
        }

        [Flags]
        public enum SkillStrategy
        {
            None = 0,
            Add,
            Subtract
        }

        #endregion

        /// <summary>
        /// These three always return false and read no remote key.
        /// </summary>
        public static bool ENABLE_RIGGING { get { return false; } }

        public static bool ENABLE_RIGGED_22 { get { return false; } }

        public static bool ENABLE_RIGGED_99 { get { return false; } }

        /// <summary>
        /// Each getter reads on every access and nothing is cached here, so values change as soon
        /// as fetched Remote Config values are activated.
        /// </summary>
        public static bool PREDICTED_CHURN { get { return GetBool(Parameters.PREDICTED_CHURN); } }

        public static bool PREDICTED_BUY { get { return GetBool(Parameters.PREDICTED_BUY); } }

        public static bool PREDICTED_NOT_BUY { get { return GetBool(Parameters.PREDICTED_NOT_BUY); } }

        /// <summary>
        /// The long is cast without a range check, so values outside the members still convert and
        /// print as numbers.
        /// </summary>
        public static WillChurnStrategy WILL_CHURN_STRATEGY { get { return (WillChurnStrategy) GetLong(Parameters.WILL_CHURN_STRATEGY); } }

        public static WillBuyStrategy WILL_BUY_STRATEGY { get { return (WillBuyStrategy) GetLong(Parameters.WILL_BUY_STRATEGY); } }

        /// <summary>
        /// The default 3 reads as Add | Subtract.
        /// </summary>
        public static SkillStrategy SKILL_STRATEGY { get { return (SkillStrategy) GetLong(Parameters.SKILL_STRATEGY); } }

        public static long LEVELUP_STRATEGY_ID { get { return GetLong(Parameters.LEVELUP_STRATEGY_ID); } }

        public static bool ENABLE_NEVERLAND {  get { return GetBool(Parameters.ENABLE_NEVERLAND); } }

        public static bool ENABLE_TOURNEY { get { return GetBool(Parameters.ENABLE_TOURNEY); } }

        public static bool ENABLE_ICERUSH { get { return GetBool(Parameters.ENABLE_ICERUSH); } }
        public static long NEVERLAND_BOOSTER_PRICE { get { return GetLong(Parameters.NEVERLAND_BOOSTER_PRICE); } }

        public static bool NEVERLAND_SHOW_AD { get { return GetBool(Parameters.NEVERLAND_SHOW_AD); } }

        public static bool MAX_LIFE_INCREASE_NEW { get { return GetBool(Parameters.MAX_LIFE_INCREASE_NEW); } }

        public static bool INFINITE_NEVERLAND_TICKET { get { return GetBool(Parameters.INFINITE_NEVERLAND_TICKET); } }

        public static bool ENABLE_PAYWALL { get { return GetBool(Parameters.ENABLE_PAYWALL); } }

        public static long PAYWALL_1_LEVEL { get { return GetLong(Parameters.PAYWALL_1_LEVEL); } }

        public static long PAYWALL_2_LEVEL { get { return GetLong(Parameters.PAYWALL_2_LEVEL); } }

        public static long PAYWALL_1_TRIAL { get { return GetLong(Parameters.PAYWALL_1_TRIAL); } }

        public static long PAYWALL_2_TRIAL { get { return GetLong(Parameters.PAYWALL_2_TRIAL); } }

        public static long AD_LEVEL { get { return GetLong(Parameters.AD_LEVEL); } }

        public static long SALE_MULTIPLIER { get { return GetLong(Parameters.SALE_MULTIPLIER); } }

        /// <summary>
        /// Placeholders {0} to {20} must match the argument order below, which differs from the
        /// dictionary order.
        /// </summary>
        public static string ToConfigString()
        {
            return string.Format("PREDICTED_CHURN={0}, PREDICTED_BUY={1}, PREDICTED_NOT_BUY={2}, WILL_CHURN_STRATEGY={3}, WILL_BUY_STRATEGY={4},ENABLE_NEVERLAND={5}, ENABLE_TOURNEY={6}, LEVELUP_STRATEGY_ID={7}, NEVERLAND_BOOSTER_PRICE={8}, NEVERLAND_SHOW_AD ={9}, MAX_LIFE_INCREASE_NEW={10}, INFINITE_NEVERLAND_TICKET={11}, SKILL_STRATEGY={12}, AD_LEVEL={13}, ENABLE_ICERUSH={14}, SALE_MULTIPLIER={15},ENABLE_PAYWALL={16}, PAYWALL_1_LEVEL={17}, PAYWALL_2_LEVEL={18}, PAYWALL_1_TRIAL={19}, PAYWALL_2_TRIAL={20}",
                PREDICTED_CHURN,
                PREDICTED_BUY,
                PREDICTED_NOT_BUY,
                WILL_CHURN_STRATEGY,
                WILL_BUY_STRATEGY,
                ENABLE_NEVERLAND,
                ENABLE_TOURNEY,
                LEVELUP_STRATEGY_ID,
                NEVERLAND_BOOSTER_PRICE,
                NEVERLAND_SHOW_AD,
                MAX_LIFE_INCREASE_NEW,
                INFINITE_NEVERLAND_TICKET,
                SKILL_STRATEGY,
                AD_LEVEL,
                ENABLE_ICERUSH,
                SALE_MULTIPLIER,
                ENABLE_PAYWALL,
                PAYWALL_1_LEVEL,
                PAYWALL_2_LEVEL,
                PAYWALL_1_TRIAL,
                PAYWALL_2_TRIAL
            );
        }

        /// <summary>
        /// When Remote Config returns the placeholder or nothing, the result is defaultVal (false),
        /// not the dictionary entry. For example, ENABLE_NEVERLAND would then read false even
        /// though its listed default is true.
        /// </summary>
        static bool GetBool(string key, bool defaultVal = false)
        {
            // IsEnabled returns false on the runtime that IsAmazonRuntime detects, which sends
            // every read to the dictionary.
            if (ValbeNex.IsEnabled())
            {
                return IsDummyStrValue(key) ? defaultVal : FirebaseRemoteConfig.GetValue(key).BooleanValue;
            }

            // Without Remote Config the dictionary is used; a missing key or a value of another
            // boxed type throws, is logged, and yields defaultVal.
            try
            {
                return (bool) defaultConfigValues[key];
            }
            catch (Exception ex)
            {
                WelrinorLog.Error("Invalid defaultConfigValues for " + key);
                WelrinorLog.Exception(ex);
            }

            return defaultVal;
        }

        /// <summary>
        /// Mirrors GetBool for numbers. The placeholder or empty fallback is 0, so AD_LEVEL would
        /// then read 0 rather than 11.
        /// </summary>
        static long GetLong(string key, long defaultVal = 0)
        {
            if (ValbeNex.IsEnabled())
            {
                return IsDummyStrValue(key) ? defaultVal : FirebaseRemoteConfig.GetValue(key).LongValue;
            }

            try
            {
                // The unbox requires exactly a boxed long; an int such as 11 would throw
                // InvalidCastException here.
                return (long) defaultConfigValues[key];
            }
            catch (Exception ex)
            {
                WelrinorLog.Error("Invalid defaultConfigValues for " + key);
                WelrinorLog.Exception(ex);
            }

            return defaultVal;
        }

        /// <summary>
        /// True for a null or empty string, or for an exact, case-sensitive match with DUMMY_VALUE.
        /// </summary>
        static bool IsDummyStrValue(string key)
        {
            var stringValue = FirebaseRemoteConfig.GetValue(key).StringValue;
            if (string.IsNullOrEmpty(stringValue) || stringValue.Equals(DUMMY_VALUE)) {
                return true;
            }
            return false;
        }
    }
}
