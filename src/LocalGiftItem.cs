/*
 * Shows an animated gift icon when a play gift can be claimed and a fallback icon otherwise,
 * rechecking availability every frame.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class LocalGiftItem : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Image fallbackIcon;
    [SerializeField] private Animation animation;
    private bool isGiftReady;
    void OnEnable()
    {
        // When IsNeverlandActive is false the object deactivates itself, and Update stops until it
        // is enabled again.
        gameObject.SetActive(GlobalData.IsNeverlandActive);
        // Reads as TEST || (level >= 9 && available), because && binds tighter than ||.
        isGiftReady = AppConfig.TEST || WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= 9 && WelrinorSingleton<PlayGiftManager>.Instance.IsAvailable();
        image.enabled = isGiftReady;
        fallbackIcon.enabled = !isGiftReady;
        animation.enabled = isGiftReady;
    }

    void Update()
    {
        // Calls OnEnable again whenever availability disagrees with isGiftReady, which
        // re-evaluates every condition.
        if (!isGiftReady && WelrinorSingleton<PlayGiftManager>.Instance.IsAvailable())
            OnEnable();


        if (isGiftReady && !WelrinorSingleton<PlayGiftManager>.Instance.IsAvailable())
            OnEnable();
    }
}
