using UnityEngine;

/// <summary>
/// Use this for texts that gets values from google sheet.
/// </summary>
[ExecuteInEditMode]
public class G2UText : UnicodeText
{
    public string rowId;
    public bool autoSetText = true;
    public string prepend = string.Empty;
    public string append = string.Empty;

    public new void Set(string value)
    {
        base.Set(value);
    }

    public override void Refresh()
    {
        base.Refresh();

        if (autoSetText)
        {
            Set(prepend + TextStrings.Get(rowId) + append);
        }
    }
}
