/*
 * Toggle that hides itself unless the recorder can record, and keeps the user's recordingOn
 * setting in step with every SetToggle call.
 */
using UnityEngine;
using UnityEngine.UI;

using Welrinor;
 

public class IosRecordingToggle : WelrinorToggle 
{
    void OnEnable()
    {
        base.OnEnable();
        gameObject.SetActive(WelrinorIosRecorder.Instance.CanRecord);
        SetToggle(WelrinorSetting.Instance.userSetting.recordingOn);
    }

    public override void SetToggle(bool value)
    {
        base.SetToggle(value);
        WelrinorSetting.Instance.userSetting.recordingOn = value;
    }
}
