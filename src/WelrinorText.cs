/*
 * Wraps a legacy UI Text, a TextMeshProUGUI, or both on the same object behind one API, caching
 * the components and their original fonts in Awake. Setters write to whichever components exist,
 * while getters prefer the legacy Text. Most methods first call Check, which re-runs Awake when
 * neither component is cached yet, so the API works before Awake has run. Set also raises
 * OnTextChanged, which TextGroup listens to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.TextCore.LowLevel;

public class WelrinorText : MonoBehaviour
{
    private static Action xi;

    protected Font origFont;
    protected Text text;
    protected TextMeshProUGUI textPro;
    protected TMP_FontAsset origFontPro;
    private bool isForcedRTL;
    public bool allowRTL = true;

    /// <summary>
    /// Starts as an empty delegate so that Set can invoke it without a null check.
    /// </summary>
    public Action OnTextChanged = () => { };

    protected void Awake()
    {
        text = GetComponent<Text>();
        textPro = GetComponent<TextMeshProUGUI>();

        if (text != null)
        {
            origFont = text.font;
        }

        if (textPro != null)
        {
            origFontPro = textPro.font;
        }
    }

    void Check()
    {
        // Unity's overloaded comparison makes a destroyed component equal null, which skips
        // re-initialisation here.
        if (this != null)
        {
            if (text == null && textPro == null)
            {
                Awake();
            }
        }
    }

    public string Get()
    {
        Check();

        if (text != null)
        {
            return text.text;
        }
        else if (textPro != null)
        {
            if (textPro.isRightToLeftText)
            {
                return textPro.text.ValidateRTL();
            }

            return textPro.text;
        }

        return string.Empty;
    }

    public void SetForcedRTL(bool forcedRTL)
    {
        this.isForcedRTL = forcedRTL;
    }
    public void Set(string val)
    {
        Check();

        if (text != null)
        {
            text.text = val;
        }

        if (textPro != null)
        {
            // Recomputed on every Set, so changes to SetForcedRTL or TextStrings.IsRTL apply from
            // the next Set on.
            textPro.isRightToLeftText = isForcedRTL || (allowRTL && TextStrings.IsRTL);

            if (textPro.isRightToLeftText)
            {
                val = val.ValidateRTL();
            }
            textPro.text = val;
        }

        OnTextChanged();
    }

    public Font GetFont()
    {
        Check();

        if (text != null)
        {
            return text.font;
        }

        return null;
    }

    public TMP_FontAsset GetFontPro()
    {
        Check();

        if (textPro != null)
        {
            return textPro.font;
        }

        return null;
    }

    public void SetFont(Font font, TMP_FontAsset fontPro)
    {
        Check();

        // A null font leaves that component's font unchanged, so callers can pass null for the
        // kind they do not use.
        if (text != null && font != null)
        {
            text.font = font;
        }

        if (textPro != null && fontPro != null)
        {
            textPro.font = fontPro;
        }
    }

    public void SetMargin(Vector4 margin) // for text pro
    {
        Check();

        if (textPro != null)
        {
            textPro.margin = margin;
        }
    }

    public bool GetRTL()
    {
        // Does not call Check, so before Awake this reports false.
        if (textPro != null)
        {
            return textPro.isRightToLeftText;
        }
        return false;
    }

    public void SetColor(Color val)
    {
        Check();

        if (text != null)
        {
            text.color = val;
        }

        if (textPro != null)
        {
            textPro.color = val;
        }
    }


    public void SetBestFitForUIText(bool val)
    {
        Check();

        // Legacy
        if (text != null)
        {
            text.resizeTextForBestFit = val;
        }

    }

    public void SetBestFit(bool val)
    {
        SetBestFitForUIText(val);

        // Modern
        if (textPro != null)
        {
            textPro.enableAutoSizing = val;
        }

    }

    public bool GetBestFit()
    {
        Check();

        // With both components present, only the legacy setting is reported.
        if (text != null)
        {
            return text.resizeTextForBestFit;
        }
        else if (textPro != null)
        {
            return textPro.enableAutoSizing;
        }

        return false;
    }

    public void SetFontSize(int val)
    {
        Check();

        // Legacy
        if (text != null)
        {
            text.fontSize = val;
        }

        // Modern
        if (textPro != null)
        {
            textPro.fontSize = val;
        }
    }

    /// <summary>
    /// Returns best fit font size for this text.
    /// </summary>
    public int GetBestFitFontSize()
    {
        int fontSize = 0;

        // Auto-sizing is switched on only for the measurement; the caller's previous setting is
        // restored before returning.
        bool prevBestFit = GetBestFit();
        SetBestFit(true);

        // Legacy
        if (text != null && text.cachedTextGenerator != null)
        {
            // Reads the size that the legacy generator reports for best fit.
            fontSize = text.cachedTextGenerator.fontSizeUsedForBestFit;
        }


        // Modern
        if (textPro != null)
        {
            // Forcing a mesh update makes TMP compute the auto-size now; when both components
            // exist, this value overwrites the legacy one, and with neither, 0 is returned.
            textPro.ForceMeshUpdate();
            fontSize = (int)textPro.fontSize;
        }

        SetBestFit(prevBestFit);
        return fontSize;
    }
}
