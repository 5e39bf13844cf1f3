/*
 * Grants in-game rewards for social actions: Facebook login, invites and posts, Twitter posts and
 * rewarded videos. Each action has a Can* gate (player level, login state and a cooldown key in
 * the event manager) and an action method. On a successful result, the action method rechecks the
 * cooldown, resets it for that action's hours, grants the Reward through SocialRewardsUI and
 * raises OnRewarded. The Facebook login reward is granted from FacebookManager.OnLogin, so
 * Initialize must subscribe before that login happens. SetCoinReward draws a coin amount per
 * action, which GetCoinReward and GetTotalRewardValue read later.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Welrinor;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;

namespace Welrinor
{
	public class WelrinorSocialRewarder: WelrinorSingleton<WelrinorSocialRewarder>
	{
        /// <summary>
        /// Raised after each reward is handed to SocialRewardsUI.
        /// </summary>
        public static Action OnRewarded = delegate { };
        /// <summary>
        /// When true, skips the level and spend gates in CanShowRewards and the level gates in
        /// CanRewardPostToTwitter and CanRewardInvite.
        /// </summary>
        private static bool TEST_SOCIAL_REWARDS = false;

	    public class Reward
	    {
            /// <summary>
            /// A default Reward is one LIFE; the type-only constructor also uses quantity 1.
            /// </summary>
            public Reward()
            {
                type = RewardType.LIFE;
                quantity = 1;
            }

	        public Reward(RewardType type)
	        {
	            this.type = type;
	            quantity = 1;
	        }

	        public Reward(RewardType type, int quantity)
	        {
	            this.type = type;
	            this.quantity = quantity;
	        }

            public RewardType type;
	        public int quantity;

            public override string ToString()
            {
                // Formats the type and quantity in brackets, e.g. [LIFE:1].
                return string.Format("[{0}:{1}]", type.ToString(), quantity);
            }
	    }
	
        private void RewardUser(Reward reward, ReasonLabel reason)
        {
            // A null reward grants nothing and raises no event.
            if (reward == null)
                return;

            SocialRewardsUI.Instance.RewardUser(reward, reason);
            OnRewarded();
        }

	    public void Initialize()
	    {
            if(TEST_SOCIAL_REWARDS)
                UnityEngine.Debug.LogError("--- TESTING WelrinorSocialRewarder -- ");

            // Removing then adding keeps one subscription if Initialize runs again.
            FacebookManager.OnLogin -= OnFbLogin;
            FacebookManager.OnLogin += OnFbLogin;

	        // Registers the login-reward key so that CanRewardFbLogin and OnFbLogin can query
	        // IsReady for it.
	        WelrinorSingleton<WelrinorEventManager>.Instance.RegisterEventHours(FbLoginKey, 24f, FbLoginHours);
	    }

        public bool CanShowRewards()
        {
            // && binds tighter than ||, so the test flag alone passes. Otherwise the player needs
            // level 50 or higher and less than 25 in purchases.
            return (TEST_SOCIAL_REWARDS ||
                    WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 50 &&
                    WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() < 25);
        }

        public bool IsRewardsAvailable()
        {
            // The Facebook login reward is not part of this check.
            return CanShowRewards() && (
                CanRewardPostToFb() ||
                CanRewardInvite() ||
                CanRewardPostToTwitter() ||
                CanShowVideo());
        }

        public bool IsAvailable(RewardAction action)
        {
            switch (action)
            {
                case RewardAction.FB_LOGIN:
                    return CanRewardFbLogin();
                case RewardAction.FB_INVITE:
                    return CanRewardInvite();
                case RewardAction.FB_POST:
                    return CanRewardPostToFb();
                case RewardAction.TWITTER_POST:
                    return CanRewardPostToTwitter();
                case RewardAction.WATCH_VIDEO:
                    return CanShowVideo();
                default:
                    // Unknown actions are never available.
                    return false;
            }
        }

        public void Act(RewardAction action, Reward reward)
        {
            // Each action method repeats its own availability check, so Act on an unavailable
            // action does nothing, and unknown actions are ignored.
            switch (action)
            {
                case RewardAction.FB_LOGIN:
                    FbLogin(reward);
                    break;
                case RewardAction.FB_INVITE:
                    FbInvite(reward);
                    break;
                case RewardAction.FB_POST:
                    PostToFb(reward);
                    break;
                case RewardAction.TWITTER_POST:
                    PostToTwitter(reward);
                    break;
                case RewardAction.WATCH_VIDEO:
                    ShowVideo(reward);
                    break;
            }
        }

        private const int TwitterPostHours = 120;
        private const string TwitterPostKey = "SocialRewarder.TwitterPostKey";
        /// <summary>
        /// Kept in a field because the completion handler is a subscribed method. A second post
        /// before completion replaces it.
        /// </summary>
        Reward twitterReward = null;
        public bool CanRewardPostToTwitter()
        {
            if (!WelrinorSingleton<UnlockManager>.HasInstance ||
                !WelrinorSingleton<WelrinorEventManager>.HasInstance ||
                !SPTwitter.HasInstance)
                return false;

            if (!TEST_SOCIAL_REWARDS && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 50)
                return false;

            // Needs the Twitter plugin initialized and the post cooldown key ready.
            return SPTwitter.Instance.IsInited && WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(TwitterPostKey, true);
        }

        public void PostToTwitter(Reward reward)
        {
            if (!CanRewardPostToTwitter())
                return;

            twitterReward = reward;

            // The handler stays subscribed after completion; removing it first prevents a second
            // copy.
            SPTwitter.Instance.OnPostingCompleteAction -= TwitterPostComplted;
            SPTwitter.Instance.OnPostingCompleteAction += TwitterPostComplted;

            SPTwitter.Instance.PostWithAuthCheck(Communicator.GetSharingText());
        }

        void TwitterPostComplted(TWResult res)
        {
            // Unity reports a destroyed component as null, so a late callback does nothing.
            if (this == null)
                return;

            Debug.Log("TwitterPostComplted: "+res.IsSucceeded+" , "+res.data);

            if (res.IsSucceeded)
            {
                // The cooldown is checked again before being reset for 120 hours, so two
                // completions within one window grant only one reward.
                if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(TwitterPostKey, true))
                {
                    WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(TwitterPostKey, TwitterPostHours);
                    RewardUser(twitterReward, ReasonLabel.SocialRewarTwitterShare);
                }
            }
            else
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(rowIds.ID_SOCIAL_REWARD_FB_POST_ERROR), 4.0f);
        }


        public bool CanShowVideo()
        {
            // Premium users are never offered the video reward.
            if (WelrinorSingleton<AdvManager>.Instance.IsPremiumUser())
                return false;

            return WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo();
        }

        public void ShowVideo(Reward reward)
        {
            if (!CanShowVideo())
                return;

            WelrinorGoogleAnalytics.Instance.SendEventHit("Ads", "Video", "SocialRewarder");
            // The reward is granted from the ad's completion callback, with the Reward captured by
            // the closure.
            WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() =>
            {
                RewardUser(reward, ReasonLabel.RewardedVideo);
            });

        }

        private const int FbLoginHours = 1000;
        private const string FbLoginKey = "SocialRewarder.FbLoginKey";
        private Reward pendingFbLoginReward = null;
	    /// <summary>
	    /// Runs on every FacebookManager.OnLogin, not only on logins started by FbLogin. Without
	    /// friends permission it shows the can't-connect toast.
	    /// </summary>
	    private void OnFbLogin()
	    {
	        if (WelrinorSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions)
	        {
                if(WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(FbLoginKey))
                {
                    // Resets the key with 1000 hours before granting. If FbLogin stored no reward,
                    // the key is still reset and RewardUser grants nothing.
                    WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(FbLoginKey, FbLoginHours);
                    RewardUser(pendingFbLoginReward, ReasonLabel.SocialRewardFbLogin);
                }
	        }
	        else
                WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(rowIds.ID_FB_CANT_CONNECT), 4.0f);
	    }
	
	    public bool CanRewardFbLogin()
	    {
	        // Offered only while friends permission is missing and the key is ready.
	        return !WelrinorSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions &&
                WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(FbLoginKey);
	    }
	
	    public void FbLogin(Reward reward)
	    {
	        if (!CanRewardFbLogin())
                return;

            // Kept for OnFbLogin, which runs when FacebookManager raises OnLogin after the login
            // completes.
            pendingFbLoginReward = reward;
            WelrinorSingleton<FacebookManager>.Instance.Login();
	    }
	
        private const int FbInviteHours = 48;
        private const string FbInviteKey = "SocialRewarder.FbInviteKey";
	    public bool CanRewardInvite()
        {
            // The level 23 gate matches the gate inside ToFbArray outside test builds.
            if (!TEST_SOCIAL_REWARDS && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 23)
                return false;

	        bool fbLogged = WelrinorSingleton<FacebookManager>.Instance.IsValidLogin;
            bool readyToInvite = WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(FbInviteKey, true);
            bool hoursPast = WelrinorSingleton<FbAppRequestManager>.Instance.LastInvitedHoursGap(FbInviteHours);
            // Only invitable friends are counted here, because in-app friends are excluded.
            string[] invitableFriends = GetInvitableFriends();

            // Needs more than 10 invitable friends (11 qualifies, 10 does not), plus a valid
            // login, a ready key and 48 hours since the last successful invite.
            return fbLogged && readyToInvite && hoursPast && invitableFriends != null && invitableFriends.Length > 10;
        }

        string[] GetInvitableFriends()
        {
            return WelrinorSingleton<FbAppRequestManager>.Instance.ToFbArray(false);
        }

        public void FbInvite(Reward reward)
        {
            if (!CanRewardInvite())
                return;

            WelrinorSingleton<FbAppRequestManager>.Instance.InviteAll(success =>
            {
                if(this == null)
                    return;

                if (success)
                {
                    // The event key is reset for 48 hours here, while InviteAll separately stores
                    // lastInvited. Both must allow it before the next offer.
                    if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(FbInviteKey, true))
                    {
                        WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(FbInviteKey, FbInviteHours);
                        RewardUser(reward, ReasonLabel.SocialRewardFbInvite);
                    }
                }
                else
                    WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(rowIds.ID_SOCIAL_REWARD_FB_INVITE_ERROR), 4.0f);
            });
        }

        private const int FbPostHours = 120;
        private const string FbPostKey = "SocialRewarder.FbPostKey";
	    public bool CanRewardPostToFb()
	    {
	        // This gate uses AppConfig.TEST rather than TEST_SOCIAL_REWARDS.
	        if (!AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 50)
	            return false;

	        return WelrinorSingleton<FacebookManager>.Instance.IsValidLogin && WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(FbPostKey, true);
	    }
	
	    public void PostToFb(Reward reward)
	    {
	        if (!CanRewardPostToFb())
                return;

            WelrinorSingleton<FbAppRequestManager>.Instance.ShareMe((success) =>
            {
                if(this == null)
                    return;

                if (success)
                {
                    // Same pattern as the other actions: recheck the key, reset it for 120 hours,
                    // then grant.
                    if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(FbPostKey, true))
                    {
                        WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(FbPostKey, FbPostHours);
                        RewardUser(reward, ReasonLabel.SocialRewardFbShare);
                    }
                }
                else
                    WelrinorSingletonSafe<WelrinorToast>.Instance.Show(TextStrings.Get(rowIds.ID_SOCIAL_REWARD_FB_POST_ERROR), 4.0f);

            });
	        
	    }

        private System.Collections.Generic.Dictionary<RewardAction, int> coinRewards = new System.Collections.Generic.Dictionary<RewardAction, int>();
        public void SetCoinReward()
        {
            // Replaces the whole map, so amounts stay fixed until the next call. Each action draws
            // separately, so FB_POST and TWITTER_POST can get different amounts from the same
            // pool.
            coinRewards = new Dictionary<RewardAction, int>();
            foreach (RewardAction action in Enum.GetValues(typeof(RewardAction)))
                coinRewards.Add(action, GetGemRewards(action));
        }

        public int GetCoinReward(RewardAction action)
        {
            // Returns 0 before SetCoinReward has run.
            if (coinRewards.ContainsKey(action))
                return coinRewards[action];

            return 0;
        }

        public int GetTotalRewardValue()
        {
            int total = 0;
            // Reads coinRewards with the indexer, so SetCoinReward must have filled every action
            // first. Example: FB_POST at 20 and WATCH_VIDEO at 10 are available and the others are
            // not, giving 30.
            foreach(RewardAction action in Enum.GetValues(typeof(RewardAction)))
                if (IsAvailable(action) && coinRewards[action] > 0)
                    total += coinRewards[action];

            return total;
        }

        private int GetGemRewards(RewardAction action)
        {
            switch(action)
            {
                case RewardAction.FB_LOGIN:
                    return WelrinorRandom.pickRandom(AppConfig.GoldGiftFbLogin);
                case RewardAction.FB_INVITE:
                    return WelrinorRandom.pickRandom(AppConfig.GoldGiftFbInvite);
                case RewardAction.FB_POST:
                case RewardAction.TWITTER_POST:
                    return WelrinorRandom.pickRandom(AppConfig.GoldGiftFbTwitterPost);
                case RewardAction.WATCH_VIDEO:
                    return WelrinorRandom.pickRandom(AppConfig.GoldGiftRewardedVideo);
                default:
                    // Unlisted actions get 0.
                    return 0;
            }
        }
    }
}
