using System;
using System.Linq;
using UnityEngine;
using Welrinor;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class AppVersionReader : WelrinorSingleton<AppVersionReader>
{
    public bool ForceUpdateRequired { get; private set; }
    public bool UpdateAvailable { get; private set; }

    bool IsFutureVersion = false;

    private const string CLOUD_PATH = "https://data.calvolin.example/global/appversion.csv";
    private const int LOAD_REFRESH_HOURS = 12;

    enum AppVersionFields
    {
        GameId = 0,
        Platform = 1,
        MinimumVersion = 2,
        LatestVersion = 3
    }

    class AppVersionInfo
    {
        public string MinimumVersionRequired;
        public string LatestGameVersion;
    }

    const string PP_KEY_APP_VERSION_CSV = "AppVersionReader.AppVersionKey";
    const string EVENT_LOAD_APPVERSION_CSV = "AppVersionReader.EVENT_LOAD_APPVERSION_CSV";

    public bool IsBetaVersion()
    {
        #if BETA_BUILD
        return true;
        #endif
        return false;
    }

    public void Initialize()
    {
        var prevVersionData = WelrinorJsonConvert.DeserializeObscuredPrefs<AppVersionInfo>(PP_KEY_APP_VERSION_CSV);
        if (prevVersionData != null)
        {
            SetUpdateInfo(prevVersionData);
        }
        RefreshPause();
    }



    protected override void RefreshPause()
    {
        base.RefreshPause();
        if (WelrinorEventManager.Instance.IsReady(EVENT_LOAD_APPVERSION_CSV, true))
        {
            WelrinorSingleton<DownloadText>.Instance.Download(CLOUD_PATH, FileDownloaded,true);
        }
    }
    
    string GetMyPlatform()
    {
        #if UNITY_IPHONE
        return "IOS";
        #else
        return "Android";
        #endif
    }

    string GetMyGameId()
    {
        return Welrinor.Dalmelix.Dalmelix.Instance.GameId;
    }

    private void FileDownloaded(string fileText)
    {
        if (!string.IsNullOrEmpty(fileText))
        {
            WelrinorEventManager.Instance.ResetRegisterEventHours(EVENT_LOAD_APPVERSION_CSV, LOAD_REFRESH_HOURS);
            var data = ParseAppVersionCsv(fileText);
            if (data != null)
            {
                Debug.LogWarning("App Update Info Downloaded = " + WelrinorJsonConvert.Serialize(data));
                SetUpdateInfo(data);
                ObscuredPrefs.SetString(PP_KEY_APP_VERSION_CSV, WelrinorJsonConvert.Serialize(data));
            }
        }
        else
        {
            WelrinorLog.Error("AppVersion Reader: FileDownloaded is empty", null);
        }
    }

    /// <summary>
    /// The csv is in the format of 
    /// .\server\config\gamepackage\climb_overlay\appversion.csv
    /// true :
    /// 1	Google Play	1.1.27	1.1.30
    /// 1	Apple	1.1.29	1.1.30
    /// 
    /// false :
    /// 20	Androidworld	1.1.27	1.1.31
    /// 20	Amazonworld	1.1.27	1.1.31
    /// 20	EPC	1.1.27	1.1.31
    /// 20	Applestore	2.4.0	2.4.1
    /// 2	Android	1.3.3	1.3.4
    /// 2	Amazon	1.3.3	1.3.4
    /// </summary>
    /// <param name="input">Input.</param>
    private AppVersionInfo ParseAppVersionCsv(string input)
    {
        try
        {
            string[] rows = input.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            int from = 0;
            if (rows.Length > 0 && rows[0].StartsWith("GameId", System.StringComparison.OrdinalIgnoreCase))
            {
                from++;
            }

            int size = rows.Length - from;
            for (int i = 0; i < size; i++)
            {
                string currRow = rows[i + from];
                string[] fields = currRow.Split(new[] { '\t', ',', ' ' });
                for (int j = 0; j < fields.Length; j++)
                    fields[j] = fields[j].Trim(new char[] { '"' });

                string currGameId = string.Empty;
                string currPlatform = string.Empty;

                if (!string.IsNullOrEmpty(fields[(int)AppVersionFields.GameId]))
                {
                    currGameId = fields[(int)AppVersionFields.GameId];
                }
                if (!string.IsNullOrEmpty(fields[(int)AppVersionFields.Platform]))
                {
                    currPlatform = fields[(int)AppVersionFields.Platform];
                }
                
				if (!string.IsNullOrEmpty(currGameId) && !string.IsNullOrEmpty(currPlatform) && 
                 string.Equals(currGameId,GetMyGameId(), System.StringComparison.OrdinalIgnoreCase) &&
                 string.Equals(currPlatform, GetMyPlatform(), System.StringComparison.OrdinalIgnoreCase))
                {
                    return new AppVersionInfo()
                    {
                        MinimumVersionRequired = fields[(int)AppVersionFields.MinimumVersion],
                        LatestGameVersion = fields[(int)AppVersionFields.LatestVersion]
                    };
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Invalid AppVersion csv : " + e.Message);
        }
        return null;
    }

    void SetUpdateInfo(AppVersionInfo appVersionData)
    {
        var currGameVersion = UniRate.Instance.applicationVersion;
        UpdateAvailable = IsLessThan(currGameVersion, appVersionData.LatestGameVersion);
        ForceUpdateRequired = IsLessThan(currGameVersion, appVersionData.MinimumVersionRequired);
        IsFutureVersion = IsLessThan(appVersionData.LatestGameVersion, currGameVersion);

        Debug.LogWarningFormat("UpdateAvailable={0}, ForceUpdateRequired={1}, IsFutureVersion={2}", UpdateAvailable, ForceUpdateRequired, IsFutureVersion);
    }

    bool IsLessThan(string current, string target)
    {
        try
        {
            if (!string.IsNullOrEmpty(current) && !string.IsNullOrEmpty(target))
            {
                System.Version curVersion = new System.Version(current);
                System.Version targetVersion = new System.Version(target);

                return curVersion.CompareTo(targetVersion) < 0;
            }
        }
        catch (Exception)
        {
            WelrinorLog.Error("Invalid version :" +current +" , " + target, null);
        }
        return false;
    }
}
