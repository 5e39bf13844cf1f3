/*
 * Sends each named progress goal to analytics once per install. SendGoal records the name in
 * alreadyAchieved, then reports it to the Google Analytics client and ValbeNex, and also to
 * AppsFlyer for flagged goals. The list is loaded from ObscuredPrefs in Initialize and written
 * back on Save; SendGoal does nothing until Initialize has run. The level hooks build goal names
 * from fixed level lists, checked in order: the early or completion list, then paywall levels,
 * then the spending list.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using Welrinor;
using Newtonsoft.Json;
using SA.Analytics.Google;
using UnityEngine;

public class GoalManager : WelrinorSingleton<GoalManager>
{
	private List<string> alreadyAchieved = null;
	private const string PP_KEY = "AlreadyAchievedGoals";
	private bool isInited = false;

	/// <summary>
	/// Levels whose completion is reported; level starts use EARLY_LEVELS instead.
	/// </summary>
	private readonly int[] COMPLETE_LEVELS = {1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 14, 16, 18, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75, 80, 85, 90, 95, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 6000, 7000};
	private readonly int[] EARLY_LEVELS = {1, 2, 3, 4, 5, 6, 7, 8, 9};
	private readonly int[] SPENDING_LEVELS = {66, 10100, 171, 306, 10600, 10700, 10800, 11000, 11200};
	
	public void Initialize()
	{
		if(isInited == false)
		{
			// On a first run an empty list is stored, so the read below always finds the key.
			if (ObscuredPrefs.HasKey(PP_KEY) == false)
			{
				alreadyAchieved = new List<string>();
				SavePrefabs();
			}

			alreadyAchieved = JsonConvert.DeserializeObject<List<string>>(ObscuredPrefs.GetString(PP_KEY));	

			isInited = true;
		}
	}

	public void MenuSceneLoaded()
	{
		SendGoal("MENU_LOADED");
	}
	
	public void TutorialClosed(int level)
	{
		if (EARLY_LEVELS.Contains(level))
		{
			SendGoal("TUTORIAL_CLOSED_" + level.ToLevelString());
		}
		else if(GlobalData.IsPayWallLevel(level))
		{
			SendGoal("TUTORIAL_CLOSED_PAYWALL_" + level.ToLevelString());
		}
		else if (SPENDING_LEVELS.Contains(level))
		{
			SendGoal("TUTORIAL_CLOSED_SPEND_" + level.ToLevelString());
		}
	}
	
	public void LevelStarted(int level)
	{
		if (EARLY_LEVELS.Contains(level))
		{
			// Only level 1 is also reported to AppsFlyer.
			SendGoal("START_LEVEL_" + level.ToLevelString(), (level == 1));
		}
		else if(GlobalData.IsPayWallLevel(level))
		{
			SendGoal("START_LEVEL_PAYWALL_" + level.ToLevelString());
		}
		else if (SPENDING_LEVELS.Contains(level))
		{
			SendGoal("START_LEVEL_SPEND_" + level.ToLevelString());
		}
	}
		
	public void LevelCompleted(int level)
	{
		if (COMPLETE_LEVELS.Contains(level))
		{
			SendGoal("COMPLETE_LEVEL_" + level.ToLevelString(), (level == 1));
		}
		else if(GlobalData.IsPayWallLevel(level))
		{
			SendGoal("COMPLETE_LEVEL_PAYWALL_" + level.ToLevelString());
		}
		else if (SPENDING_LEVELS.Contains(level))
		{
			SendGoal("COMPLETE_LEVEL_SPEND_" + level.ToLevelString());
		}
	}
	
	public void Purchased()
	{
		SendGoal("PAID_USER");
	}
	
	private void SendGoal(string goal, bool sendAppsflyer = false)
	{
		// Names already in the list are ignored, so repeated calls send nothing.
		if(alreadyAchieved != null && alreadyAchieved.Contains(goal) == false)
		{
			alreadyAchieved.Add(goal);
			Manager.Client.SendEventHit("GOAL", "Progress", goal, -1, false);
			ValbeNex.ValbeNexbaseAnalytics.SendGoalHit(goal);
			
			if (sendAppsflyer)
			{
				WelrinorSingleton<AppsFlyerTrackerCallbacks>.Instance.ReportGoal(goal);
			}
		}
	}
	
	protected override void Save()
	{
		base.Save();
		SavePrefabs();
	}

	private void SavePrefabs()
	{
		ObscuredPrefs.SetString(PP_KEY, JsonConvert.SerializeObject(alreadyAchieved));
	}
}
