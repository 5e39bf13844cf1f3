/*
 * Forces TouchScroller scrolling off every frame while this component is enabled, and turns it
 * back on when disabled.
 */
using UnityEngine;

public class DisableTouchScroller : MonoBehaviour
{

    private void Update()
    {
        TouchScroller.Enabled = false;
    }

    private void OnEnable()
    {
        TouchScroller.Enabled = false;
    }


    private void OnDisable()
    {
        TouchScroller.Enabled = true;
    }
}
