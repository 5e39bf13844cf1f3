using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Firebase.RemoteConfig;
using UnityEngine.Host;
using ValbeNex;

namespace Economy;

/// <summary>
/// Economy tests start the game as the start does (scene 0: AppManager and the first-scene prefabs).
/// CoinManager's OnDestroy sets its static quit flag when an engine reset destroys it; a new process
/// starts with it clear, so it is cleared before each start.
/// </summary>
public abstract class EconomyTest : GameTest
{
	bool remoteSet;

	protected void StartGame()
	{
		typeof(CoinManager).GetField("applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Boot();
		Run("wait 1");
	}

	/// <summary>The level map, as the menu's Play opens it for a returning player.</summary>
	protected void OpenMap() => Run("scene 3", "wait 2");

	/// <summary>The app goes to the background (singletons save), is killed and started again.</summary>
	protected void Restart()
	{
		Engine.Pause(true);
		Engine.Reset();
		StartGame();
	}

	/// <summary>Remote config answers these values (over the game's defaults) once Firebase is up.</summary>
	protected void RemoteConfig(params (string key, object value)[] values)
	{
		for (int i = 0; i < 500 && !ValbeNex.ValbeNex.IsEnabled(); i++) { Thread.Sleep(2); Engine.Step(); }
		var all = new Dictionary<string, object>(ValbeNexConfig.defaultConfigValues);
		foreach (var (key, value) in values) all[key] = value;
		FirebaseRemoteConfig.SetDefaults(all);
		remoteSet = true;
	}

	public override void Dispose()
	{
		if (remoteSet) FirebaseRemoteConfig.SetDefaults(ValbeNexConfig.defaultConfigValues);
		base.Dispose();
	}
}
