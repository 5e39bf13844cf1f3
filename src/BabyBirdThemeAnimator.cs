/*
 * Marked obsolete. It calls Refresh when enabled, and GetThemeSuffix names the selected baby
 * bird's theme, falling back to FlyAway_Bird_Purple when there is no LevelCharacterManager or the
 * theme is None.
 */
using UnityEngine;
using System;
using Welrinor;

[Obsolete("Not using")]
public class BabyBirdThemeAnimator : MonoBehaviour
{
	void OnEnable()
	{
		Refresh();
	}

	string GetThemeSuffix()
	{
		if (WelrinorSingletonScene<LevelCharacterManager>.HasInstance 
                && WelrinorSingletonScene<LevelCharacterManager>.Instance.selectedBabyBird.me != RescueBirdTheme.None)
			return WelrinorSingletonScene<LevelCharacterManager>.Instance.selectedBabyBird.me.ToString();
		else
			return RescueBirdTheme.FlyAway_Bird_Purple.ToString();
	}

	void Refresh()
	{
	}
}
