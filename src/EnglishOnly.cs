/*
 * Keeps its GameObject active only while the current language is English. Subscribing in Awake
 * keeps the handler attached while the object is inactive, so a language change can switch it back
 * on.
 */
using UnityEngine;

using Welrinor;

public class EnglishOnly : MonoBehaviour {
    void Awake() {
        TextStrings.LanguageChanged += Refresh;
    }

    void OnDestroy() {
        TextStrings.LanguageChanged -= Refresh;
    }

    void OnEnable() {
        Refresh();
    }

    public void Refresh() {
        if (WelrinorSingleton<TextStrings>.HasInstance && this != null)
            gameObject.SetActive(TextStrings.Instance.IsEnglish());
    }
}
