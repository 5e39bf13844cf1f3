// Stand-in for the UniRate plugin: counts uses and days in PlayerPrefs and asks for a rating once enough of both have passed.
using System;
using System.Globalization;
using UnityEngine;

public class UniRate : MonoBehaviour
{
	const string FirstUsedKey = "UniRateFirstUsed", UseCountKey = "UniRateUseCount", RatedVersionKey = "UniRateRatedVersion", RemindedKey = "UniRateLastReminded";
	public int usesUntilPrompt = 10, daysUntilPrompt = 3;
	public float remindPeriod = 1f;
	public string applicationVersion;

	static UniRate instance;
	public static UniRate Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<UniRate>();
			if (instance == null)
			{
				var go = new GameObject("UniRateManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<UniRate>();
			}
			return instance;
		}
	}

	void Awake()
	{
		if (string.IsNullOrEmpty(applicationVersion)) applicationVersion = Application.version;
		if (!PlayerPrefs.HasKey(FirstUsedKey)) SetDate(FirstUsedKey, DateTime.Now);
		PlayerPrefs.SetInt(UseCountKey, PlayerPrefs.GetInt(UseCountKey, 0) + 1);
	}

	static DateTime GetDate(string key) => long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out var t) ? new DateTime(t) : DateTime.MinValue;
	static void SetDate(string key, DateTime date) => PlayerPrefs.SetString(key, date.Ticks.ToString(CultureInfo.InvariantCulture));

	public int usedDays => PlayerPrefs.HasKey(FirstUsedKey) ? (int)(DateTime.Now - GetDate(FirstUsedKey)).TotalDays : 0;
	public bool ratedAnyVersion => !string.IsNullOrEmpty(PlayerPrefs.GetString(RatedVersionKey, ""));
	public bool ratedThisVersion
	{
		get { return PlayerPrefs.GetString(RatedVersionKey, "") == applicationVersion; }
		set { PlayerPrefs.SetString(RatedVersionKey, value ? applicationVersion : ""); }
	}

	public bool ShouldPromptForRating()
	{
		if (ratedThisVersion) return false;
		if (usedDays < daysUntilPrompt || PlayerPrefs.GetInt(UseCountKey, 0) < usesUntilPrompt) return false;
		return (DateTime.Now - GetDate(RemindedKey)).TotalDays >= remindPeriod;
	}

	public void UniRateUserWantRemind() { SetDate(RemindedKey, DateTime.Now); }

	public void UniRateUserWantToRate()
	{
		ratedThisVersion = true;
		Application.OpenURL("market://details?id=" + Application.identifier);
	}
}
