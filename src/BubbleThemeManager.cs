/*
 * Stores the selected character and enemy themes in ObscuredPrefs and raises ThemeChanged whenever
 * either one is set. Before saving, each setter calls CheckTheme, which replaces None or
 * PlrCharacter_8 with a valid default.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class BubbleThemeManager : Welrinor.WelrinorSingleton<BubbleThemeManager> {

	private const string PP_KEY_CHARACTER_THEME = "CharacterTheme";
	private const string PP_KEY_DRAGON_THEME = "DragonTheme";

	public static Action ThemeChanged = () => { };

	public CharacterTheme charTheme;
	public EnemyTheme dragTheme;

	public void Initialize()
	{
		// A missing saved value reads as 0 and is then cast to the enum.
		SetTheme((CharacterTheme)ObscuredPrefs.GetInt(PP_KEY_CHARACTER_THEME, 0));
		SetTheme((EnemyTheme)ObscuredPrefs.GetInt(PP_KEY_DRAGON_THEME, 0));
	}

	public void SetTheme(CharacterTheme charTheme)
	{
		this.charTheme = charTheme;
		CheckTheme();
		ObscuredPrefs.SetInt(PP_KEY_CHARACTER_THEME, (int)this.charTheme);
		ThemeChanged();
	}

	public void SetTheme(EnemyTheme dragTheme)
	{
		this.dragTheme = dragTheme;
		CheckTheme();
		ObscuredPrefs.SetInt(PP_KEY_DRAGON_THEME, (int)this.dragTheme);
		ThemeChanged();
	}

	/// <summary>
	/// Corrects both fields on every call, so either setter also fixes the other theme's field. The
	/// character falls back to Random if PlrCharacter_2 is unlocked, otherwise PlrCharacter_1. An
	/// enemy theme of None becomes Random.
	/// </summary>
	private void CheckTheme()
	{
		if (charTheme == CharacterTheme.None || charTheme == CharacterTheme.PlrCharacter_8)
		{
			charTheme = Welrinor.WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(CharacterTheme.PlrCharacter_2) ? CharacterTheme.Random : CharacterTheme.PlrCharacter_1;
		}
		if (dragTheme == EnemyTheme.None)
		{
			dragTheme = EnemyTheme.Random;
		}
	}
}
