/*
 * While this object is enabled, scrolling on the scene's TourneyUITransitions is off; disabling it
 * turns scrolling back on.
 */
using UnityEngine;
using UnityEngine.UI;
public class DisableTourneyScroll : MonoBehaviour
{
    private void OnEnable()
    {
        FindObjectOfType<TourneyUITransitions>().CanScroll = false;
    }

    private void OnDisable()
    {
        FindObjectOfType<TourneyUITransitions>().CanScroll = true;
    }
}
