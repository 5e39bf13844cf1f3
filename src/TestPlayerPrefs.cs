/*
 * Timing benchmark for saved preferences. Each button wipes all PlayerPrefs and writes 1000
 * integer entries through ObscuredPrefs, plain PlayerPrefs or LevelPlayerPrefs.SetScore. It then
 * logs the elapsed real time as a warning.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class TestPlayerPrefs : MonoBehaviour {

	void SavePlayerPrefs(bool secure = false)
	{
		// Erases every saved preference of the app, not just the keys written below.
		PlayerPrefs.DeleteAll();

		float time = Time.realtimeSinceStartup;
		Debug.Log(secure + " : " + Time.realtimeSinceStartup);
		for(int i = 0; i < 1000; i++)
		{
			if(secure)
			{
				// Random.Range with ints excludes the upper bound, so stored values run from 1 to
				// 99.
				ObscuredPrefs.SetInt("sco" + i, UnityEngine.Random.Range(1, 100));
			}
			else
			{
				PlayerPrefs.SetInt("sco" + i, UnityEngine.Random.Range(1, 100));
			}
		}

		Debug.LogWarning(secure + " : " + (Time.realtimeSinceStartup - time));

	}

	void SaveLevelPrefs()
	{
		PlayerPrefs.DeleteAll();

		float time = Time.realtimeSinceStartup;
		Debug.Log(" Level: " + Time.realtimeSinceStartup);
		for(int i = 0; i < 1000; i++)
		{
			LevelPlayerPrefs.SetScore(i, UnityEngine.Random.Range(0, 100));
		}

		Debug.LogWarning(" Level: " + (Time.realtimeSinceStartup - time));

	}




	void OnGUI()
	{
		// The else-if chain runs at most one benchmark per OnGUI pass.
		if(GUI.Button(new Rect(10, 10, Screen.width/8f, Screen.height/14f), "Obscured"))
		{
			this.SavePlayerPrefs(true);
		}
		else if(GUI.Button(new Rect(200, 10, Screen.width/8f, Screen.height/14f), "PlayerPrefs"))
		{
			this.SavePlayerPrefs(false);
		}
		else if(GUI.Button(new Rect(400, 10, Screen.width/8f, Screen.height/14f), "Level"))
		{
			this.SaveLevelPrefs();
		}
	}
	
}
