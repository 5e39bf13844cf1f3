/*
 * Connects Firebase Messaging to the game. It records the registration token and routes admin gift
 * entries in incoming message data to the gift checker. Initialize subscribes both handlers and
 * resets a 12-hour event timer. On each resume from pause, once that timer reports ready,
 * Initialize runs again and restarts the timer.
 */
using System;
using UnityEngine;
using Welrinor;
using Firebase.Messaging;
using Firebase;

namespace ValbeNex
{
    public class ValbeNexPushNotification : WelrinorSingleton<ValbeNexPushNotification>
    {
        private const int INIT_MESSAGING_EVENT_HOURS = 12;
        private const string INIT_MESSAGING_EVENT_NAME = "ValbeNexPushNotification.INIT_MESSAGING_EVENT";
        private const string ADMIN_GIFT_KEY = "AdminGift";

        #region Initializer
        public void Initialize()
        {
            // Unsubscribing first keeps a single handler per event when Initialize repeats.
            FirebaseMessaging.MessageReceived -= OnMessageReceived;
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
            FirebaseMessaging.MessageReceived += OnMessageReceived;
            FirebaseMessaging.TokenReceived += OnTokenReceived;
            // Restarting the timer here is what spaces out the resubscriptions done in
            // RefreshPause.
            WelrinorEventManager.Instance.ResetRegisterEventHours(INIT_MESSAGING_EVENT_NAME, INIT_MESSAGING_EVENT_HOURS);
        }
        #endregion Initializer

        #region Game Events
        protected override void RefreshPause()
        {
            base.RefreshPause();

            if (Welrinor.WelrinorSingleton<Welrinor.WelrinorEventManager>.Instance.IsReady(INIT_MESSAGING_EVENT_NAME, true))
            {
                Initialize();
            }          
        }
        #endregion Game Events

        #region Firebase Interactions
        void OnMessageReceived(object sender, MessageReceivedEventArgs e)
        {
            // Handle background messages
            if(e != null && e.Message != null)
            {
                // The whole message is serialized into the log before any of its data is handled.
                WelrinorLog.Warn("Firebase." + "Received a new message: " + WelrinorJsonConvert.Serialize(e.Message));
                if (e.Message.Notification != null)
                {
                    //** Notification shown and no handling is required
                    string title = e.Message.Notification.Title;
                    string desc = e.Message.Notification.Body;
                }

                if (e.Message.Data != null)
                {
                    foreach(var data in e.Message.Data)
                    {
                        // The key match ignores case, so adminGift or ADMINGIFT also deliver the
                        // gift; the value is passed on unchanged.
                        if (string.Equals(data.Key, ADMIN_GIFT_KEY, StringComparison.OrdinalIgnoreCase))
                        {
                            WelrinorSingleton<AdminGiftChecker>.Instance.ReceivedPushAdminGift(data.Value);
                        }

                        if(e.Message.NotificationOpened)
                        {
                            //** Notification opened by user and processed here based on data received
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the latest registration token and stays null until the first token event arrives.
        /// </summary>
        public string PushToken { get; private set; }

        void OnTokenReceived(object sender, TokenReceivedEventArgs token)
        {
            WelrinorLog.Warn("Firebase." + " Received Registration Token: " + token.Token);
            this.PushToken = token.Token;
        }

        public void EnableNotifications(bool value)
        {
            // Only logs the request; no notification setting is changed here.
            WelrinorLog.Info("User have requested to enable notifications: " + value);
        }
        #endregion Firebase Interactions
    }
}
