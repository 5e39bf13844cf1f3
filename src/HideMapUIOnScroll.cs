/*
 * Hides the top and bottom HUD tweens once a touch has been held for longer than ActionTime while
 * TouchScroller is enabled. It shows them again as soon as the touch ends or scrolling is
 * disabled.
 */
using UnityEngine;

public class HideMapUIOnScroll : MonoBehaviour
{
    [SerializeField]
    private TweenMe TopHUD;
    [SerializeField]
    private TweenMe BottomHUD;
    [SerializeField]
    private float ActionTime = 0.25f;

    private float TimeComparer;
    /// <summary>
    /// Tracks the last requested state so that Close and Show are each called once per transition
    /// rather than every frame.
    /// </summary>
    private bool IsHUDActive = true;

    private void Update()
    {
        if (WelrinorTouchInput.IsTouch() && TouchScroller.Enabled)
        {
            TimeComparer += Time.deltaTime;
            if (TimeComparer > ActionTime)
            {
                HideHUD();
            }
        }
        else
        {
            TimeComparer = 0;
            ShowHUD();
        }
    }

    private void HideHUD()
    {
        if (TopHUD != null && BottomHUD != null && IsHUDActive)
        {
            TopHUD.Close();
            BottomHUD.Close();
            IsHUDActive = false;
        }
    }

    private void ShowHUD()
    {
        if (TopHUD != null && BottomHUD != null && !IsHUDActive)
        {
            TopHUD.Show(null);
            BottomHUD.Show(null);
            IsHUDActive = true;
        }
    }
}
