/*
 * Builds one localized label from several table row names. It joins their strings with optional
 * separators, wraps the result in prepend and append text, and rebuilds it on every language
 * change until the object is destroyed.
 */
using UnityEngine;

using Google2u;
using Welrinor;

/// <summary>
/// Awake, and with it the language hook, also run in the editor.
/// </summary>
[ExecuteInEditMode()]
public class MultiTagG2UText : WelrinorText
{
    [SerializeField] private bool autoSetText = true;
    [SerializeField] private string[] rowIds;
    [SerializeField] private bool addNewLine;
    [SerializeField] private bool semiColon;
    [SerializeField] private string prepend = string.Empty;
    [SerializeField] private string append = string.Empty;

    private bool hasSet = false;

    private void Awake()
    {
        base.Awake();
        TextStrings.LanguageChanged += Refresh;
        // The first automatic build is skipped when Set has already been called before Awake.
        if (!hasSet)
            Refresh();
    }

    private void OnDestroy()
    {
        TextStrings.LanguageChanged -= Refresh;
    }

    public void Set(string value)
    {
        hasSet = true;

        base.Set(value);
    }

    public void Refresh()
    {
        if (autoSetText)
        {
            string str = string.Empty;
            for (int i = 0; i < rowIds.Length; i++)
            {
                str += TextStrings.Get(getRowId(rowIds[i]));
                // Separators go only between items: for "A","B" with both flags on, the result is
                // A's text, a newline, ": ", then B's text.
                if (i < rowIds.Length - 1)
                {
                    str += addNewLine ? "\n" : string.Empty;
                    str += semiColon ? ": " : string.Empty;
                }

            }
            // With no row ids this gives just prepend + append.
            Set(prepend + str + append);
        }
    }

    public Localization.rowIds getRowId(string rID)
    {
        // Compares names exactly and uses the matching position as the enum value, so rowNames
        // must follow the enum's order.
        for (int i = 0; i < Localization.Instance.rowNames.Length; i++)
        {
            if (rID == Localization.Instance.rowNames[i])
                return (Localization.rowIds)i;
        }

        // An unknown name logs the object's path and falls back to HEADER_CODE instead of
        // throwing.
        WelrinorLog.Error("Invalid text Row Id :" + rID + " on " + WelrinorStringLib.GetPath(this.transform, true), null);
        return Localization.rowIds.HEADER_CODE;
    }

}
