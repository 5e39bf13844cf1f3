using System.Collections.Generic;
using UnityEngine;
using Welrinor;

/// <summary>
/// Remembers, for this run of the app, the levels whose bonus flying bird was already hit, so it
/// shows once per level.
/// </summary>
public class GameSceneLoader : WelrinorSingletonSafe<GameSceneLoader>
{
	readonly HashSet<int> birdHitLevels = new HashSet<int>();

	public bool IsBirdHit(int level)
	{
		return birdHitLevels.Contains(level);
	}

	public void BirdHit()
	{
		birdHitLevels.Add(GlobalData.GetCurrentLevel());
	}
}
