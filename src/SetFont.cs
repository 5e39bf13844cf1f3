/*
 * Styles the inherited Text once at Start, in edit mode as well, by picking one of the assigned
 * fonts from fontClass and, for some classes, an alignment and a color. It then turns on best fit
 * with a maximum size of 100 for every class.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
[RequireComponent(typeof(Text))]
public class SetFont : UnicodeText
{
    public enum FontClass
    {
        Billing,
        PageTitle,
        PopupCurvedTitle,
        HighlightedText,
        NormalText,
        NormalStylishText,
        ButtonText,
        NumberText,
    }

    public FontClass fontClass;
    public bool SetThemeColor;

    public Font blackcherry;
    public Font courgette;
    public Font handlee;
    public Font indieflower;
    public Font comfortaBold;
    public Font arial;

    /// <summary>
    /// Colors are given as 0 to 255 channel values divided by MAX, so 20 becomes about 0.078.
    /// </summary>
    const int MAX = 255;
    // Use this for initialization
    void Start()
    {
        RefreshFont();
    }

    void SetColor()
    {
        // The theme color is applied only when SetThemeColor is set; otherwise the text keeps its
        // current color.
        if (SetThemeColor)
        {
            text.color = new Color(20f / MAX, 20f / MAX, 20f / MAX);
        }
    }

    void RefreshFont()
    {
        switch (fontClass)
        {
            // Billing always gets its fixed color, whatever SetThemeColor says.
            case FontClass.Billing:
                text.font = handlee;
                text.alignment = TextAnchor.MiddleCenter;
                text.color = new Color(10f / MAX, 14f / MAX, 104f / MAX);
                break;
            case FontClass.ButtonText:
                text.font = handlee;
                text.alignment = TextAnchor.MiddleCenter;
                SetColor();
                break;
            case FontClass.HighlightedText:
                text.font = indieflower;
                if (SetThemeColor)
                {
                    text.color = Color.black;
                }
                break;
            case FontClass.NormalText:
                text.font = handlee;
                SetColor();
                break;
            case FontClass.NormalStylishText:
                text.font = courgette;
                SetColor();
                break;
            // These classes change only the font and keep the existing alignment and color.
            case FontClass.NumberText:
                text.font = arial;
                break;
            case FontClass.PopupCurvedTitle:
                text.font = comfortaBold;
                break;
            case FontClass.PageTitle:
                text.font = courgette;
                break;
            default:
                break;
        }

        text.resizeTextForBestFit = true;
        text.resizeTextMaxSize = 100;
    }
}
