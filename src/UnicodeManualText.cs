/*
 * Text that code sets directly, tracking in isUnicode whether it shows the unicode font held by
 * the TextStrings instance. SetPlain puts the original fonts back before setting plain text.
 */
using Welrinor;
using TMPro;
using UnityEngine;

/// <summary>
/// This text won't get values from Google excel.
/// You can directly set the values through code.
/// </summary>
public class UnicodeManualText : WelrinorText
{
    bool isUnicode;

    void Awake()
    {
        base.Awake();

        isUnicode = false;
        // A legacy Font is compared with unicodeFont; otherwise a TextMesh Pro asset is compared
        // with unicodeFontPro.
        if (this.GetFont() != null && WelrinorSingleton<TextStrings>.HasInstance)
        {
            isUnicode = (GetFont() == WelrinorSingleton<TextStrings>.Instance.unicodeFont);
        }
        else if (this.GetFontPro() != null)
        {
            isUnicode = (GetFontPro() == WelrinorSingleton<TextStrings>.Instance.unicodeFontPro);
        }
    }

    public void SetUnicode(string val)
    {
        if (TextStrings.Instance.IsUnicode && Application.isPlaying && !isUnicode)
        {
            isUnicode = true;
        }

        Set(val);
    }

    public void SetPlain(string val)
    {
        // Fonts are restored only while playing; in edit mode only the text changes.
        if (Application.isPlaying && isUnicode)
        {
            SetFont(origFont, origFontPro);
            isUnicode = false;
        }

        Set(val);
    }
}
