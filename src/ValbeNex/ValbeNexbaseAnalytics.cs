/*
 * Static wrapper that turns game events into Firebase Analytics events. Every send goes through
 * the Log overloads or SetUserProperty, and is dropped unless ValbeNex.IsEnabled() is true and the
 * local IsAnalyticsEnabled flag is set. SetAutoCollection changes that flag together with
 * Firebase's own collection switch. Before each event, Log sets the current screen from the
 * current level and the active scene, so events carry level context. Many small helpers map onto
 * one select_content event through SendContentSelected, using a category, an item id and an
 * optional number.
 */
using Firebase.Analytics;
using Google2u;
using Welrinor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Welrinor.Dalmelix;

namespace ValbeNex
{
    public class ValbeNexbaseAnalytics
    {
        #region Fields
        /// <summary>
        /// Starts true; only SetAutoCollection changes it, and only while Firebase is enabled.
        /// </summary>
        private static bool IsAnalyticsEnabled = true;
        #endregion Fields

        #region Analytics Methods, Log Events and Screens
        //*Level Started Event
        public static void SendLevelStartHit(int levelNum)
        {
            // Public senders repeat the gate that Log also checks, so a disabled state skips
            // building parameters.
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // Level start carries only the level string as the level name.
                Log(FirebaseAnalytics.EventLevelStart, 
                    new Parameter(FirebaseAnalytics.ParameterLevelName, levelNum.ToLevelString()));
            }            
        }

        /// <summary>
        /// One level result produces four events: a custom level_monitor record plus the standard
        /// level end, level up and post score events. Stars default to 0 as the level up value, and
        /// balls go out as the post score value.
        /// </summary>
        public static void SendLevelMonitorHit(int levelNum, int balls, int score, string resultValue, int stars = 0)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                //!Monitor Event
                Log("level_monitor",
                    new Parameter("level", levelNum),
                    new Parameter("balls", balls),
                    new Parameter("score", score),
                    new Parameter("result", resultValue)
                    );

                //!Level End Event : result values "SUCCESS" or "FAIL"
                Log(FirebaseAnalytics.EventLevelEnd,
                    new Parameter(FirebaseAnalytics.ParameterLevelName, levelNum.ToLevelString()),
                    new Parameter(FirebaseAnalytics.ParameterSuccess, resultValue)
                    );

                //!Level Completed Event
                Log(FirebaseAnalytics.EventLevelUp,
                    new Parameter(FirebaseAnalytics.ParameterLevel, levelNum),
                    new Parameter(FirebaseAnalytics.ParameterValue, stars)
                    );

                //!Score Posted Event
                Log(FirebaseAnalytics.EventPostScore,
                    new Parameter(FirebaseAnalytics.ParameterLevel, levelNum),
                    new Parameter(FirebaseAnalytics.ParameterScore, score),
                    new Parameter(FirebaseAnalytics.ParameterValue, balls)
                    );
            }
        }

        //*Boost Spend Event
        public static void SendBoostSpendHit(BoostType boost, int level)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // Each boost spend counts as one unit of a currency named Boost_ plus the boost
                // type, with the level string as the item.
                Log(FirebaseAnalytics.EventSpendVirtualCurrency,
                    new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Boost_" + boost.ToString()),
                    new Parameter(FirebaseAnalytics.ParameterValue, 1),
                    new Parameter(FirebaseAnalytics.ParameterItemName, level.ToLevelString()));
            }            
        }

        //*Currency Spend Event
        public static void SendCurrencySpendHit(int num, string source)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                Log(FirebaseAnalytics.EventSpendVirtualCurrency,
                    new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Gems"),
                    new Parameter(FirebaseAnalytics.ParameterValue, num),
                    new Parameter(FirebaseAnalytics.ParameterItemName, source));
            }            
        }

        //*Boost Earned Event
        public static void SendBoostAddedHit(BoostType boost, string source, int num)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                Log(FirebaseAnalytics.EventEarnVirtualCurrency,
                    new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Boost_" + boost.ToString()),
                    new Parameter(FirebaseAnalytics.ParameterValue, num));                

                // Earned boosts are logged twice: once as earned currency and once as a BoostAdded
                // select_content with the source and amount.
                SendContentSelected("BoostAdded", source, num);
            }            
        }

        //*Currency Earned Event
        public static void SendCurrencyAddedHit(int num, string source)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                Log(FirebaseAnalytics.EventEarnVirtualCurrency,
                    new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Gems"),
                    new Parameter(FirebaseAnalytics.ParameterValue, num),
                    new Parameter(FirebaseAnalytics.ParameterItemName, source));

                // Gems gained also go out as a GemsAdded select_content with the same source and
                // amount.
                SendContentSelected("GemsAdded", source, num);
            }            
        }

        //*Player Login Event
        public static void SendLoginHit(string platform)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // The sign-up method is stored as a user property before the event, so later
                // events carry it too.
                SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, platform);
                Log(FirebaseAnalytics.EventSignUp,
                    new Parameter(FirebaseAnalytics.ParameterSignUpMethod, platform));
            }            
        }

        //*Unlock goals
        public static void SendGoalHit(string goal)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // The goal text is appended to GOAL_, so each distinct goal becomes its own event
                // name.
                Log("GOAL_" + goal);
            }            
        }

        //*Reviewd on store
        public static void SendRateHit()
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // Fixed event name with no parameters.
                Log("rate_clicked");
            }            
        }

        //*Boost pack purchased
        public static void SendBoostPackPurchased(int packCount)
        {
            // Unlike the senders above, these helpers leave the gate to SendContentSelected and
            // send a value of 0 unless one is given.
            SendContentSelected("BoostPackSize", packCount.ToBallsString());
        }

        //*character selected for current level
        public static void ThemeCharacterSelected(CharacterTheme character)
        {
            SendContentSelected("ThemeCharacter", character.ToString());
        }

        //*Button hit send
        public static void SendButtonHit(string buttonName, string buttonCategory)
        {
            SendContentSelected(buttonCategory, buttonName);
        }

        //*Admin gift send
        public static void SendAdminGiftHit(AdminGift gift)
        {
            // The gift id is the item and AwardCoins the value.
            SendContentSelected("AdminGift", gift.Id, gift.AwardCoins);
        }

        //*Churn gift send
        public static void SendFirebaseChurnGiftHit(AdminGift gift)
        {
            SendContentSelected("FirebaseChurnGift", gift.Id, gift.AwardCoins);
        }

        //*Firebase received notification
        public static void SendNotificationHit(string title, string description)
        {
            // Only the description is sent; the title is not part of the event.
            SendContentSelected("Notification", description);
        }

        //*Error in Cloud API Methods
        public static void SendCloudAPIError(string apiPath, string requestJson, string error)
        {
            // The API path becomes part of the category and only the error text is sent; the
            // request body is not.
            SendContentSelected("CloudError_"+apiPath, error);
        }

        //*Error in Lambda method invoke
        public static void SendLambdaError(string functionName, string request, string error)
        {
            SendContentSelected("LambdaError_" + functionName, error);
        }

        //*Error in Unity logEvent()
        public static void SendErrorHit(string logString, string stackTrace, LogType type)
        {
            // The log message and stack trace are joined with :: into one item id under Unity_
            // plus the log type.
            SendContentSelected("Unity_"+ type.ToString(), logString + "::" + stackTrace);
        }

        //*Any kind of share event
        public static void SendShareHit(string category , string itemId)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // The category is sent as the content type and itemId as the item id.
                Log(FirebaseAnalytics.EventShare,
                    new Parameter(FirebaseAnalytics.ParameterContentType, category),
                    new Parameter(FirebaseAnalytics.ParameterItemId, itemId)
                    );
            }
        }

        //*Screen size and device info
        public static void SendSystemInfo()
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // Height over width is cast to double, so a 1080-wide, 1920-high screen gives
                // about 1.78 rather than the integer 1.
                Log("system_info",
                    new Parameter("width", Screen.width),
                    new Parameter("height", Screen.height),
                    new Parameter("aspect_ratio", (double)Screen.height / Screen.width),
                    new Parameter("system_language", Application.systemLanguage.ToString()),
                    new Parameter("operating_system", SystemInfo.operatingSystem),
                    new Parameter("device_model", SystemInfo.deviceModel),
                    new Parameter("device_name", SystemInfo.deviceName),
                    new Parameter("device_type", SystemInfo.deviceType.ToString()));
            }            
        }

        public static void SendContentSelected(string contentCategory, string contentId, long val = 0)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // The value parameter is always sent, as 0 when the caller gives none.
                Log(FirebaseAnalytics.EventSelectContent,
                    new Parameter(FirebaseAnalytics.ParameterContentType, contentCategory),
                    new Parameter(FirebaseAnalytics.ParameterItemId, contentId),
                    new Parameter(FirebaseAnalytics.ParameterValue, val)
                    );
            }
        }
        #endregion Analytics Methods, Log Events and Screens

        #region Firebase Analytics Abstraction Methods
        public static void SetAutoCollection(bool value)
        {
            // While Firebase is disabled the call is ignored, and neither the flag nor Firebase's
            // collection setting changes; once the flag is false, only this method can turn
            // sending back on.
            if(ValbeNex.IsEnabled())
            {
                IsAnalyticsEnabled = value;
                Debug.Log("Firebase  SetAutoCollection= " + IsAnalyticsEnabled);
                FirebaseAnalytics.SetAnalyticsCollectionEnabled(IsAnalyticsEnabled);
            }
        }

        public static void SetUserProperty(string name, string value)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                FirebaseAnalytics.SetUserProperty(name, value);
            }
        }

        /// <summary>
        /// Both Log overloads set the screen first, so every event is tied to the level and scene
        /// current at send time.
        /// </summary>
        public static void Log(string name)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                SetLevelScreen();
                FirebaseAnalytics.LogEvent(name);
            }
        }

        public static void Log(string name, params Parameter[] param)
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                SetLevelScreen();
                FirebaseAnalytics.LogEvent(name, param);
            }
        }

        static void SetLevelScreen()
        {
            if (ValbeNex.IsEnabled() && IsAnalyticsEnabled == true)
            {
                // The screen name is the current level's string, and the screen class is Unity-
                // plus the active scene name.
                FirebaseAnalytics.SetCurrentScreen(GlobalData.GetCurrentLevel().ToLevelString(), "Unity-" + SceneManager.GetActiveScene().name);
            }
        }

        #endregion Firebase Analytics Abstraction Methods
    }
}
