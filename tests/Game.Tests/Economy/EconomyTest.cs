using System.Collections.Generic;
using System.Threading;
using Firebase.RemoteConfig;
using UnityEngine.Host;
using ValbeNex;

namespace Economy;

/// <summary>Economy tests start the game as the flow tests do (the start's scenes, fresh statics) and add the map and remote config.</summary>
public abstract class EconomyTest : Flow.FlowTest
{
	bool remoteSet;

	/// <summary>The level map, as the menu's Play opens it for a returning player.</summary>
	protected void OpenMap() => Run("scene 3", "wait 2");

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
