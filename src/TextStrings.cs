using System;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;
using Google2u;
using rowIds = Google2u.Localization.rowIds;

/// <summary>
/// Localization source to get values from Google 2U plugin.
/// When the system language changes, user needs to restart the game.
/// </summary>
public class TextStrings : WelrinorSingleton<TextStrings>
{
    public static Action LanguageChanged = () => { };

    public bool IsUnicode { get; private set; }

	public static bool IsRTL { get; private set; }

    /// <summary>
    /// Lang Codes that make the text un-readable in "en" or "es" font
    /// </summary>
	private static string[] UnicodeLanguages = { "JA", "KO", "ZH", "ZH-TW", "ZH-CN", "AR" };
	public static string[] RTLLanguages = { "AR" };

    private static Dictionary<string, rowIds> idMapping = new Dictionary<string, rowIds>();

	public string LanguageCode = "EN";
    public string LanguageValue = "English";

    public Font unicodeFont;
    public TMPro.TMP_FontAsset unicodeFontPro;

    const string PP_KEY = "LanguageCode";

    static TextStrings()
    {
        foreach (rowIds id in Enum.GetValues(typeof(rowIds)))
        {
            idMapping.Add(id.ToString(), id);
        }
    }

    public bool IsEnglish()
    {
        return this.LanguageCode == "EN";
    }

    void Awake()
    {
        base.Awake();

        if (!IsMe())
            return;

        IsUnicode = false;
        IsRTL = false;

        if (!PlayerPrefs.HasKey(PP_KEY))
        {
            SetLanguage(Application.systemLanguage.ToString());
        }

        Initialize(PlayerPrefs.GetString(PP_KEY, LanguageCode));
    }

    private bool SetLanguage(string systemLanguage)
    {
		// first compare game language with system language
		LocalizationRow codeRow = Google2u.Localization.Instance.GetRow(rowIds.HEADER_UNITY_CODE);
		for (int i = 0; i < codeRow.Length; i++) 
		{
			if (string.Equals(systemLanguage, codeRow [i], StringComparison.OrdinalIgnoreCase)) 
			{
				if (IsSupported (LanguageCode)) 
				{				
					LanguageCode = Google2u.Localization.Instance.GetRow (rowIds.HEADER_CODE).GetStringDataByIndex (i);
                    PlayerPrefs.SetString(PP_KEY, LanguageCode);
                    return true;
				}
			}
		}

		// if not found resorting to predefined lists
        if (systemLanguage.Contains("Chinese"))
        {
            LanguageCode = "ZH-CN";
            PlayerPrefs.SetString(PP_KEY, LanguageCode);
            return true;
        }
        return false;
    }

	/// <summary>
	/// Checks code against the spreadsheet
	/// </summary>
	/// <returns><c>true</c>, if supported was ised, <c>false</c> otherwise.</returns>
	/// <param name="lang">Lang.</param>
	private bool IsSupported(string lang)
	{
		return !string.IsNullOrEmpty (Google2u.Localization.Instance.GetRow (rowIds.HEADER_CODE).GetStringData (lang));
	}

    /// <summary>
    /// Sets the language of game.
    /// Sets the soft variables, if language is unicode.
    /// </summary>
	public void Initialize(string lang)
    {
		string codeval = Google2u.Localization.Instance.GetRow (rowIds.HEADER_CODE).GetStringData (lang);
		if (!string.IsNullOrEmpty(codeval))
		{
			LanguageCode = lang;
			LanguageValue = Google2u.Localization.Instance.GetRow (rowIds.HEADER_VALUE).GetStringData (LanguageCode);
            IsUnicode = Array.Exists<string>(UnicodeLanguages, x => x == LanguageCode);
			IsRTL = Array.Exists<string>(RTLLanguages, x => x == LanguageCode);
			if (IsUnicode)
            {
                ValidateUnicodeFont();
            }
            PlayerPrefs.SetString(PP_KEY, LanguageCode);
            LanguageChanged();
		}
		WelrinorLog.Warn (string.Format ("System = {0}, User Requested = {1}, Game Language = {2}, IsUnicode={3}", 
            Application.systemLanguage, lang, LanguageCode, IsUnicode));
    }

    /// <summary>
    /// Gets the soft enum from 'id' string.
    /// </summary>
    /// <returns>The enum identifier from string.</returns>
	public static rowIds GetEnumIdFromString(string id)
    {
        if (!idMapping.ContainsKey(id))
        {
            Debug.LogError("TextString Id is invalid: " + id);
            return rowIds.HEADER_CODE;
        }
        return idMapping[id];
    }

    /// <summary>
    /// If unicode font isn't attached in inspector for this fetch Unicode language text.
    /// it sets Tahoma or a random font from Resources 
    /// </summary>
    void ValidateUnicodeFont()
    {
        if (unicodeFont == null)
        {
            Font[] allFonts = Resources.FindObjectsOfTypeAll<Font>();
            foreach (var f in allFonts)
            {
                if (f.name == "Tahoma")
                {
                    Debug.LogError("Tahoma font is used");
                    unicodeFont = f;
                    break;
                }
            }

            // Valdiate again, to check if tahoma was found.
            if (unicodeFont == null && allFonts.Length > 0)
            {
                unicodeFont = allFonts[0];
            }
        }
    }

    /// <summary>
    /// Gets the format 'id' value from dictionary.
    /// Used by most of the texts in the UI.
    /// </summary>
    public static string Get(rowIds id)
    {
        if (id == rowIds.HEADER_CODE)
        {
            Debug.LogError("TextString Id is invalid: " + id);
        }
        return (WelrinorSingleton<TextStrings>.HasInstance && Google2u.Localization.Instance != null)
            ? Google2u.Localization.Instance.GetRow (id).GetStringData (WelrinorSingleton<TextStrings>.Instance.LanguageCode)
            : string.Empty;
        
    }

    public static string GetFmt(rowIds id, string val1, string val2)
    {
        if (WelrinorSingleton<TextStrings>.HasInstance && IsRTL)
        {
        }
        return string.Format(Get(id), val1, val2);
    }

    /// <summary>
    /// Gets an id with single format. eg. "BTN_STARS {0} REQ"
    /// </summary>
    /// <returns>The format.</returns>
    /// <param name="id">Identifier.</param>
    /// <param name="val">Value.</param>
    public static string GetFmt(rowIds id, string val)
    {
        if (WelrinorSingleton<TextStrings>.HasInstance && IsRTL)
        {
        }
        return string.Format(Get(id), val);
    }

    public static string GetFmt(rowIds id, int val)
    {
        return GetFmt(id, val.ToString());
    }

    public static string GetFmt(rowIds id, int val1, int val2)
    {
        return GetFmt(id, val1.ToString(), val2.ToString());
    }

    public static string Get(string id)
    {
        return Get(GetEnumIdFromString(id));
    }
}
