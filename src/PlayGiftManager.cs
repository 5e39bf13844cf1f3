/*
 * Tracks when the next free gift becomes available, as a Time.time deadline plus a session count
 * that picks each wait from the app config. Save writes the remaining seconds and the count to
 * obscured prefs, and RefreshPause reads them back. The countdown therefore resumes from the saved
 * remainder and does not advance while the app is away. Reset starts a new wait, and MarkReady
 * ends the current one at once.
 */
using UnityEngine;
using System;
using Welrinor;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayGiftManager : WelrinorSingleton<PlayGiftManager>
{
    /// <summary>
    /// A Time.time value; the gift is available once Time.time is strictly past it.
    /// </summary>
    float nextHit;
    int sessionHitIndex;

    //player prefs
    const string PP_KEY_SECOND = "PlayGiftManager.RemainingSeconds";
    const string PP_KEY_INDEX = "PlayGiftManager.SessionIndex";

    public void Initialize()
    {
        RefreshPause();
    }

    public string GetRemainingTimeString(string readyText = null)
    {
        // Truncated to whole seconds. readyText replaces the countdown only when a text is given
        // and the remainder is zero or negative.
        var second = (int)GetRemainingSeconds();
        if (second <= 0 && readyText != null)
        {
            return readyText;
        }
        return new TimeSpan(0, 0, second).ToWelrinorString();
    }

    public void Reset()
    {
        // The post-increment uses the current index for this wait and then advances it, so the
        // next Reset reads the following config entry.
        SetHit(AppConfig.GetLocalGiftTime(sessionHitIndex++));
    }

    public bool IsAvailable()
    {
        return Time.time > nextHit;
    }

    public void MarkReady()
    {
        if (!IsAvailable())
        {
            // Sets the deadline to now; because the check is strict, IsAvailable turns true only
            // once Time.time advances past this frame.
            nextHit = Time.time;
        }
    }

    float GetRemainingSeconds()
    {
        return nextHit - Time.time;
    }

    void SetHit(float deltaTime)
    {
        nextHit = Time.time + deltaTime;
    }

    protected override void Save()
    {
        base.Save();
        // A negative remainder is saved as is, so the restored deadline lands in the past and the
        // gift stays available.
        ObscuredPrefs.SetInt(PP_KEY_SECOND, (int)GetRemainingSeconds());
        ObscuredPrefs.SetInt(PP_KEY_INDEX, sessionHitIndex);
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        // After more than six hours since the last session, the stored index is reset to zero
        // before it is read back.
        if (LocalAnalytics.Instance.GetTimeSinceLastSession().TotalHours > 6.0)
        {
            ObscuredPrefs.SetInt(PP_KEY_INDEX, 0);
        }
        sessionHitIndex = ObscuredPrefs.GetInt(PP_KEY_INDEX, 0);
        if (ObscuredPrefs.HasKey(PP_KEY_SECOND))
        {
            SetHit(ObscuredPrefs.GetInt(PP_KEY_SECOND));
        }
        else
        {
            Reset();
        }
    }
}
