using Welrinor;
using TMPro;
using UnityEngine;

/// <summary>
/// This is not for GoogleU.
/// Use this for Unicode custom text.
/// </summary>
public class UnicodeText : WelrinorText
{
    void Awake()
    {
        base.Awake();

        TextStrings.LanguageChanged += Refresh;
        Refresh();
    }

    protected void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    public virtual void Refresh()
    {
        if (Application.isPlaying && WelrinorSingleton<TextStrings>.HasInstance)
        {
        }
    }
}
