/*
 * Turns touch drags inside a screen region into a scrollPosition vector, with inertia after
 * release. While a touch moves inside the region, the position follows the finger. On release, a
 * velocity is computed from the last move, and with no touch that velocity decays to zero over
 * inertiaDuration while still moving the position. The static Enabled flag switches every instance
 * off at once.
 */
using UnityEngine;

public class TouchScroller : MonoBehaviour {
    public static bool Enabled = true;
    public static bool EnableFlip = true;

    [HideInInspector]
    public Vector2 scrollPosition = Vector2.zero;    
    public Vector2 pivot = Vector2.zero;
    public float width = 1;
    public float height = 1;

    public float inertiaDuration = 5;
    public float scrollSpeedFactor = 1;

    #region flipConfigurations
    public float flipSpeedRatio = 0.4f;
    private float minDeltaTime = 0.00001f;
    public float maxFlipVelocity = 1f;
    #endregion

    private Vector2 scrollVelocity = Vector2.zero;

    private float timeTouchPhaseEnded;
    private float prevTime;
    private bool moved;
    /// <summary>
    /// Seeded from the static flag so that the first Update logs only a real change.
    /// </summary>
    private bool prevEnabled = Enabled;

    Vector2 preScrollPosition = Vector2.zero;
    Vector2 preFrameScrollPosition = Vector2.zero;

    /// <summary>
    /// Returns true if this instance is enabled.
    /// </summary>
    public static bool IsEnabled()
    {
        
        return Enabled;
    }

    // Update is called once per frame
    void Update () {
        if (prevEnabled != Enabled)
        {
            WelrinorLog.Info(" Touch Scroller activated : " + Enabled);
            prevEnabled = Enabled;
        }
        if (!Enabled)
        {
            return;
        }

        if (WelrinorTouchInput.IsTouch())
        {
            // Stop inertia
            scrollVelocity = Vector2.zero;
            bool touchInsideList = IsTouchInsideList(WelrinorTouchInput.GetTouchPosition());

            if (WelrinorTouchInput.IsTouchMoved() && touchInsideList)
            {
                moved = true;
                // Scroll when there is finger movement on mouse button press.
                preScrollPosition = scrollPosition;
                // A touch delta of 10 on y lowers scrollPosition.y by 10.
                scrollPosition -= WelrinorTouchInput.GetTouchDelta();
                prevTime = Time.unscaledTime;
            }
            else if (WelrinorTouchInput.IsTouchEnded() && moved)
            {
                // Calculate velocity for inertia on release.
                if (FlipSpeed())
                {
                    WelrinorLog.Dbg("Flipping X while ending: " + Time.unscaledDeltaTime);

                    scrollVelocity = (scrollSpeedFactor * flipSpeedRatio) * (scrollPosition - preFrameScrollPosition) / Mathf.Max(minDeltaTime, Time.unscaledDeltaTime);
                    ClampFlipScrollSpeed();
                }
                else
                {
                    // Velocity is the last move's displacement over the time since that move: 20
                    // units moved and a release 0.05 s later, with scrollSpeedFactor 1, give 400
                    // units per second.
                    scrollVelocity = scrollSpeedFactor * (scrollPosition - preScrollPosition) / Mathf.Max(minDeltaTime, Time.unscaledTime - prevTime);
                }

                timeTouchPhaseEnded = Time.unscaledTime;
            }
            else
            {
                // A touch that neither moves inside the region nor ends after moving cancels any
                // pending inertia.
                moved = false;
            }
        }
        else if (moved && scrollVelocity != Vector2.zero)
        {
            // Slow down over time.
            float t = (Time.unscaledTime - timeTouchPhaseEnded) / inertiaDuration;
            // t grows with the time since release, so the decay steepens: with inertiaDuration 5,
            // at 2.5 s each frame halves the velocity, and from 5 s on it is zero.
            scrollVelocity.x = Mathf.Lerp(scrollVelocity.x, 0, t);
            scrollVelocity.y = Mathf.Lerp(scrollVelocity.y, 0, t);

            if (FlipSpeed())
            {
                scrollVelocity = (-flipSpeedRatio) * scrollVelocity;
                ClampFlipScrollSpeed();
            }
            

            preScrollPosition = scrollPosition;
            scrollPosition += scrollVelocity * Time.unscaledDeltaTime;
            
            if (t >= 1)
            {
                scrollVelocity = Vector2.zero;
                moved = false;
            }        
        }

        preFrameScrollPosition = scrollPosition;
    }
    
    void ClampFlipScrollSpeed()
    {
        scrollVelocity = new Vector2(Mathf.Clamp(scrollVelocity.x, -maxFlipVelocity, maxFlipVelocity),
             Mathf.Clamp(scrollVelocity.y, -maxFlipVelocity, maxFlipVelocity));
    }

    bool IsTouchInsideList(Vector2 touchPos)
    {
        Vector2 pos = new Vector2(touchPos.x, Screen.height - touchPos.y);
        // The region is given in screen fractions: pivot (0, 0.2), width 1 and height 0.5 on a
        // 1080 by 1920 screen cover x 0 to 1080 and y 384 to 1344, counted from the top.
        Rect rt = new Rect(pivot.x * Screen.width, pivot.y * Screen.height, width * Screen.width, height * Screen.height);
        return rt.Contains(pos);
    }

    bool FlipSpeed()
    {
        // True only with EnableFlip set, when the last recorded step left scrollPosition unchanged
        // yet it differs from where the previous frame ended.
        return EnableFlip && (scrollPosition == preScrollPosition && preScrollPosition != preFrameScrollPosition);
    }
}
