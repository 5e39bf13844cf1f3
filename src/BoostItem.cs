/*
 * Hides its object on enable when marked unlockedOnly and the boost is still locked, unless
 * AppConfig.TEST is set, and can set the boost icon.
 */
using UnityEngine;
using Welrinor;

public class BoostItem : MonoBehaviour
{
    public BoostType me;
    public bool unlockedOnly;
    public bool setMyIcon;

    void OnEnable()
    {
        if (!AppConfig.TEST && unlockedOnly && !WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(me))
            gameObject.SetActive(false);
        if (setMyIcon)
            GetComponent<UnityEngine.UI.Image>().sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(me);
    }
}
