/*
 * Scales and raises the map icon according to whether the player is logged into Facebook, on every
 * enable and on each login event.
 */
using Welrinor;
using UnityEngine;

public class SetMapIconScale : MonoBehaviour
{
    private const float FB_OFFSET = 0.24f;
    private const float NON_FB_OFFSET = 0.4f;
    private const float FB_SCALE = 0.27f;
    private const float NON_FB_SCALE = 0.34f;

    private void OnEnable()
    {
        Check();
    }

    private void Awake()
    {
        // Removing before adding keeps a single subscription; OnDestroy unsubscribes so the static
        // event no longer calls a destroyed component.
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
    }

    private void OnDestroy()
    {
        FacebookManager.OnLogin -= Check;
    }

    private void Check()
    {
        // Logged in gives a scale of 0.27 and a Y of 0.24; otherwise the scale is 0.34 and Y is
        // 0.4.
        transform.localScale = ((WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn) ? FB_SCALE : NON_FB_SCALE) * Vector3.one;
        transform.localPosition = new Vector3(0, (WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn) ? FB_OFFSET : NON_FB_OFFSET, 0);
    }
}
