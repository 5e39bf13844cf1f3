using System.Collections.Generic;
using System.Threading;
using Firebase.RemoteConfig;
using UnityEngine.Host;
using ValbeNex;

namespace Meta;

/// <summary>Meta-feature tests start the game as the start does, at a given highest unlocked level.</summary>
public abstract class MetaTest : GameTest
{
	bool remoteSet;

	protected void StartGame(int level = 1)
	{
		if (level > 1) LevelPlayerPrefs.SetMaxUnlockedLevel(level);
		Boot();
	}

	/// <summary>The app goes to the background (singletons save), is killed (whileKilled runs) and started again.</summary>
	protected void Restart(System.Action whileKilled = null)
	{
		Engine.Pause(true);
		whileKilled?.Invoke();
		Engine.Reset();
		Boot();
	}

	/// <summary>Remote config answers these values (over the game's defaults) once Firebase is up.</summary>
	protected void RemoteConfig(string key, object value)
	{
		for (int i = 0; i < 500 && !ValbeNex.ValbeNex.IsEnabled(); i++) { Thread.Sleep(2); Engine.Step(); }
		FirebaseRemoteConfig.SetDefaults(new Dictionary<string, object>(ValbeNexConfig.defaultConfigValues) { [key] = value });
		remoteSet = true;
	}

	public override void Dispose()
	{
		if (remoteSet) FirebaseRemoteConfig.SetDefaults(ValbeNexConfig.defaultConfigValues);
		base.Dispose();
	}
}
