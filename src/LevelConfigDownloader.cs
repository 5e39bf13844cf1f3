/*
 * Loads the level configuration table: a copy bundled in Resources, plus a copy downloaded from
 * the cloud and cached in obscured prefs. Initialize or RefreshPause starts a download when the
 * cache is empty or more than six hours old. FileDownloaded stores the text and a fetch time, then
 * asks GlobalData to reload. GetRawData parses both copies with ParseLevelConfig and returns the
 * one with the higher version, with ties going to the local copy.
 */
using UnityEngine;
using Welrinor;
using System;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Holds one parsed config. Version stays 0 when the file has no valid version line, so such a file
/// never beats a copy with a positive version.
/// </summary>
public class LevelConfigFileData {
	public int Version;
	public Dictionary<int, GlobalData.LevelConfigData> Data;
	public LevelConfigFileData()
	{
		Version = 0;
		Data = new Dictionary<int, GlobalData.LevelConfigData>();
	}
}


public class LevelsConfigDownloader : WelrinorSingleton<LevelsConfigDownloader> 
{
	private const int REFRESH_HOURS = 6;
	private const int EXPECTED_LENGTH = 10;

	public const int COL_LEVEL = 0;
	const int COL_STAR1 = 1;
	const int COL_STAR2 = 2;
	const int COL_STAR3 = 3;
	const int COL_AVG_WINBALLS = 4;
	public const int COL_DIFF_CATEGORY = 5;
	const int COL_DIFF_SCORE = 6;
	const int COL_BIRDS = 7;
	const int COL_BALLS = 8;
	const int COL_RANGE = 9;

	public const string CONFIG_FILE_NAME = "GameLevelsConfig";
	private const string RESOURCE_FOLDER_PATH = "MapData/";
	public const string CONFIG_FILE_EXTENSION = ".csv";

	/// <summary>
	/// Key of the cached cloud text in obscured prefs.
	/// </summary>
	private const string PP_KEY = "LevelConfigKey" + CONFIG_FILE_NAME;
	/// <summary>
	/// Key of the UTC time of the last successful fetch.
	/// </summary>
	private const string PP_LAST_FETCH_DATE = "LevelConfigFetchDate" + CONFIG_FILE_NAME;

	public const string RESOURCE_PATH = RESOURCE_FOLDER_PATH + CONFIG_FILE_NAME;
	public const string CLOUD_PATH = "https://data.levels.example/frozenpop/gameconfig/" + CONFIG_FILE_NAME + CONFIG_FILE_EXTENSION;

	public int levelConfigVersion;
	public bool CanLoadFromCloud = true;
	public void Initialize() {
		// Downloads when nothing is cached, or when more than REFRESH_HOURS have passed since the
		// stored fetch time.
		if (string.IsNullOrEmpty ( ObscuredPrefs.GetString(PP_KEY)) || 
			DateTime.UtcNow.Subtract(WelrinorPlayerPrefs.GetDate(PP_LAST_FETCH_DATE)).TotalHours > REFRESH_HOURS )
			DownloadNow();
	}

	public void DeleteCache() {
		ObscuredPrefs.DeleteKey(PP_KEY);
		PlayerPrefs.DeleteKey(PP_LAST_FETCH_DATE);
	}

	public void DownloadNow() {
		WelrinorSingleton<DownloadText>.Instance.Download(CLOUD_PATH, FileDownloaded);
	}

	/// <summary>
	/// Re-checks cache age each time the pause state is refreshed, so a long-running session still
	/// picks up new data.
	/// </summary>
	protected override void RefreshPause() {
		base.RefreshPause();
		Initialize();
	}


	private void FileDownloaded(string fileText) {
		// A null or empty response is ignored and the old cache and fetch time stay in place.
		if (!string.IsNullOrEmpty (fileText) ) {
			ObscuredPrefs.SetString(PP_KEY, fileText);
			WelrinorPlayerPrefs.SetDate(PP_LAST_FETCH_DATE, DateTime.UtcNow);
			GlobalData.LoadLevelData(true);
		}
	}

	//This method returns local config data. Loading is called by GlobalData
	public LevelConfigFileData GetRawDataLocal() {
		// A missing resource is not guarded here: a NullReferenceException from ta propagates to
		// the caller, since this runs outside GetRawData's try block.
		TextAsset ta = (TextAsset)Resources.Load(RESOURCE_PATH, typeof(TextAsset) );
		return ParseLevelConfig( ta.ToString() );
	}

	/// <summary>
	/// Checks only the flag and whether a cached text exists; it does not compare versions with the
	/// local copy.
	/// </summary>
	public bool CanReturnCloudConfig() {
		string cloudConfig = ObscuredPrefs.GetString(PP_KEY, string.Empty);
		return CanLoadFromCloud && !string.IsNullOrEmpty (cloudConfig);
	}

	public Dictionary<int, GlobalData.LevelConfigData> GetRawData() {
		//If cloud and local version, return wiht greater version
		var localData = GetRawDataLocal();
		// Set to the local version first, and overwritten only when the cloud copy wins.
		levelConfigVersion = localData.Version;
		try
		{

			if (CanLoadFromCloud)
			{
				string cloudConfig = ObscuredPrefs.GetString(PP_KEY, string.Empty);
				if (!string.IsNullOrEmpty (cloudConfig) ) {
					var cloudData = ParseLevelConfig(cloudConfig);
					WelrinorLog.Warn("Level Config Local: [" + localData.Version + "] Cloud: " + cloudData.Version);

					// Ties keep local data. For example, local 5 and cloud 5 give local; local 3
					// and cloud 5 give cloud, and levelConfigVersion becomes 5.
					if(localData.Version >= cloudData.Version){
						return localData.Data;
					}
					else {
						levelConfigVersion = cloudData.Version;
						return cloudData.Data;
					}
				}
			}
		} catch (Exception e) {
			// Any failure on the cloud path falls through to the local data below.
			WelrinorLog.Exception(e);
		}

		WelrinorLog.Info("- Reading level config data from local ---" + localData.Version);

		return localData.Data;
	}

	/// <summary>
	/// Expects an optional "version" line, an optional "Level" header line, then one row per level.
	/// Rows that fail to parse are logged and skipped.
	/// </summary>
	public static LevelConfigFileData ParseLevelConfig(string input) {
		LevelConfigFileData fileData = new LevelConfigFileData ();
		string[] lines = input.Split(new [] { "\r\n", "\r", "\n", }, StringSplitOptions.RemoveEmptyEntries);

		int start = 0;
		// The version is the second token of the first line, split on tab, space or comma, so
		// "version,7" yields 7.
		if( lines.Length > 0 && lines[0].StartsWith("version", StringComparison.InvariantCultureIgnoreCase) ) {
			start++;
			string[] words = lines[0].Split(new[] { '\t', ' ', ','}, StringSplitOptions.RemoveEmptyEntries);

			if(words.Length < 2) {
				WelrinorLog.Error("Invalid Version: " + lines[0]);
			}
			else {
				try {
					fileData.Version = int.Parse(words[1]);
				} catch (Exception e) {
					WelrinorLog.Error("Invalid Version: " + lines[0] + ":" + e.Message);
				}
			}
		}
		else {
			WelrinorLog.Error("No Version found in level csv");
		}

		// The header is recognised only as the second line, so it is skipped only when a version
		// line comes before it.
		if( lines.Length > 1 && lines[1].StartsWith("Level", StringComparison.InvariantCultureIgnoreCase) ) {
			start++;
		}


		int length = lines.Length - start;
		for (int i = 0; i < length; i++) {
			string line = lines[i + start];
			// Empty entries are kept here, so two separators in a row create an empty field.
			// int.Parse then fails on it and the whole row is dropped.
			string[] words = line.Split(new[] { '\t', ',', ' '});

			try{
				// Only columns 0 to 4, 6 and 7 are parsed. A row with fewer than eight fields
				// throws IndexOutOfRange and is skipped by the catch.
				int level = int.Parse(words[COL_LEVEL]);
				int star1 = int.Parse(words[COL_STAR1]);
				int star2 = int.Parse(words[COL_STAR2]);
				int star3 = int.Parse(words[COL_STAR3]);
				int winBalls = int.Parse(words[COL_AVG_WINBALLS]);
				int id = int.Parse(words[COL_DIFF_SCORE]);
				int birds = int.Parse(words[COL_BIRDS]);

				// A duplicate level number overwrites the earlier row. The third argument is the
				// sum of columns 4 and 6: a row with 5 in column 4 and 3 in column 6 passes 8.
				fileData.Data [level] = new GlobalData.LevelConfigData(level, birds, winBalls + id, winBalls, star1, star2, star3);
			}
			catch(Exception e) {
				Debug.LogError("Invalid level config row: " + words.ToWelrinorString() + " : " + e.Message);
			}
		}

		return fileData;
	}
}
