/*
 * Stops game time through TimeScalor while this object is enabled and restarts it when it is
 * disabled.
 */
using UnityEngine;
using Welrinor;

public class StopTime : MonoBehaviour {

    private void OnEnable()
    {
        TimeScalor.Instance.StopTime();
        }
        private void OnDisable() {

        if (WelrinorSingleton<TimeScalor>.HasInstance)
            TimeScalor.Instance.StartTime();
    }
}
