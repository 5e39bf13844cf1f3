/*
 * Fetches Firebase Remote Config on start and on each RefreshPause, paced by a
 * WelrinorEventManager timer under EVENT_FETCH_CONFIG_KEY. Before fetching it sets the timer to
 * the 2-hour retry window. Only a successful fetch activates the values, widens the window to 8
 * hours and raises ConfigUpdated. Failures and pending fetches only log, leaving the shorter
 * window in place for the next try.
 */
using System;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Firebase.Extensions;
using Welrinor;
using SA.Analytics.Google;
using UnityEngine;

namespace ValbeNex
{
    public class ValbeNexConfigManager : WelrinorSingleton<ValbeNexConfigManager>
    {
        const bool TEST_MODE = false;   // Used for debugging in editor.

        const string EVENT_FETCH_CONFIG_KEY = "ValbeNexConfigManager.EVENT_FETCH_CONFIG_KEY";
        const int EVENT_FETCH_CONFIG_FAIL_HOURS = 2;    // Reduce so there is not case when connection fails after 8 hours that no further attempts to connect will be made for next 8 hours.
        const int EVENT_FETCH_CONFIG_HOURS = 8;

        /// <summary>
        /// Starts as an empty delegate, so Invoke works when there are no subscribers.
        /// </summary>
        public static Action ConfigUpdated = () => { };

        public void Initialize()
        {
            // Defaults go in before the first fetch so that reads have values while the fetch
            // runs.
            FirebaseRemoteConfig.SetDefaults(ValbeNexConfig.defaultConfigValues);
            RefreshPause();
        }

        protected override void RefreshPause()
        {
            base.RefreshPause();

            // Fetches only when the event manager reports the key ready; otherwise this call does
            // nothing more than the base handling.
            if (WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_FETCH_CONFIG_KEY, true))
            {
                FetchDataAsync();
            }
        }

        void FetchDataAsync()
        {
            WelrinorLog.Info("@@@@@@@@@@@@@@@@@ Firebase Remote Config Fetching data...");

            WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_FETCH_CONFIG_KEY, EVENT_FETCH_CONFIG_FAIL_HOURS);

            // If you want to disable developer mode in your production environment, make sure to call FetchAsync with a zero TimeSpan.
            var fetchTask = FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
            // ContinueWithOnMainThread runs FetchComplete on Unity's main thread, where it can
            // touch the event manager and ConfigUpdated listeners.
            fetchTask.ContinueWithOnMainThread(FetchComplete);
        }

        void FetchComplete(global::System.Threading.Tasks.Task fetchTask)
        {
            // The task state only chooses the log line; the outcome that matters is read from Info
            // below.
            if (fetchTask.IsCanceled)
            {
                WelrinorLog.Warn("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch canceled.");
            }
            else if (fetchTask.IsFaulted)
            {
                WelrinorLog.Warn("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch encountered an error.");
            }
            else if (fetchTask.IsCompleted)
            {
                WelrinorLog.Info("(\"@@@@@@@@@@@@@@@@@ Firebase  Fetch completed successfully!");
            }

            var info = FirebaseRemoteConfig.Info;
            switch (info.LastFetchStatus)
            {
                case LastFetchStatus.Success:
                    // ActivateFetched makes the fetched values visible to ValbeNexConfig before
                    // listeners hear ConfigUpdated.
                    FirebaseRemoteConfig.ActivateFetched();
                    WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_FETCH_CONFIG_KEY, EVENT_FETCH_CONFIG_HOURS);
                    WelrinorLog.Info(string.Format("(\"@@@@@@@@@@@@@@@@@ Firebase Remote data loaded and ready (last fetch time {0}).", info.FetchTime));
                    ConfigUpdated.Invoke();
                    break;

                case LastFetchStatus.Failure:
                    switch (info.LastFetchFailureReason)
                    {
                        case FetchFailureReason.Error:
                            WelrinorLog.Warn("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch failed for unknown reason");
                            break;

                        case FetchFailureReason.Throttled:
                            // A throttled fetch is logged as an error with its end time. No timer
                            // reset happens on failure, so the 2-hour value set before the fetch
                            // stays.
                            WelrinorLog.Error("(\"@@@@@@@@@@@@@@@@@ Firebase Fetch throttled until " + info.ThrottledEndTime);
                            break;
                    }
                    break;
                case LastFetchStatus.Pending:
                    WelrinorLog.Info("(\"@@@@@@@@@@@@@@@@@ Firebase Latest Fetch call still pending.");
                    break;
            }
        }
    }
}
