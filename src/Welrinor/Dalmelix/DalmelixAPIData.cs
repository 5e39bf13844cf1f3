/*
 * Data-transfer types for a game backend: user lookup, device registration, link friends and
 * rewards, and tourney and leaderboard payloads. Request types fill their identity fields from the
 * Welrinor and Dalmelix singletons and turn themselves into JSON through
 * WelrinorJsonConvert.SerializeObjectIgnoreNull. Response types fill themselves from JSON through
 * PopulateObject and report success through IsSuccess. RegisterDeviceRequest carries most of the
 * logic. Initialize gathers device, platform, social and attribution details, HasNewDataToUpload
 * compares the result with an earlier snapshot, and RemoveDuplicates nulls the fields that have
 * not changed. Most of the remaining types are plain property bags that build their payloads from
 * constructor arguments.
 */
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using SA.Common.Pattern;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Holds link-friend state on the client. Every property starts as null or false and nothing here
/// creates the lists, so a caller must assign LinkFriends and CurrentSuccessFulReferals before
/// adding to them.
/// </summary>
public class LocalLinkFriendData
{
    public LinkFriend ReferralLinkFriend
    {
        get; set;
    }

    public List<LinkFriend> LinkFriends
    {
        get; set;
    }

    public List<string> CurrentSuccessFulReferals
    {
        get; set;
    }

    public bool IsAlreadyReferred
    {
        get; set;
    }

    public bool IsRewarded
    {
        get; set;
    }
}

namespace Welrinor.Dalmelix
{
    /// <summary>
    /// One reward entry in a LinkFriend's FriendRewards list, holding a reward type, a level, a
    /// coin amount and a task status.
    /// </summary>
    public class LinkReward
    {
        /// <summary>
        /// Leaves rewardType and taskStatus at their enum defaults and Level and Coins at zero,
        /// which lets a JSON reader create the object and then fill it.
        /// </summary>
        public LinkReward()
        {
        }

        /// <summary>
        /// Always tags the reward as LinkRewardType.LEVEL. For example, new LinkReward(5, 100)
        /// describes a level reward for level 5 that pays 100 coins.
        /// </summary>
        public LinkReward(int level, int coins)
        {
            rewardType = LinkRewardType.LEVEL;
            Level = level;
            Coins = coins;
        }

        public LinkRewardType rewardType { get; set; }
        public int Level { get; set; }
        public int Coins { get; set; }
        public TaskStatus taskStatus { get; set; }
    }

    /// <summary>
    /// Describes a link between the current user and a friend within one game. It inherits compact
    /// ToJson from RequestObject, so the same type works as a request body and as the item type in
    /// the link-friend responses.
    /// </summary>
    public class LinkFriend : RequestObject
    {
        public LinkFriend()
        {
        }

        public string GameId { get; set; }
        public string UserId { get; set; }
        public string FriendId { get; set; }
        public string UserDp { get; set; }
        public string FriendDp { get; set; }
        public string UserName { get; set; }
        public string FriendName { get; set; }
        public bool IsReferral { get; set; }

        public int UserLevel { get; set; }

        public List<LinkReward> FriendRewards { get; set; }

        /// <summary>
        /// A link counts as valid only when GameId, UserId and FriendId are all non-empty. The
        /// display pictures, names, level and rewards are not checked.
        /// </summary>
        public bool IsValid()
        {
            bool isValid = !string.IsNullOrEmpty(GameId) && !string.IsNullOrEmpty(UserId) && !string.IsNullOrEmpty(FriendId);
            return isValid;
        }

        /// <summary>
        /// Fills in only GameId and UserId from the Dalmelix singleton. FriendId must still be set
        /// separately, or IsValid returns false.
        /// </summary>
        public void Initialize()
        {
            GameId = WelrinorSingleton<Dalmelix>.Instance.GameId;
            UserId = WelrinorSingleton<Dalmelix>.Instance.UserId;
        }
    }
}

namespace Welrinor.Dalmelix.API
{

    #region GetUser

    /// <summary>
    /// A purchase summary returned inside GetUserResponse.MyPurchase, holding a tier value, a best
    /// time and a best day.
    /// </summary>
    public class PurchaseSummary
    {
        #region Members

        public PurchaseSummary()
        {
        }

        public float TierValue { get; set; }
        public int BestTime { get; set; }
        public int BestDay { get; set; }

        /// <summary>
        /// Writes indented JSON through the null-skipping serializer call, so the output is meant
        /// for reading rather than for compact transport.
        /// </summary>
        public string ToJson()
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Newtonsoft.Json.Formatting.Indented);
        }

        #endregion Members
    }

    /// <summary>
    /// The reply to a GetUserRequest. MyDevice, MyPurchase and GameConfig are expected to be
    /// present only for the parts the request asked for with its Op flags.
    /// </summary>
    public class GetUserResponse
    {
        #region Members

        public GetUserResponse()
        {
        }

        public int Status { get; set; }
        public string ErrorMessage { get; set; }
        public RegisterDeviceRequest MyDevice { get; set; }
        public PurchaseSummary MyPurchase { get; set; }
        public ConfigDownloader.Config GameConfig { get; set; }

        /// <summary>
        /// Both conditions must hold. A reply with Status 0 but a non-empty ErrorMessage fails, and
        /// so does a reply with no message but a non-zero Status.
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                return Status == 0 && string.IsNullOrEmpty(ErrorMessage);
            }
        }

        /// <summary>
        /// Fills this existing instance from the JSON and returns nothing, so any property that the
        /// JSON omits keeps its current value.
        /// </summary>
        public void FromJson(string json)
        {
            WelrinorJsonConvert.PopulateObject(json, this);
        }

        public string ToJson()
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Newtonsoft.Json.Formatting.Indented);
        }

        #endregion Members
    }

    /// <summary>
    /// The request body for fetching user data. It selects what to return through the Op flags and
    /// can carry a device record to save in ToSaveDevice.
    /// </summary>
    public class GetUserRequest
    {
        #region Members

        /// <summary>
        /// Reads AdvId from WelrinorIdentifiers and GameId from the DalmelixAPI singleton, so both
        /// singletons must exist before this constructor runs.
        /// </summary>
        public GetUserRequest()
        {
            AdvId = WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId;
            GameId = WelrinorSingleton<DalmelixAPI>.Instance.DalmelixGameId;
            ToSaveDevice = null;
            // Sets the default config collection name that is sent with OpGetGameConfig. A caller
            // can overwrite it before serializing.
            ConfigColName = "Config";
            // Every fetch starts switched off. The caller turns on only the parts it wants, either
            // one by one or with FetchAll(true).
            FetchAll(false);
        }

        public string AdvId { get; set; }
        public string GameId { get; set; }
        public bool OpGetDevice { get; set; }
        public bool OpGetPurchase { get; set; }

        /// <summary>
        /// Set to null so that, with the null-skipping serializer call, no device data is sent
        /// unless a caller assigns one.
        /// </summary>
        public RegisterDeviceRequest ToSaveDevice { get; set; }
        public bool OpGetGameConfig { get; set; }
        public string ConfigColName { get; set; }

        /// <summary>
        /// Sets the three Op flags together. It does not touch ToSaveDevice or ConfigColName.
        /// </summary>
        public void FetchAll(bool val)
        {
            OpGetDevice = val;
            OpGetPurchase = val;
            OpGetGameConfig = val;
        }

        /// <summary>
        /// Defaults to compact output. Pass Formatting.Indented to get readable output.
        /// </summary>
        public string ToJson(Newtonsoft.Json.Formatting format = Newtonsoft.Json.Formatting.None)
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, format);
        }

        #endregion Members
    }
    #endregion GetUser

    #region Link Friends
    /// <summary>
    /// Identifies whose link friends to fetch by game and user.
    /// </summary>
    public class GetLinkFriendsRequest
    {
        public GetLinkFriendsRequest()
        {
        }

        public string GameId { get; set; }
        public string UserId { get; set; }

        /// <summary>
        /// Requires both GameId and UserId to be non-empty. The constructor leaves them null, so
        /// the caller must set them first.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(GameId) && !string.IsNullOrEmpty(UserId);
        }

        public string ToJson()
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Newtonsoft.Json.Formatting.None);
        }
    }

    /// <summary>
    /// Adds the list of link friends to the shared Status, ErrorMessage and IsSuccess handling in
    /// ResponseObject. linkFriends stays null if the JSON does not contain it.
    /// </summary>
    public class GetLinkFriendsResponse : ResponseObject
    {
        public GetLinkFriendsResponse()
        {
        }

        public List<LinkFriend> linkFriends { get; set; }
    }

    /// <summary>
    /// Returns the saved LinkFriend, in the form the server sends it back, alongside the shared
    /// status fields.
    /// </summary>
    public class SaveLinkFriendResponse : ResponseObject
    {
        public SaveLinkFriendResponse()
        {
        }

        public LinkFriend linkFriend { get; set; }
    }
    #endregion Link Friends

    #region RegisterDevice

    /// <summary>
    /// The reply to device registration. It repeats the status handling of ResponseObject without
    /// inheriting from it.
    /// </summary>
    public class RegisterDeviceResponse
    {
        #region Members

        public RegisterDeviceResponse()
        {
        }

        public int Status { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// The device record as the server holds it. It can serve as the earlier snapshot passed to
        /// HasNewDataToUpload or RemoveDuplicates.
        /// </summary>
        public RegisterDeviceRequest Data
        {
            get; set;
        }

        public bool IsSuccess
        {
            get
            {
                return Status == 0 && string.IsNullOrEmpty(ErrorMessage);
            }
        }

        public void FromJson(string json)
        {
            WelrinorJsonConvert.PopulateObject(json, this);
        }

        #endregion Members
    }

    /// <summary>
    /// A device profile assembled on the client. Each field is optional, and a field left null is
    /// the one a null-skipping serializer drops from the payload.
    /// </summary>
    public class RegisterDeviceRequest
    {
        #region Members

        public RegisterDeviceRequest()
        {
        }

        public string AdvId { get; set; }
        public string GameId { get; set; }
        public string OrigAdvId { get; set; }
        public string AppVersion { get; set; }
        public string DeviceId { get; set; }
        public string Platform { get; set; }
        public string SysDetails { get; set; }
        public string SysLang { get; set; }
        public string Resolution { get; set; }
        public string Language { get; set; }
        public string Country { get; set; }

        public string FirebasePushToken { get; set; }

        /// <summary>
        /// Initialize never sets Tier, and neither HasNewDataToUpload nor RemoveDuplicates compares
        /// it, so it keeps whatever a caller or the JSON assigns.
        /// </summary>
        public long Tier { get; set; }

        public string AndroidId { get; set; }
        public string GoogId { get; set; }
        public string GoogName { get; set; }
        public string GoogEmail { get; set; }
        public string GoogAccounts { get; set; }

        public string GCId { get; set; }
        public string GCName { get; set; }
        public string GCAlias { get; set; }

        public string IosDeviceId { get; set; }

        public string FbId { get; set; }
        public string FbName { get; set; }
        public string FbEmail { get; set; }
        public string FbAgeRange { get; set; }

        public string TwitterId { get; set; }
        public string TwitterScreenName { get; set; }

        public string AFCampSource { get; set; }
        public string AFCampName { get; set; }
        public string AFFromAppName { get; set; }

        public string DalmelixUserId { get; set; }

        public string CBCampSource { get; set; }
        public string CBCampName { get; set; }
        public string CBFromAppName { get; set; }

        public string GAClientId { get; set; }
        public string GAUserId { get; set; }
        public string GACampSource { get; set; }
        public string GACampName { get; set; }
        public string GAFromAppName { get; set; }

        /// <summary>
        /// Nulls each listed field whose value equals the same field in exist, using string value
        /// equality, so that only changed values remain. For example, AppVersion "1.3" against an
        /// existing "1.3" becomes null, while "1.4" stays. Two nulls compare equal, and the field
        /// stays null. AdvId, GameId, Tier, the CB fields and the GA fields are not compared and
        /// keep their values. This method changes the instance itself, so call it on a copy if the
        /// full data is still needed.
        /// </summary>
        public void RemoveDuplicates(RegisterDeviceRequest exist)
        {
            // If there is no earlier record to compare with, every field is kept.
            if (this == null || exist == null)
            {
                return;
            }
            if (AppVersion == exist.AppVersion)
            {
                AppVersion = null;
            }

            if (DeviceId == exist.DeviceId)
            {
                DeviceId = null;
            }

            if (OrigAdvId == exist.OrigAdvId)
            {
                OrigAdvId = null;
            }

            if (Platform == exist.Platform)
            {
                Platform = null;
            }

            if (SysDetails == exist.SysDetails)
            {
                SysDetails = null;
            }

            if (SysLang == exist.SysLang)
            {
                SysLang = null;
            }

            if (Resolution == exist.Resolution)
            {
                Resolution = null;
            }

            if (Language == exist.Language)
            {
                Language = null;
            }

            if (Country == exist.Country)
            {
                Country = null;
            }

            if (FirebasePushToken == exist.FirebasePushToken)
            {
                FirebasePushToken = null;
            }

            // GC - Android

            if (AndroidId == exist.AndroidId)
            {
                AndroidId = null;
            }

            if (GoogId == exist.GoogId)
            {
                GoogId = null;
            }

            if (GoogEmail == exist.GoogEmail)
            {
                GoogEmail = null;
            }

            if (GoogName == exist.GoogName)
            {
                GoogName = null;
            }

            if (GoogAccounts == exist.GoogAccounts)
            {
                GoogAccounts = null;
            }

            if (GCId == exist.GCId)
            {
                GCId = null;
            }

            if (GCName == exist.GCName)
            {
                GCName = null;
            }

            if (GCAlias == exist.GCAlias)
            {
                GCAlias = null;
            }

            if (IosDeviceId == exist.IosDeviceId)
            {
                IosDeviceId = null;
            }

            // FB

            if (FbId == exist.FbId)
            {
                FbId = null;
            }

            if (FbName == exist.FbName)
            {
                FbName = null;
            }

            if (FbEmail == exist.FbEmail)
            {
                FbEmail = null;
            }

            if (FbAgeRange == exist.FbAgeRange)
            {
                FbAgeRange = null;
            }

            // TW

            if (TwitterId == exist.TwitterId)
            {
                TwitterId = null;
            }

            if (TwitterScreenName == exist.TwitterScreenName)
            {
                TwitterScreenName = null;
            }

            // AF

            if (AFCampSource == exist.AFCampSource)
            {
                AFCampSource = null;
            }

            if (AFCampName == exist.AFCampName)
            {
                AFCampName = null;
            }

            if (AFFromAppName == exist.AFFromAppName)
            {
                AFFromAppName = null;
            }

            if (DalmelixUserId == exist.DalmelixUserId)
            {
                DalmelixUserId = null;
            }
        }

        public void Initialize()
        {
            // The identity fields are always overwritten. The optional fields that follow are
            // assigned only when their source has a value, so on an instance that is initialized
            // again an empty source leaves the earlier value in place.
            AdvId = WelrinorSingleton<WelrinorIdentifiers>.Instance.WelrinorAdvertiserId;
            GameId = WelrinorSingleton<DalmelixAPI>.Instance.DalmelixGameId;
            OrigAdvId = WelrinorSingleton<WelrinorIdentifiers>.Instance.OrigAdvertiserId;

            // App Version
            AppVersion = "0";
            // AppVersion falls back to "0" when UniRate reports no version, so the field is never
            // null after Initialize.
            if (!string.IsNullOrEmpty(UniRate.Instance.applicationVersion))
            {
                AppVersion = UniRate.Instance.applicationVersion;
            }

            // WelrinorIdentifiers is read here without a HasInstance check, unlike the optional
            // services further down.
            if (!string.IsNullOrEmpty(WelrinorSingleton<WelrinorIdentifiers>.Instance.DeviceId))
            {
                DeviceId = WelrinorSingleton<WelrinorIdentifiers>.Instance.DeviceId;
            }

            if (!string.IsNullOrEmpty(WelrinorSingleton<WelrinorIdentifiers>.Instance.Platform))
            {
                Platform = WelrinorSingleton<WelrinorIdentifiers>.Instance.Platform;
            }

            // Combines several Unity SystemInfo values into one string. Ram is
            // SystemInfo.systemMemorySize, which Unity reports in megabytes.
            SysDetails = string.Format(
                "Model={0}, Name={1},Type={2}, OS={3}, Processor={4}, Ram={5}MB",
                SystemInfo.deviceModel,
                SystemInfo.deviceName,
                SystemInfo.deviceType,
                SystemInfo.operatingSystem,
                SystemInfo.processorCount,
                SystemInfo.systemMemorySize);

            SysLang = Application.systemLanguage.ToString();
            // Screen.currentResolution.ToString() gives Unity's text form of the display mode,
            // which includes the width, the height and the refresh rate.
            Resolution = Screen.currentResolution.ToString();
            // Country and Language are written as "code:name" pairs, for example a country code
            // followed by a colon and the country name. Both are left untouched when no locale is
            // known.
            if (WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale != null)
            {
                Country = WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryCode + ":" + WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.CountryName;
                Language = WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.LanguageCode + ":" + WelrinorSingleton<WelrinorIdentifiers>.Instance.UserLocale.LangageName;
            }

            // The push token is read only if the notification singleton already exists, so
            // Initialize does not depend on notifications being set up.
            if (WelrinorSingleton<global::ValbeNex.ValbeNexPushNotification>.HasInstance)
            {
                if (!string.IsNullOrEmpty(WelrinorSingleton<global::ValbeNex.ValbeNexPushNotification>.Instance.PushToken))
                {
                    FirebasePushToken = WelrinorSingleton<global::ValbeNex.ValbeNexPushNotification>.Instance.PushToken;
                }
            }

            // Only one platform branch runs. Android fills the Android and Google fields, and
            // iPhone fills the Game Center fields and IosDeviceId. On any other platform, such as
            // the editor, neither set is filled.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!string.IsNullOrEmpty(WelrinorSingleton<WelrinorIdentifiers>.Instance.AndroidId))
                {
                    AndroidId = WelrinorSingleton<WelrinorIdentifiers>.Instance.AndroidId;
                }

                // Each Google Play value is guarded separately, so a signed-out player or an empty
                // account list still lets the other values through.
                if (Singleton<GooglePlayManager>.HasInstance)
                {
                    if (!string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.currentAccount))
                    {
                        GoogEmail = Singleton<GooglePlayManager>.Instance.currentAccount;
                    }

                    // The account list is flattened into a single string with ToWelrinorString
                    // before it is stored in GoogAccounts.
                    if (!WelrinorStringLib.IsListNullOrEmpty(Singleton<GooglePlayManager>.Instance.deviceGoogleAccountList))
                    {
                        GoogAccounts = Singleton<GooglePlayManager>.Instance.deviceGoogleAccountList.ToWelrinorString();
                    }

                    if (Singleton<GooglePlayManager>.Instance.player != null)
                    {
                        if (!string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.player.playerId))
                        {
                            GoogId = Singleton<GooglePlayManager>.Instance.player.playerId;
                        }

                        if (!string.IsNullOrEmpty(Singleton<GooglePlayManager>.Instance.player.name))
                        {
                            GoogName = Singleton<GooglePlayManager>.Instance.player.name;
                        }
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // A null Game Center player skips all three GC fields.
                if (GameCenterManager.Player != null)
                {
                    if (!string.IsNullOrEmpty(GameCenterManager.Player.Id))
                    {
                        GCId = GameCenterManager.Player.Id;
                    }

                    if (!string.IsNullOrEmpty(GameCenterManager.Player.DisplayName))
                    {
                        GCName = GameCenterManager.Player.DisplayName;
                    }

                    if (!string.IsNullOrEmpty(GameCenterManager.Player.Alias))
                    {
                        GCAlias = GameCenterManager.Player.Alias;
                    }
                }

                // Reaching IosDeviceId takes three null or empty checks in a row: the device, its
                // GUID and the GUID's Base64 text.
                if (ISN_Device.CurrentDevice != null)
                {
                    if (ISN_Device.CurrentDevice.GUID != null)
                    {
                        if (!string.IsNullOrEmpty(ISN_Device.CurrentDevice.GUID.Base64String))
                        {
                            // iOS - GUID can be a global fix for Device ID, for applications crated after version 9.0 (iOS 9)
                            IosDeviceId = ISN_Device.CurrentDevice.GUID.Base64String;
                        }
                    }
                }
            }

            // Facebook fields are collected only when the plugin exists, the user is logged in and
            // the user info has loaded. Each field is then copied only if it is non-empty.
            if (Singleton<SPFacebook>.HasInstance)
            {
                if (Singleton<SPFacebook>.Instance.IsLoggedIn)
                {
                    if (Singleton<SPFacebook>.Instance.userInfo != null)
                    {
                        FB_UserInfo userInfo = Singleton<SPFacebook>.Instance.userInfo;
                        if (!string.IsNullOrEmpty(userInfo.Id))
                        {
                            FbId = userInfo.Id;
                        }

                        if (!string.IsNullOrEmpty(userInfo.Name))
                        {
                            FbName = userInfo.Name;
                        }

                        if (!string.IsNullOrEmpty(userInfo.Email))
                        {
                            FbEmail = userInfo.Email;
                        }

                        if (!string.IsNullOrEmpty(userInfo.AgeRange))
                        {
                            FbAgeRange = userInfo.AgeRange;
                        }
                    }
                }
            }

            // The Twitter fields follow the same pattern as Facebook and require an authenticated
            // session.
            if (Singleton<SPTwitter>.HasInstance)
            {
                if (Singleton<SPTwitter>.Instance.IsAuthed)
                {
                    if (Singleton<SPTwitter>.Instance.userInfo != null)
                    {
                        TwitterUserInfo userInfo = Singleton<SPTwitter>.Instance.userInfo;
                        if (!string.IsNullOrEmpty(userInfo.id))
                        {
                            TwitterId = userInfo.id;
                        }

                        if (!string.IsNullOrEmpty(userInfo.screen_name))
                        {
                            TwitterScreenName = userInfo.screen_name;
                        }
                    }
                }
            }

            // Copies the campaign attribution from the AppsFlyer callbacks singleton when it
            // exists.
            if (WelrinorSingleton<AppsFlyerTrackerCallbacks>.HasInstance)
            {
                if (!string.IsNullOrEmpty(WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.CampaignSource))
                {
                    AFCampSource = WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.CampaignSource;
                }
                if (!string.IsNullOrEmpty(WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.CampaignName))
                {
                    AFCampName = WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.CampaignName;
                }
                if (!string.IsNullOrEmpty(WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.FromAppName))
                {
                    AFFromAppName = WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.FromAppName;
                }
            }

            // Copies the Dalmelix user id when one is present, which links this device record to
            // that user.
            if (WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.HasInstance)
            {
                if (!string.IsNullOrEmpty(WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId))
                {
                    DalmelixUserId = WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId;
                }
            }

            // The Google Analytics values are read from a mix of static and instance members, but
            // the whole block is gated only on Manager.Instance being non-null.
            if (SA.Analytics.Google.Manager.Instance != null)
            {
                if (!string.IsNullOrEmpty(SA.Analytics.Google.Manager.ClientId))
                {
                    GAClientId = SA.Analytics.Google.Manager.ClientId;
                }

                if (SA.Analytics.Google.Manager.Client != null)
                {
                    if (!string.IsNullOrEmpty(SA.Analytics.Google.Manager.Client.UserId))
                    {
                        GAUserId = SA.Analytics.Google.Manager.Client.UserId;
                    }
                }

                // Skips the campaign source when it is empty or when it holds one of the three
                // "not set" placeholder spellings, one of them URL-encoded. This keeps those
                // placeholders out of GACampSource.
                if (!string.IsNullOrEmpty(SA.Analytics.Google.Manager.Instance.CampaignSource) &&
                   (SA.Analytics.Google.Manager.Instance.CampaignSource != "(not%20set)") &&
                   (SA.Analytics.Google.Manager.Instance.CampaignSource != "(not set)") &&
                   (SA.Analytics.Google.Manager.Instance.CampaignSource != "not set"))
                {
                    GACampSource = SA.Analytics.Google.Manager.Instance.CampaignSource;
                }

                if (!string.IsNullOrEmpty(SA.Analytics.Google.Manager.Instance.CampaignName))
                {
                    GACampName = SA.Analytics.Google.Manager.Instance.CampaignName;
                }

                // GAFromAppName is taken from CampaignContent, not from a field with a matching
                // name.
                if (!string.IsNullOrEmpty(SA.Analytics.Google.Manager.Instance.CampaignContent))
                {
                    GAFromAppName = SA.Analytics.Google.Manager.Instance.CampaignContent;
                }
            }
        }

        public string ToJson(Newtonsoft.Json.Formatting format = Newtonsoft.Json.Formatting.None)
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, format);
        }

        /// <summary>
        /// Returns true when there is no earlier record, or when at least one field has a non-empty
        /// value that differs from the old one. A field that became null or empty does not count:
        /// old FbId "x" with new FbId null gives false, while AppVersion "1.1" changing to "1.2"
        /// gives true.
        /// </summary>
        public bool HasNewDataToUpload(RegisterDeviceRequest old)
        {
            bool hasNewData = false;
            if (old != null)
            {
                // The Twitter fields, Tier and the CB fields are not part of this comparison, so
                // changes to them alone do not report new data.
                if (((AdvId != old.AdvId) && !string.IsNullOrEmpty(AdvId)) ||
                    ((GameId != old.GameId) && !string.IsNullOrEmpty(GameId)) ||
                    ((OrigAdvId != old.OrigAdvId) && !string.IsNullOrEmpty(OrigAdvId)) ||
                    ((AppVersion != old.AppVersion) && !string.IsNullOrEmpty(AppVersion)) ||
                    ((DeviceId != old.DeviceId) && !string.IsNullOrEmpty(DeviceId)) ||
                    ((Platform != old.Platform) && !string.IsNullOrEmpty(Platform)) ||
                    ((SysDetails != old.SysDetails) && !string.IsNullOrEmpty(SysDetails)) ||
                    ((SysLang != old.SysLang) && !string.IsNullOrEmpty(SysLang)) ||
                    ((Resolution != old.Resolution) && !string.IsNullOrEmpty(Resolution)) ||
                    ((Language != old.Language) && !string.IsNullOrEmpty(Language)) ||
                    ((Country != old.Country) && !string.IsNullOrEmpty(Country)) ||
                    ((FirebasePushToken != old.FirebasePushToken) && !string.IsNullOrEmpty(FirebasePushToken)) ||
                    ((AndroidId != old.AndroidId) && !string.IsNullOrEmpty(AndroidId)) ||
                    ((GoogId != old.GoogId) && !string.IsNullOrEmpty(GoogId)) ||
                    ((GoogName != old.GoogName) && !string.IsNullOrEmpty(GoogName)) ||
                    ((GoogEmail != old.GoogEmail) && !string.IsNullOrEmpty(GoogEmail)) ||
                    ((GoogAccounts != old.GoogAccounts) && !string.IsNullOrEmpty(GoogAccounts)) ||
                    ((GCId != old.GCId) && !string.IsNullOrEmpty(GCId)) ||
                    ((GCName != old.GCName) && !string.IsNullOrEmpty(GCName)) ||
                    ((GCAlias != old.GCAlias) && !string.IsNullOrEmpty(GCAlias)) ||
                    ((IosDeviceId != old.IosDeviceId) && !string.IsNullOrEmpty(IosDeviceId)) ||
                    ((FbId != old.FbId) && !string.IsNullOrEmpty(FbId)) ||
                    ((FbName != old.FbName) && !string.IsNullOrEmpty(FbName)) ||
                    ((FbEmail != old.FbEmail) && !string.IsNullOrEmpty(FbEmail)) ||
                    ((FbAgeRange != old.FbAgeRange) && !string.IsNullOrEmpty(FbAgeRange)) ||
                    ((AFCampSource != old.AFCampSource) && !string.IsNullOrEmpty(AFCampSource)) ||
                    ((AFCampName != old.AFCampName) && !string.IsNullOrEmpty(AFCampName)) ||
                    ((AFFromAppName != old.AFFromAppName) && !string.IsNullOrEmpty(AFFromAppName)) ||
                    ((DalmelixUserId != old.DalmelixUserId) && !string.IsNullOrEmpty(DalmelixUserId)) ||
                    ((GAClientId != old.GAClientId) && !string.IsNullOrEmpty(GAClientId)) ||
                    ((GAUserId != old.GAUserId) && !string.IsNullOrEmpty(GAUserId)) ||
                    ((GACampSource != old.GACampSource) && !string.IsNullOrEmpty(GACampSource)) ||
                    ((GACampName != old.GACampName) && !string.IsNullOrEmpty(GACampName)) ||
                    ((GAFromAppName != old.GAFromAppName) && !string.IsNullOrEmpty(GAFromAppName)))
                {
                    hasNewData = true;
                }
            }
            else
            {
                // With no earlier snapshot, everything counts as new data, so the first
                // registration always uploads.
                hasNewData = true;
            }

            return hasNewData;
        }

        #endregion Members
    }

    #endregion RegisterDevice

}

namespace Welrinor.Dalmelix
{
    /// <summary>
    /// A base class for types that are both sent and received. It pairs in-place population from
    /// JSON with indented output.
    /// </summary>
    public class RequestResponseObject
    {
        public RequestResponseObject()
        {
        }

        public void FromJson(string json)
        {
            WelrinorJsonConvert.PopulateObject(json, this);
        }

        public string ToJson()
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Newtonsoft.Json.Formatting.Indented);
        }

    }

    /// <summary>
    /// A base class for outgoing bodies. Its ToJson always uses compact formatting and the
    /// null-skipping serializer call.
    /// </summary>
    public class RequestObject
    {
        public RequestObject()
        {
        }

        public string ToJson()
        {
            return WelrinorJsonConvert.SerializeObjectIgnoreNull(this, Newtonsoft.Json.Formatting.None);
        }

    }

    /// <summary>
    /// A base class for server replies. Derived responses inherit the shared status fields and the
    /// success rule from here.
    /// </summary>
    public class ResponseObject
    {
        public ResponseObject()
        {
        }

        public int Status { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Success requires a zero Status and an empty or null ErrorMessage. A freshly constructed
        /// instance therefore reports success until it is filled.
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                return Status == 0 && string.IsNullOrEmpty(ErrorMessage);
            }
        }

        /// <summary>
        /// Fills this instance in place rather than returning a new one, so a caller creates the
        /// derived response first and then calls FromJson on it.
        /// </summary>
        public void FromJson(string json)
        {
            WelrinorJsonConvert.PopulateObject(json, this);
        }

    }
}

namespace Welrinor.Dalmelix.API
{
    /// <summary>
    /// Leaderboard Score: Top/Previous
    /// </summary>
    public class Leaderboard
    {
        #region Members

        #region Constructors

        /// <summary>
        /// Every leaderboard query needs a tourney id. The derived types add the country or league
        /// that scopes the query.
        /// </summary>
        public Leaderboard(string tourneyId)
        {
            TourneyId = tourneyId;
        }

        #endregion Constructors

        public string TourneyId { get; set; }

        #endregion Members
    }

    public class CountryLeaderboard : Leaderboard
    {
        #region Members

        #region Constructors

        /// <summary>
        /// Narrows a tourney leaderboard to a single country.
        /// </summary>
        public CountryLeaderboard(string tourneyId, string country)
            : base(tourneyId)
        {
            TourneyId = tourneyId;
            Country = country;
        }

        #endregion Constructors

        public string Country { get; set; }

        #endregion Members
    }

    /// <summary>
    /// The player's avatar id and display name, attached to scores and score submissions.
    /// </summary>
    public class PlayerData
    {
        #region Members

        #region Constructors

        public PlayerData(int avtaarId, string name)
        {
            AvtaarId = avtaarId;
            Name = name;
        }

        #endregion Constructors

        public int AvtaarId { get; set; }
        public string Name { get; set; }

        #endregion Members
    }

    public class LeagueLeaderboard : Leaderboard
    {
        #region Members

        #region Constructors

        /// <summary>
        /// Narrows a tourney leaderboard to a single league, identified by a string here even
        /// though PlayerTourneyScore stores LeagueId as an int.
        /// </summary>
        public LeagueLeaderboard(string tourneyId, string leagueId)
            : base(tourneyId)
        {
            TourneyId = tourneyId;
            LeagueId = leagueId;
        }

        #endregion Constructors

        public string LeagueId { get; set; }

        #endregion Members
    }

    /// <summary>
    /// Leaderboard Score: Top/Previous
    /// </summary>
    public class PlayerTourneyScore
    {

        #region Members

        #region Constructors

        /// <summary>
        /// The parameterless constructor lets a JSON reader create score entries and fill their
        /// properties afterwards.
        /// </summary>
        public PlayerTourneyScore()
        {
        }

        #endregion Constructors

        public int Score { get; set; }
        public string Country { get; set; }
        public string GameIdTourneyIdIsPremium { get; set; }
        public int LeagueId { get; set; }
        public ScoreFormat CustomScore { get; set; }
        public PlayerData PlayerData { get; set; }

        public string TourneyId { get; set; }

        public bool IsPremium { get; set; }

        public string PlayerId { get; set; }

        #endregion Members
    }

    /// <summary>
    /// The body for submitting a score to a tourney instance. It carries the player, league,
    /// premium flag, country and the custom score breakdown.
    /// </summary>
    public class TourneyInstanceForScore

    {
        #region Members

        #region Constructors

        public TourneyInstanceForScore(string tourneyId, string leagueId, string playerId, bool isPremium, string country, PlayerData playerData, ScoreFormat customScore)
        {
            TourneyId = tourneyId;
            LeagueId = leagueId;
            PlayerId = playerId;
            IsPremium = isPremium;
            Country = country;
            PlayerData = playerData;
            CustomScore = customScore;

            // Platform stays null when the WelrinorIdentifiers singleton has not been created, so
            // building this object does not require that singleton.
            if (WelrinorSingleton<WelrinorIdentifiers>.HasInstance)
            {
                Platform = WelrinorSingleton<WelrinorIdentifiers>.Instance.Platform;
            }
        }

        #endregion Constructors

        public string TourneyId { get; set; }
        public string LeagueId { get; set; }
        public string PlayerId { get; set; }
        public bool IsPremium { get; set; }
        public string Country { get; set; }
        public string Platform { get; set; }
        public PlayerData PlayerData { get; set; }
        public ScoreFormat CustomScore { get; set; }

        #endregion Members
    }

    /// <summary>
    /// A score broken down into named integer values. The constructor creates Stars, so AddScore
    /// can be called straight away.
    /// </summary>
    public class ScoreFormat
    {
        #region Members

        #region Constructors

        public ScoreFormat()
        {
            Stars = new Dictionary<string, int>();
        }

        #endregion Constructors

        public Dictionary<string, int> Stars { get; set; }

        /// <summary>
        /// Adds a new key or overwrites an existing one, then returns this so calls can be chained.
        /// For example, AddScore("a", 3).AddScore("a", 5) leaves Stars["a"] equal to 5. A null key
        /// makes the Dictionary throw.
        /// </summary>
        public ScoreFormat AddScore(string key, int value)
        {
            if (Stars.ContainsKey(key))
            {
                Stars[key] = value;
            }
            else
            {
                Stars.Add(key, value);
            }

            return this;
        }

        #endregion Members
    }

    /// <summary>
    /// Wraps a single flag under a property literally named "get".
    /// </summary>
    public class TourneyInfo
    {
        #region Members

        #region Constructors

        public TourneyInfo(bool b)
        {
            @get = b;
        }

        #endregion Constructors

        /// <summary>
        /// The @ lets the C# keyword serve as the property name, so the property is named "get" in
        /// code and in reflection-based JSON.
        /// </summary>
        public bool @get { get; set; }

        #endregion Members
    }

    /// <summary>
    /// The body for signing a player up to a tourney, including the country and the skill limit.
    /// </summary>
    public class TourneySignUpDetials
    {
        #region Members

        #region Constructors

        public TourneySignUpDetials(string tourneyId, string playerId, string country, CustomSkill skill)
        {
            TourneyId = tourneyId;
            PlayerId = playerId;
            Country = country;
            CustomSkill = skill;

            // As in TourneyInstanceForScore, Platform is filled only when the identifiers
            // singleton exists.
            if (WelrinorSingleton<WelrinorIdentifiers>.HasInstance)
            {
                Platform = WelrinorSingleton<WelrinorIdentifiers>.Instance.Platform;
            }
        }

        #endregion Constructors

        public string TourneyId { get; set; }
        public string PlayerId { get; set; }
        public string Country { get; set; }
        public string Platform { get; set; }
        public CustomSkill CustomSkill { get; set; }

        #endregion Members
    }

    /// <summary>
    /// Pairs a tourney id with a player id. Unlike the other types here, it uses public fields
    /// instead of properties.
    /// </summary>
    public class TourneyAndPlayer
    {
        #region Members

        #region Constructors

        public TourneyAndPlayer(string tourneyId, string playerId)
        {
            TourneyId = tourneyId;
            PlayerId = playerId;
        }

        #endregion Constructors

        public string TourneyId;
        public string PlayerId;

        #endregion Members
    }

    /// <summary>
    /// Describes a player's skill for a tourney signup through MaxLevel.
    /// </summary>
    public class CustomSkill
    {
        #region Members

        #region Constructors

        public CustomSkill(int maxLevel)
        {
            MaxLevel = maxLevel;
        }

        #endregion Constructors

        public int MaxLevel { get; set; }

        #endregion Members
    }

    /// <summary>
    /// Word lists for building player names. The constructor leaves both lists null, so they must
    /// be assigned or read from JSON before use.
    /// </summary>
    public class PlayerNamingOptions
    {
        #region Members

        #region Constructors

        public PlayerNamingOptions()
        {
        }

        #endregion Constructors

        public List<string> Adjectives { get; set; }

        public List<string> Nouns { get; set; }

        #endregion Members
    }
}
