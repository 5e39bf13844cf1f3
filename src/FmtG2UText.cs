/*
 * Text label that fills itself from a localization row, wraps the result in prepend and append,
 * formats it with param, and refreshes when the language changes.
 */
using UnityEngine;
using Google2u;
using Welrinor;

public class FmtG2UText : WelrinorText
{
    public string rowId;

    public bool autoSetText = true;

    public string prepend = string.Empty;
    public string append = string.Empty;

    public string param = 5.ToString();

    private bool hasSet;

    private Localization.rowIds RowId
    {
        get
        {
            // Resolves the row name by its position in rowNames and casts that index straight to
            // the enum, so the two must keep the same order.
            for (int i = 0; i < Localization.Instance.rowNames.Length; ++i)
            {
                if (rowId == Localization.Instance.rowNames[i])
                    return (Localization.rowIds)i;
            }

            // An unknown name logs the object's path and falls back to HEADER_CODE.
            WelrinorLog.Error("Invalid text Row Id :" + rowId + " on " + transform.GetPath(), null);
            return Localization.rowIds.HEADER_CODE;
        }
    }

    private void Awake()
    {
        base.Awake();
        TextStrings.LanguageChanged += Refresh;

        // Text given through Set before Awake is kept rather than overwritten by the localized
        // value.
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
        if (Application.isPlaying && WelrinorSingleton<TextStrings>.HasInstance)
        {
        }

        if (autoSetText)
        {
            Set(prepend + TextStrings.GetFmt(RowId, param) + append);
        }
    }
}
