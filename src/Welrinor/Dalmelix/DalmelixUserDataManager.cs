/*
 * Holds the player's last saved user data and the data for other games, each cached as JSON in
 * ObscuredPrefs. GetUserDataToUpload builds a fresh snapshot and returns null when it matches the
 * last saved one, so DalmelixScoreSaver sends user data only when it has changed. Data loaded from
 * the cloud is passed to analytics, store, level unlock and tutorial state, and then becomes the
 * new baseline.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Welrinor.Dalmelix
{
	// This should take care of the retrieving and saving of the user information
	public class DalmelixUserDataManager : MonoBehaviour
	{
        #region ObscuredPrefs
		const string PP_KEY_LAST_SAVED_DATA = "DalmelixUserDataManager.LastSavedData";
		const string PP_KEY_CROSS_DATA = "DalmelixUserDataManager.CrossData";
        #endregion

		[HideInInspector]
        MogasUserData lastSavedData;
		[HideInInspector]
		public List<MogasUserData> lastCrossData;

		public void Initialize()
		{
			// Both fields stay null when nothing is stored.
			lastSavedData = WelrinorJsonConvert.DeserializeObscuredPrefs<MogasUserData>(PP_KEY_LAST_SAVED_DATA, null);
			lastCrossData = WelrinorJsonConvert.DeserializeObscuredPrefs<List<MogasUserData>>(PP_KEY_CROSS_DATA, null);
		}

		public MogasUserData GetUserDataToUpload()
		{
			MogasUserData myData = new MogasUserData();
			myData.Initialize();

			// Returns null when the snapshot equals lastSavedData, and the saver leaves unchanged
			// data out of the request.
			if (myData.IsDitto(lastSavedData))
			{
				return null;
			}
			return myData;
		}

		public void LoadedMyDataFromCloud(MogasUserData myData)
		{
			if (myData.LocalAnalyticsData != null)
			{
				WelrinorSingleton<LocalAnalytics>.Instance.RetrievedFromCloud(myData.LocalAnalyticsData);
			}
			if (myData.GameStoreData != null)
			{
				GameStoreData.LoadedFromCloud(myData.GameStoreData);
			}
			// Level unlocks are checked only for a positive MaxLevel.
			if (myData.MaxLevel > 0)
			{
				WelrinorSingleton<ScoreManager>.Instance.CheckLevelsAreUnlocked(myData.MaxLevel, false);
			}
            // Tester configurations keep their local level-up status instead of the cloud value.
            if (WelrinorSingleton<UnlockManager>.HasInstance && !WelrinorSingleton<ConfigDownloader>.Instance.config.IsTester)
            {
                WelrinorSingleton<UnlockManager>.Instance.SetLevelUpStatus(myData.IsLevelupTutorialComplete);
                Debug.Log("(((((( level up config loaded " + myData.IsLevelupTutorialComplete);
            }
            else {
                Debug.Log("(((((( level up config is tester :" + WelrinorSingleton<ConfigDownloader>.Instance.config.IsTester);
            }
			// Becomes the baseline for the next GetUserDataToUpload, so this data is not uploaded
			// back until it changes locally.
			lastSavedData = myData;
			ObscuredPrefs.SetString(PP_KEY_LAST_SAVED_DATA, WelrinorJsonConvert.Serialize(lastSavedData, string.Empty));
		}

		public void LoadedCrossDataFromCloud(List<MogasUserData> crossGameData)
		{
			// The list replaces the cached cross-game data as a whole and is saved at once.
			lastCrossData = crossGameData;
			ObscuredPrefs.SetString(PP_KEY_CROSS_DATA, WelrinorJsonConvert.Serialize(lastCrossData, string.Empty));
		}
	}
}
