/*
 * Brings up Firebase through two asynchronous dependency checks, then, on the main thread, starts
 * four managers once in a fixed order. Two shared flags on ValbeNex record the state: IsAvailable
 * tells whether Firebase is usable, and isInitialized whether startup already ran. The initializer
 * object removes itself after startup.
 */
using UnityEngine;
using Welrinor;
using Firebase;
using MOGIAP;
using Google2u;

namespace ValbeNex
{
    public class ValbeNexInitializer : WelrinorSingleton<ValbeNexInitializer>
    {
        #region Initializer
        public void Initialize()
        {
            Debug.LogWarning("@@@@@ Firebase CheckAndFixDependenciesAsync");
            //** Firebase client dependency checker
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(fixTask =>
            {
                // If the fix step does not report Available, nothing further runs and IsAvailable
                // keeps its previous value.
                if(fixTask.Result == Firebase.DependencyStatus.Available) {
                    Debug.LogWarning("@@@@@ Firebase CheckDependenciesAsync");
                    Firebase.FirebaseApp.CheckDependenciesAsync().ContinueWith(task =>
                    {
                        Firebase.DependencyStatus dependencyStatus = task.Result;
                        if (dependencyStatus == Firebase.DependencyStatus.Available)
                        {
                            ValbeNex.app = Firebase.FirebaseApp.DefaultInstance;
                            Debug.Log("@@@@@ Firebase App is Created: " + ValbeNex.app.Name);

                            ValbeNex.IsAvailable = true;

                            // ContinueWith callbacks may run off Unity's main thread, so manager
                            // startup is queued to the main thread dispatcher.
                            WelrinorMainThreadDispatcher.Instance.Enqueue(LoadFirebase);
                        }
                        else
                        {
                            ValbeNex.IsAvailable = false;
                            WelrinorLog.Error("@@@@@ Firebase : Could not resolve all dependencies: " + dependencyStatus);
                            // Firebase Unity SDK is not safe to use here.
                        }
                    });
                }
            });
        }        
        #endregion Initializer
        private void LoadFirebase()
        {
            WelrinorLog.Warn("@@@@@ LoadFirebase LoadFirebase ");
            // isInitialized is set before the managers start, so a second queued call does
            // nothing.
            if(ValbeNex.IsAvailable && ValbeNex.isInitialized == false)
            {
                WelrinorLog.Warn("@@@@@ Initializing Firebase ");
                ValbeNex.isInitialized = true;
                ValbeNexAnalyticsManager.Instance.Initialize();
                ValbeNexConfigManager.Instance.Initialize();
                ValbeNexDynamicLinks.Instance.Initialize();
                ValbeNexPushNotification.Instance.Initialize();
                // After startup this object destroys itself with a one second delay.
                Destroy(gameObject, 1);
            }
        }
    }
}
