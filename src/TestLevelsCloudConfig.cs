/*
 * Debug screen with three buttons for the level configuration. One starts the cloud download
 * through the LevelsConfigDownloader singleton, and one reloads level data with cloud loading
 * switched off. The third overwrites a local file copy of the config with the version bundled in
 * Resources: it compares the two texts first and, when they differ, keeps a timestamped backup
 * before writing.
 */
using UnityEngine;
using System;
using System.IO;
using System.Globalization;
using Led.ThreadHelpers;


public class TestLevelsCloudConfig : MonoBehaviour {

    public string localFilePath = "/Users/developer/Development/AWS/S3/";

    private string url
    {
        get
        {
            return "https://data.studio.example/frozenpop/gameconfig/GameLevelsConfig.csv";
        }
    }

    private void DownloadNow()
    {
        Welrinor.WelrinorSingleton<LevelsConfigDownloader>.Instance.DownloadNow();
    }

    private void TestLocalNow()
    {
        // The flag is cleared only for this one load and is then set to true, not back to whatever
        // it held before.
        Welrinor.WelrinorSingleton<LevelsConfigDownloader>.Instance.CanLoadFromCloud = false;
        GlobalData.LoadLevelData(true);
        Welrinor.WelrinorSingleton<LevelsConfigDownloader>.Instance.CanLoadFromCloud = true;
    }

    private string LoadFromResources()
    {
        return (Resources.Load("MapData/GameLevelsConfig", typeof(TextAsset)) as TextAsset).ToString();
    }

    private void Awake()
    {
        WelrinorLog.SetLoggingLevel(WelrinorLog.LoggingLevel.All);
    }

    private void CopyToS3()
    {
        Debug.LogWarning("-----COPYING-----");

        string localFile = GetFilePath();
        string orig = LoadFromResources();

        string downloaded = File.ReadAllText(localFile);

        if (orig == downloaded)
        {
            Debug.LogWarning("Local files are same. No need to copy: " + localFile);
        }
        else
        {
            // The twelve-digit invariant-culture stamp is accurate to the second and is appended
            // after "- " to form the backup name. Two copies in the same second would reuse a
            // name, and File.Copy throws when the target already exists.
            string backupDate = System.DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture);
            Debug.LogWarning("Backing original file to : " + localFile + "- " + backupDate);
            File.Copy(localFile, localFile + "- " + backupDate);

            Debug.LogWarning("Copying to : " + localFile);
            File.WriteAllText(localFile, orig);
        }

        Debug.LogWarning("----------");
    }

    private string GetFilePath()
    {
        return this.url.Replace("http://", this.localFilePath).Replace("https://s3.amazonaws.com/", this.localFilePath);
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(10, 0, 100, 40), "TestCloudnow"))
        {
            this.DownloadNow();
        }

        if (GUI.Button(new Rect(10, 50, 100, 40), "TestLocalNow"))
        {
            this.TestLocalNow();
        }

        if (GUI.Button(new Rect(10, 110, 100, 40), "CopyS3Local"))
        {
            this.CopyToS3();
        }
    }
}
