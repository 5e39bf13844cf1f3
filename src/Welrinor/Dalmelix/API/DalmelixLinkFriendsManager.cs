/*
 * Manages the player's link friends and referral. A local record holds the friend list, the
 * referral friend, a rewarded flag and the ids already rewarded; it is loaded from ObscuredPrefs
 * on Initialize, written back on Save, and merged with the list fetched through
 * DalmelixAPI.CallLambda. Two seconds after Initialize, and on RefreshPause when the fetch event
 * is ready, the friend list is requested, and each successful save of a friend triggers a new
 * fetch. When user data loads or the player logs in, a stored referral is sent to the server and a
 * 10-gem gift is granted once. Static events tell listeners when the list or the referral changes.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welrinor.Dalmelix.API
{
    public class DalmelixLinkFriendsManager : WelrinorSingleton<DalmelixLinkFriendsManager>
    {

        public static string LINK_FRIEND_SOCIAL_ID
        {
            get { return "LF"; }
        }

        private const string API_PATH_GET_FRIENDS = "linkfriends/getfriends";
        private const string API_PATH_SAVE_FRIEND = "linkfriends/savelinkfriend";
        private const string SAVE_PATH_LOCAL_DATA = "linkFriendData";

        private const float DELAY_FETCH = 2;
        /// <summary>
        /// Gem amount used both for the referral gift and for the LinkReward attached to the
        /// referral record.
        /// </summary>
        private const int ReferalReward = 10;

        private const float REFRESH_HOURS_FRIENDS = 6; //Local link Friends Cache 
        private const string EVENT_FETCH_FRIENDS = "DalmelixLinkFriendsManager.EVENT_FETCH_FRIENDS";

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public static event Action<List<LinkFriend>> LinkFriendsUpdated = a => { };
        public static event Action<LinkFriend> ReferalFriendUpdated = a => { };

        public LocalLinkFriendData LocalLinkFriendData;
        /// <summary>
        /// Caps how many rewarded ids CanCollectReferalReward accepts; once 20 ids are recorded,
        /// every new id returns false.
        /// </summary>
        private const int MAX_REFERAL_CAP = 20;

        private int? tweenId = null;

        /// <summary>
        /// Returns true only outside the "Game" scene, for an id not yet rewarded, while fewer than
        /// 20 ids are recorded. A null rewarded list means nobody has been rewarded yet, so only
        /// the scene check applies.
        /// </summary>
        public bool CanCollectReferalReward(string id)
        {
            if(LocalLinkFriendData.CurrentSuccessFulReferals == null)
                return SceneManager.GetActiveScene().name != "Game";
            if(LocalLinkFriendData.CurrentSuccessFulReferals != null)
            {
                if (!LocalLinkFriendData.CurrentSuccessFulReferals.Contains(id) && LocalLinkFriendData.CurrentSuccessFulReferals.Count < MAX_REFERAL_CAP)
                {
                    if (SceneManager.GetActiveScene().name != "Game")
                        return true;
                }
            }
            return false;
        }

        public void Initialize()
        {
            // Removing each handler before adding it keeps a repeated Initialize from subscribing
            // twice.
            Dalmelix.OnDataLoaded -= OnUserDataLoaded;
            Dalmelix.OnDataLoaded += OnUserDataLoaded;

            DalmelixLogin.OnDalmelixLogin -= OnUserDataLoaded;
            DalmelixLogin.OnDalmelixLogin += OnUserDataLoaded;
            

            // A fresh record with an empty friend list is passed as the fallback value for the
            // stored data.
            LocalLinkFriendData = WelrinorJsonConvert.DeserializeObscuredPrefs<LocalLinkFriendData>(SAVE_PATH_LOCAL_DATA, new LocalLinkFriendData()
            {
                LinkFriends = new List<LinkFriend>()
            });

            tweenId = LeanTween.delayedCall(DELAY_FETCH, this.RefreshPause).id;

            // Cached friends are published at once, so listeners have data before the network
            // fetch completes.
            if (LocalLinkFriendData.LinkFriends != null && LocalLinkFriendData.LinkFriends.Count > 0)
                LinkFriendsUpdated(LocalLinkFriendData.LinkFriends);
        }

        private void CancelTween()
        {
            if (tweenId != null)
            {
                LeanTween.cancel((int)tweenId);
                tweenId = null;
            }
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();
            CancelTween();


            // The fetch runs only when the friend-list event is ready; the referral and friend
            // list are logged either way.
            if (WelrinorEventManager.Instance.IsReady(EVENT_FETCH_FRIENDS, true))
                GetLinkFriendsNow();

            Debug.Log("referal is :" + WelrinorJsonConvert.Serialize(LocalLinkFriendData.ReferralLinkFriend) + ", list frnds are :" + WelrinorJsonConvert.Serialize(LocalLinkFriendData.LinkFriends));
        }

        bool IsValidReferralRequest(LinkFriend friend)
        {
            Debug.LogWarning("--- TO IMPLEMENT---");

            if (LocalLinkFriendData.ReferralLinkFriend != null && !string.IsNullOrEmpty(LocalLinkFriendData.ReferralLinkFriend.FriendId)
                && !string.IsNullOrEmpty(friend.FriendId))
            {
                if (friend.FriendId != LocalLinkFriendData.ReferralLinkFriend.FriendId)
                {
                    WelrinorLog.Error("You are trying to change my referral to:" + friend.FriendId + " but my original referral = " + LocalLinkFriendData.ReferralLinkFriend.FriendId);
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Builds a referral record with this user as UserId, the stored referral as the friend,
        /// and a LinkReward(0, 10). If building it throws, for example because the name or avatar
        /// lookup fails, it retries with "Guest" and avatar "0", and that fallback omits FriendDp.
        /// Callers reach this only after checking that ReferralLinkFriend is non-null.
        /// </summary>
        void CreateMyReferralFriend()
        {

            LinkFriend me;

            try
            {
                me = new LinkFriend
                {
                    GameId = Dalmelix.Instance.GameId,
                    UserId = Dalmelix.Instance.UserId,
                    UserName = FacebookManager.GetMyName(),
                    UserDp = DalmelixTourneyManager.Instance.TryToGetAvtar().ToString(),
                    FriendName = LocalLinkFriendData.ReferralLinkFriend.FriendName,
                    FriendDp = LocalLinkFriendData.ReferralLinkFriend.FriendDp,
                    FriendId = LocalLinkFriendData.ReferralLinkFriend.FriendId,
                    IsReferral = true,
                    FriendRewards = new List<LinkReward>() { new LinkReward(0, ReferalReward) }

                };
            }
            catch (Exception e) {
                Debug.Log(e.Message);
                me = new LinkFriend
                {
                    GameId = Dalmelix.Instance.GameId,
                    UserId = Dalmelix.Instance.UserId,
                    UserName = "Guest",
                    UserDp = "0",
                    FriendName = LocalLinkFriendData.ReferralLinkFriend.FriendName,
                    FriendId = LocalLinkFriendData.ReferralLinkFriend.FriendId,
                    IsReferral = true,
                    FriendRewards = new List<LinkReward>() { new LinkReward(0, ReferalReward) }

                };
            }


            // The analytics value 1 marks a referral; CreateLinkFriend sends 0 for an ordinary
            // link.
            WelrinorGoogleAnalytics.Instance.SendEventHit("LinkFriend", me.FriendId + " has invited" + me.UserId, string.Empty, 1);

            CreateFriendNow(me);
        }

        /// <summary>
        /// The friend is added locally before the server call, so it appears in the list even if
        /// the player is offline or the save fails.
        /// </summary>
        public void CreateLinkFriend(string friendId, string friendName, string friendDp)
        {
            LinkFriend me = new LinkFriend
            {
                GameId = Dalmelix.Instance.GameId,
                UserId = Dalmelix.Instance.UserId,
                UserName = FacebookManager.GetMyName(),
                UserDp = DalmelixTourneyManager.Instance.TryToGetAvtar().ToString(),
                FriendDp = friendDp,
                FriendId = friendId,
                FriendName = friendName,
                IsReferral = false
            };
            AddToLocalLinkFriends(me);
            CreateFriendNow(me);
            WelrinorGoogleAnalytics.Instance.SendEventHit("LinkFriend", me.FriendId + " has invited" + me.UserId, string.Empty, 0);
        }

        /// <summary>
        /// Creates the list if missing; there is no duplicate check, so adding the same friend
        /// twice yields two entries.
        /// </summary>
        private void AddToLocalLinkFriends(LinkFriend lf)
        {
            if (LocalLinkFriendData.LinkFriends == null)
                LocalLinkFriendData.LinkFriends = new List<LinkFriend>();

            LocalLinkFriendData.LinkFriends.Add(lf);
        }

        /// <summary>
        /// Only records the referral locally and raises ReferalFriendUpdated; the server copy is
        /// created later by CreateMyReferralFriend, through OnUserDataLoaded.
        /// </summary>
        public void SaveReferalFriendWithId(string friendId, string friendName, string dp)
        {
            LinkFriend lf = new LinkFriend
            {
                GameId = Dalmelix.Instance.GameId,
                UserId = Dalmelix.Instance.UserId,
                UserDp = "0",
                FriendDp = dp,
                FriendName = friendName,
                FriendId = friendId,
                IsReferral = true
            };
            AddLocalReferalFriend(lf);
        }
        private void AddLocalReferalFriend(LinkFriend lf)
        {
            // Replaces any referral already stored.
            LocalLinkFriendData.ReferralLinkFriend = lf;
            ReferalFriendUpdated(lf);
        }



        /// <summary>
        /// Skipped, with only a debug log, when offline or when the friend fails IsValid. A
        /// successful save triggers GetLinkFriendsNow, so the server's reward data is merged back
        /// in.
        /// </summary>
        public void CreateFriendNow(LinkFriend friend)
        {
            if (!WelrinorReachability.Instance.IsOffline && friend.IsValid())
            {
                string json = friend.ToJson();


                DalmelixAPI.Instance.Log("CreateLinkFriendNow : " + json);
                StartCoroutine(DalmelixAPI.Instance.CallLambda(API_PATH_SAVE_FRIEND, json, (bool success, string message) =>
                {
                    WelrinorLog.Warn("~~~~CreateLinkFriendNow: Success= " + success);

                    if (success)
                    {
                        SaveLinkFriendResponse response = new SaveLinkFriendResponse();
                        response.FromJson(message);

                        if (response.IsSuccess)
                        {
                            WelrinorLog.Info("~~~~~CreateLinkFriendNow Response= " + WelrinorJsonConvert.SerializeObjectIgnoreNull(response, Newtonsoft.Json.Formatting.Indented));
                            GetLinkFriendsNow();
                        }
                        else
                        {
                            WelrinorLog.Error("~~~~CreateLinkFriendNow : Failed: " + WelrinorJsonConvert.Serialize(response));
                        }
                    }
                    else
                    {
                        WelrinorLog.Warn("~~~~CreateLinkFriendNow: Failed to get: " + message);
                    }

                }));
            }
            else
            {
                Debug.Log("~~~~create link friend failed, offline? not valid friend?");
            }
        }


        protected override void Save()
        {
            base.Save();
            // Cancels any pending delayed fetch before writing the whole record.
            CancelTween();

            if (LocalLinkFriendData != null)
                ObscuredPrefs.SetString(SAVE_PATH_LOCAL_DATA, WelrinorJsonConvert.Serialize(LocalLinkFriendData));
        }


        public void GetLinkFriendsNow()
        {
            GetLinkFriendsRequest request = new GetLinkFriendsRequest();

            request.GameId = Dalmelix.Instance.GameId;
            request.UserId = Dalmelix.Instance.UserId;

            if (!WelrinorReachability.Instance.IsOffline && request.IsValid())
            {
                string json = request.ToJson();

                DalmelixAPI.Instance.Log("~~~GetLinkFriends : " + json);
                StartCoroutine(DalmelixAPI.Instance.CallLambda(API_PATH_GET_FRIENDS, json, (bool success, string message) =>
                {
                    WelrinorLog.Warn("~~~GetLinkFriends: Success= " + success);

                    if (success)
                    {
                        GetLinkFriendsResponse response = new GetLinkFriendsResponse();
                        response.FromJson(message);

                        if (response.IsSuccess)
                        {
                            WelrinorLog.Info("~~~GetLinkFriends Response= " + WelrinorJsonConvert.SerializeObjectIgnoreNull(response, Newtonsoft.Json.Formatting.Indented));

                            // Only a non-empty server list is merged, but the 6-hour timer is
                            // restarted after any successful response, including an empty one.
                            if(response.linkFriends != null && response.linkFriends.Count > 0)
                                UpdateUnsyncedFriends(response.linkFriends);

                            WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_FETCH_FRIENDS, REFRESH_HOURS_FRIENDS);
                        }
                        else
                        {
                            WelrinorLog.Error("GetLinkFriends : Failed: " + WelrinorJsonConvert.Serialize(response));
                        }
                    }
                    else
                    {
                        WelrinorLog.Warn("GetLinkFriends: Failed to get: " + message);
                    }
                }));
            }
        }


        /// <summary>
        /// Rewards the referral only when all of these hold: a Facebook login, max unlocked level
        /// at most 1, a referral that is not the player, no earlier reward, and both singletons
        /// present. The referral must also exist, and the "Game" scene must not be active. For
        /// example, a player who has reached level 2 gets nothing. IsRewarded is set in memory
        /// before the gift, so the reward happens once, and it persists only when Save runs.
        /// </summary>
        void OnUserDataLoaded()
        {
            if (Dalmelix.HasInstance && FacebookManager.Instance.IsLoggedIn && LevelPlayerPrefs.GetMaxUnlockedLevel() <= 1
                && (LocalLinkFriendData.ReferralLinkFriend == null || LocalLinkFriendData.ReferralLinkFriend.FriendId != Dalmelix.Instance.UserId) && !LocalLinkFriendData.IsRewarded 
                && SA.Common.Pattern.Singleton<SPFacebook>.HasInstance)
            {
                if (DalmelixLinkFriendsManager.HasInstance && DalmelixLinkFriendsManager.Instance.LocalLinkFriendData.ReferralLinkFriend != null
                    && SceneManager.GetActiveScene().name != "Game")
                {
                    CreateMyReferralFriend();
                    LocalLinkFriendData.IsRewarded = true;
                    GiftManager.Instance.GiveGift(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, ReferalReward, ReasonLabel.FriendReferal_Accept), null);
                }
                else
                {
                    Debug.Log("mogaslinkfriendsmanager.hasinstance :" + DalmelixLinkFriendsManager.HasInstance + " referallinkFriend status :" + (DalmelixLinkFriendsManager.Instance.LocalLinkFriendData.ReferralLinkFriend != null));
                }
            }
            else
                Debug.Log("referal will not get reward as player max level is :" + LevelPlayerPrefs.GetMaxUnlockedLevel() + "has got reward :" + DalmelixLinkFriendsManager.Instance.LocalLinkFriendData.IsRewarded + " locallinkfrienddata referral link frined status " + (LocalLinkFriendData.ReferralLinkFriend != null) + " facebook has instance " + (SA.Common.Pattern.Singleton<SPFacebook>.Instance != null));
        }

        /// <summary>
        /// Merges by UserId. For example, if the local list holds A without rewards and the server
        /// returns A with one reward plus B, A takes the server's rewards and B is appended. Local
        /// entries never returned by the server are kept.
        /// </summary>
        void UpdateUnsyncedFriends(List<LinkFriend> serverList)
        {
            foreach (LinkFriend friend in serverList)
            {                
                if(LocalLinkFriendData.LinkFriends.Exists(frnd => frnd.UserId == friend.UserId))
                {
                    LinkFriend temp = LocalLinkFriendData.LinkFriends.Find(frnd => frnd.UserId == friend.UserId);
                    temp.FriendRewards = friend.FriendRewards;
                    Debug.Log("friend synced " + friend.FriendId);
                }else
                    LocalLinkFriendData.LinkFriends.Add(friend);
            }

            Debug.Log("~~~ local link friends data :" + Newtonsoft.Json.JsonConvert.SerializeObject(LocalLinkFriendData));
            // Listeners receive the cached list itself, not a copy.
            LinkFriendsUpdated(LocalLinkFriendData.LinkFriends);
        }

        /// <summary>
        /// Creates the rewarded-id list lazily and does not deduplicate; these are the ids checked
        /// by CanCollectReferalReward and IsNotRewarded.
        /// </summary>
        public void AddToRewardedList(string id)
        {
            if(LocalLinkFriendData != null)
            {
                if(LocalLinkFriendData.CurrentSuccessFulReferals == null)
                {
                    LocalLinkFriendData.CurrentSuccessFulReferals = new List<string>();
                }
                LocalLinkFriendData.CurrentSuccessFulReferals.Add(id);

            }
        }

        public void SetReferralStatus(bool isAlreadyReffered)
        {
            LocalLinkFriendData.IsAlreadyReferred = isAlreadyReffered; 
        }

        /// <summary>
        /// Returns the live cached list, so changes a caller makes alter the local record that Save
        /// persists.
        /// </summary>
        public List<LinkFriend> GetLocalLinkFriends()
        {
            return LocalLinkFriendData.LinkFriends;
        }

        public LinkFriend GetReferalFriend()
        {
            if (LocalLinkFriendData != null && LocalLinkFriendData.ReferralLinkFriend!=null)
                return LocalLinkFriendData.ReferralLinkFriend;
            return null;
        }

        public bool GetReferalTaskStatus()
        {
            return LocalLinkFriendData.IsRewarded;
        }

        /// <summary>
        /// Returns true only when Facebook is logged in, userId matches a local friend whose
        /// FriendRewards is non-null, and that id is not yet recorded as rewarded. Any exception,
        /// such as a null friend list, is logged and treated as false.
        /// </summary>
        public bool CanRewardGift(string userId)
        {
            try
            {
                List<LinkFriend> list = new List<LinkFriend>();

                if (LocalLinkFriendData != null)
                {
                    foreach (LinkFriend UniqueFriend in LocalLinkFriendData.LinkFriends)
                    {
                        if (UniqueFriend.FriendRewards != null)
                        {
                            list.Add(UniqueFriend);
                        }
                    }

                    Debug.Log($"in can reward gift :{WelrinorJsonConvert.Serialize(LocalLinkFriendData)}");
                    if(FacebookManager.Instance.IsLoggedIn && list.Count>0)
                    {
                        if (list.Exists(friend => friend.UserId == userId))
                        {
                            if (IsNotRewarded(userId)) { 
                                return true;
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                Debug.Log(e.Message);
            }

            return false;
        }

        private bool IsNotRewarded(string userId)
        {
            // If CurrentSuccessFulReferals is null, nobody has been rewarded yet, so return true instead of false
            if(LocalLinkFriendData.CurrentSuccessFulReferals==null)
                return true;

            // Otherwise the id counts as unrewarded only when it is absent from the recorded list.
            if (!LocalLinkFriendData.CurrentSuccessFulReferals.Contains(userId))
                return true;
            return false;
        }
    }
}
