/*
 * Keeps gameplay touch off for as long as this component is enabled, and turns it back on when
 * disabled.
 */
using Welrinor;
using UnityEngine;

public class DisableGameTouch : MonoBehaviour
{
    void Update()
    {
        // This is re-applied every frame, so the flag stays false even if other code sets it back
        // while this is enabled.
        if (WelrinorSingletonScene<GameplayController>.HasInstance)
        {
            WelrinorSingletonScene<GameplayController>.Instance.IsGameTouchActive = false;
        }
    }

    void OnDisable()
    {
        if (WelrinorSingletonScene<GameplayController>.HasInstance)
        {
            WelrinorSingletonScene<GameplayController>.Instance.IsGameTouchActive = true;
        }
    }
}
