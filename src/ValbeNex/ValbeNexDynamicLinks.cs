/*
 * Creates and stores a short invite link carrying the current user's id, display name and avatar,
 * and turns incoming invite links into friend links or saved referrals. Initialize subscribes to
 * link arrival and to the backend connect event, and each connect forces a fresh short link. The
 * link is requested asynchronously and kept in obscured prefs; GetDynamicLink reads it back from
 * there, and its presence gates later unforced requests. On resume the subscriptions are renewed
 * unless the session counts as continued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Firebase;
using Firebase.DynamicLinks;
using Firebase.Extensions;

namespace ValbeNex
{
    public class ValbeNexDynamicLinks : WelrinorSingleton<ValbeNexDynamicLinks>
    {
        #region Consts
        private const string DYNAMIC_LINK_DOMAIN = "frozenpop.page.link";
        private const string BASE_LINK_FORMAT = "https://frozenpop.calvolin.example/?invitedby={0}&name={1}&dp={2}";
        private const string APP_STORE_ID = "YOUR_APP_STORE_ID";
        #endregion Consts

        /// <summary>
        /// Last short link returned by a successful request; the persisted copy in prefs is what
        /// GetDynamicLink returns.
        /// </summary>
        private System.Uri DynamicLink;
        private const string PP_DYNAMICLINK_KEY = "ValbeNexDynamicLinks.PP_DYNAMICLINK_KEY";

        private bool CanGenerateDynamicLinks = true;
		private string UserId { get { return WelrinorSingleton<Dalmelix>.Instance.UserId; } }

        public void Initialize()
        {
            if (CanGenerateDynamicLinks)
            {
                // Removing before adding keeps one subscription per event, since Initialize runs
                // again on resume.
                DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
                DynamicLinks.DynamicLinkReceived += OnDynamicLink;

                Dalmelix.OnConnected -= OnPlayerIdSync;
                Dalmelix.OnConnected += OnPlayerIdSync;
            }
        }

        private void OnPlayerIdSync()
        {
            Debug.Log("player id found from mogas");
            // Forced, so a link is rebuilt with current user data even when one is already stored.
            CreateShortLink(true);
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();
            //** On resume
            if (!Welrinor.WelrinorSingleton<Welrinor.LocalAnalytics>.Instance.IsContinuedSession)
            {
                Initialize();
            }            
        }

        private void OnDynamicLink(object sender, EventArgs args)
        {
            var receivedDynamicLinkEvent = args as ReceivedDynamicLinkEventArgs;
            System.Uri url = null;
            if (receivedDynamicLinkEvent != null)
            {
                url = receivedDynamicLinkEvent.ReceivedDynamicLink.Url;
            }
            Dictionary<string, string> dict = url.ParseQueryString();

            // These query keys match the ones written by BASE_LINK_FORMAT: invitedby, name and dp.
            string invitedUserId = null;
            string name = null;
            string dp = null;

            if (dict.ContainsKey("invitedby"))
            {
                invitedUserId = dict["invitedby"];
            }

            if (dict.ContainsKey("name"))
            {
                name = dict["name"];
            }
            else
            {
                // A missing name becomes Guest and a missing avatar becomes 0, so only a missing
                // inviter id rejects the link below.
                name = "Guest";
            }

            if (dict.ContainsKey("dp"))
            {
                dp = dict["dp"];
            } else
            {
                dp = "0";
            }
            
            // Links carrying the current user's own id are ignored, so opening one's own invite
            // adds no friend.
            if(invitedUserId != null && invitedUserId != UserId && name != null)
            {
                //** Save the referral user id if he new user and still in tutorial levels else create friend request directly
                if(WelrinorSingleton<DalmelixLinkFriendsManager>.HasInstance && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked <= 1)
                {
                    WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.SaveReferalFriendWithId(invitedUserId, name, dp);
                } else
                {
                    WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.CreateLinkFriend(invitedUserId, name, dp);
                }
            }
            else
            {
                Debug.Log("~~~ link generated from same user or invalid referal name or id");
            }
        }

        Firebase.DynamicLinks.DynamicLinkComponents CreateDynamicLinkComponents()
        {
            string baseLink = string.Empty;
            try
            {
                // Without a backend instance and a user id, the base link stays empty, but
                // components are still built from it.
                if (Dalmelix.HasInstance && UserId != null)
                {
                    string fbName = FacebookManager.GetMyName();
                    string dp = WelrinorSingleton<DalmelixTourneyManager>.Instance.TryToGetAvtar().ToString();
                    // For example, user u1, name Ann Lee and avatar 3 give
                    // invitedby=u1&name=Ann%20Lee&dp=3; a null name becomes an empty name value.
                    baseLink = string.Format(BASE_LINK_FORMAT, UserId, Uri.EscapeDataString(fbName ?? string.Empty), dp);
                    Debug.Log("~~~~Generated base link : " + baseLink);
                }
                // The iOS and Android parameters both use the running app's identifier, so the
                // link targets this app on either platform.
                Firebase.DynamicLinks.DynamicLinkComponents components = new Firebase.DynamicLinks.DynamicLinkComponents(baseLink.CovertToURI(), DYNAMIC_LINK_DOMAIN)
                {
                    IOSParameters = new Firebase.DynamicLinks.IOSParameters(Application.identifier)
                    {
                        AppStoreId = APP_STORE_ID,
                        BundleId = Application.identifier,
                        IPadBundleId = Application.identifier,
                    },

                    AndroidParameters = new Firebase.DynamicLinks.AndroidParameters(Application.identifier),
                };

                return components;
            }
            catch (Exception e)
            {
                // A failure while building is logged and yields null instead of throwing to the
                // caller.
                WelrinorLog.Exception(e);
                return null;
            }            
        }

        void CreateShortLink(bool isForce = false)
        {
            if(CanGenerateDynamicLinks)
            {
                // A request runs only when no link is stored yet or the caller forces one.
                if (string.IsNullOrEmpty(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(PP_DYNAMICLINK_KEY)) || isForce)
                {
                    // Also needs the backend singleton, its social map manager and the Firebase
                    // wrapper enabled; otherwise only a log line is written.
                    if (WelrinorSingleton<Dalmelix>.HasInstance && WelrinorSingleton<Dalmelix>.Instance.SocialMapManager != null && ValbeNex.IsEnabled())
                    {
                        Firebase.DynamicLinks.DynamicLinkComponents components = CreateDynamicLinkComponents();

                        Firebase.DynamicLinks.DynamicLinkOptions options = new Firebase.DynamicLinks.DynamicLinkOptions()
                        {
                            PathLength = Firebase.DynamicLinks.DynamicLinkPathLength.Short,
                        };

                        // The result arrives later on the main thread, so the stored link changes
                        // after this method returns; a canceled or failed request keeps any
                        // earlier link.
                        Firebase.DynamicLinks.DynamicLinks.GetShortLinkAsync(components, options).ContinueWithOnMainThread(task =>
                        {
                            if (task.IsCanceled)
                            {
                                Debug.LogError("~~~~~GetShortLinkAsync was canceled.");
                                return;
                            }
                            if (task.IsFaulted)
                            {
                                Debug.LogError("~~~~~GetShortLinkAsync encountered an error: " + task.Exception);
                                return;
                            }

                            // Short Dynamic Link info and preview link are available in the completion event.
                            DynamicLink = task.Result.Url;
                            // Persisting the link lets GetDynamicLink return it across launches
                            // and stops later unforced requests.
                            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_DYNAMICLINK_KEY, DynamicLink.ToString());
                            Debug.Log("~~~~~ dynamic link created successfully :" + DynamicLink.ToString());
                        });
                    }
                    else
                    {
                        Debug.Log("Dynaic link creation failed");
                    }
                }
            }
        }

        public string GetDynamicLink()
        {
            if(!CanGenerateDynamicLinks)
            {
                return null;
            }
            // A missing link starts a request, but the value is read right away, so the caller
            // gets whatever was stored before the request completes.
            if (string.IsNullOrEmpty(CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(PP_DYNAMICLINK_KEY)))
            {
                CreateShortLink(false);
            }

            return CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString(PP_DYNAMICLINK_KEY);
        }
    }
}
