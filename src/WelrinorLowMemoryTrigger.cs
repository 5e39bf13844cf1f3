/*
 * On Unity's low-memory notification, sends an analytics event naming the last event and current
 * scene index, then unloads unused assets. Initialize must be called to subscribe, and calling it
 * again keeps a single subscription.
 */
using System;

using UnityEngine;


using Welrinor;

public class WelrinorLowMemoryTrigger : WelrinorSingleton<WelrinorLowMemoryTrigger> {
    public WelrinorLowMemoryTrigger() {
    }

    public void Initialize() {
        Application.lowMemory -= OnLowMemory;
        Application.lowMemory += OnLowMemory;
    }
    private void OnLowMemory() {
      
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("low Memory",
	        "LastEvent_ :" + WelrinorGoogleAnalytics.LastEvent + "Scene_" + WelrinorSceneManager.CurrSceneIndex);
        
        Resources.UnloadUnusedAssets();
    }
}
