/*
 * Loads map achievement rows from a text resource into a list when Initialize is called, then
 * answers lookups by level number with linear scans. Initialize must run before IsAchievementLevel
 * or GetAchievement, because the list stays null until then.
 */
using UnityEngine;
using System.Collections.Generic;
using Welrinor;

[System.Serializable]
public class WelrinorMapAchievement {
	public int Level;
	public string LockedAnim;
	public string UnlockedAnim;
	public string OpeningAnim;
	public int[] RewardGems;
}

public class WelrinorMapAchievementManager : WelrinorSingleton<WelrinorMapAchievementManager> {

	const string FILE_NAME = "MapData/config_achievement_boxes";

	List<WelrinorMapAchievement> achievements;
	
	public void Initialize () {
		ReadAchievementsFromFile();
	}
	
	void ReadAchievementsFromFile () {
		TextAsset ta = (TextAsset) Resources.Load(FILE_NAME, typeof(TextAsset) );
		// Splitting on both '\r' and '\n' with empty entries removed means CRLF line endings
		// produce no blank rows.
		string[] lines = ta.ToString ().Split (new char[]{'\r','\n'},System.StringSplitOptions.RemoveEmptyEntries);
		
		WelrinorLog.Info ("Game has " + lines.Length + " map achievements ");
		
		achievements = new List<WelrinorMapAchievement>();
		// Starts at 1 to skip the first line as a header, while the count logged above still
		// includes that line.
		for (int i = 1; i < lines.Length; ++i) { 
			WelrinorMapAchievement achievement = ParseLine (lines [i]);
			if(achievement != null) {
				achievements.Add ( achievement );
			}
		}
	}
	
	WelrinorMapAchievement ParseLine (string line) {
		// Commas and spaces both separate fields, so "12, a" parses like "12,a". A name containing
		// a space becomes two fields, and the row is then rejected.
		string[] fields = line.Split (new char[]{ ',', ' '}, System.StringSplitOptions.RemoveEmptyEntries);
		if (fields.Length != 7) {
			WelrinorLog.Error ("Achievement must have 8 values in order: " + line);
			return null;
		}
		
		// Columns are read as level, locked, opening, unlocked, then three gem amounts. A
		// non-numeric number column throws instead of returning null.
		return new WelrinorMapAchievement () {
			Level = int.Parse (fields [0]),
			LockedAnim = fields[1],
			UnlockedAnim = fields[3],
			OpeningAnim = fields[2],
			RewardGems = new int[] { int.Parse(fields[4]), int.Parse(fields[5]), int.Parse(fields[6])}
		};
	}
	
	public bool IsAchievementLevel (int level) {
		// Levels outside 1 to 6000 return false without scanning the list.
		if (level > 0 && level <= 6000) {
			foreach (WelrinorMapAchievement achievement in achievements) {
				if(achievement.Level==level) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// When levels repeat, the first row read wins. An unknown level returns null.
	/// </summary>
	public WelrinorMapAchievement GetAchievement (int level) {
		foreach (WelrinorMapAchievement achievement in achievements) {
			if(achievement.Level==level) {
				return achievement;
			}
		}
		return null; 
	}

}
