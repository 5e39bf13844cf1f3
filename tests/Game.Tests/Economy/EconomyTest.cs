using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Firebase.RemoteConfig;
using UnityEngine.Host;
using ValbeNex;

namespace Economy;

/// <summary>Economy tests start the game as the flow tests do (the start's scenes, fresh statics) and add the map and remote config.</summary>
public abstract class EconomyTest : Flow.FlowTest
{
	bool remoteSet;
	Action<UM_PurchaseResult> paid;
	int sold;

	/// <summary>The level map, as the menu's Play opens it for a returning player.</summary>
	protected void OpenMap() => Run("scene 3", "wait 2");

	/// <summary>The operators' file NAME in the data folder (server.json, remoteconfig.json), written while the game is not running.</summary>
	protected void Operator(string name, string json) => File.WriteAllText(Path.Combine(DataDir, name), json);

	/// <summary>Remote config answers these values (over the game's defaults) once Firebase is up.</summary>
	protected void RemoteConfig(params (string key, object value)[] values)
	{
		for (int i = 0; i < 500 && !ValbeNex.ValbeNex.IsEnabled(); i++) { Thread.Sleep(2); Engine.Step(); }
		var all = new Dictionary<string, object>(ValbeNexConfig.defaultConfigValues);
		foreach (var (key, value) in values) all[key] = value;
		FirebaseRemoteConfig.SetDefaults(all);
		remoteSet = true;
	}

	/// <summary>Tests only: the store stand-in answers paid (a new transaction; its receipt known to the server unless forged) until the test ends;
	/// the billing handlers of earlier tests' games are dropped, as in a new process.</summary>
	protected void StorePays(bool forged = false)
	{
		var issue = typeof(ServerStandIn.GameServer).GetMethod("IssuedReceipt", BindingFlags.Static | BindingFlags.NonPublic);
		paid = r => { r.isSuccess = true; r.TransactionId = "GPA.test" + ++sold; if (!forged) issue.Invoke(null, new object[] { r.TransactionId }); };
		var field = typeof(UM_InAppClient).GetField(nameof(UM_InAppClient.OnPurchaseFinished), BindingFlags.Instance | BindingFlags.NonPublic);
		var live = ((Delegate)field.GetValue(UM_InAppPurchaseManager.Client)).GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o && o == null));
		field.SetValue(UM_InAppPurchaseManager.Client, Delegate.Combine(live.Prepend(paid).ToArray()));
	}

	public override void Dispose()
	{
		if (remoteSet) FirebaseRemoteConfig.SetDefaults(ValbeNexConfig.defaultConfigValues);
		if (paid != null) UM_InAppPurchaseManager.Client.OnPurchaseFinished -= paid;
		base.Dispose();
	}
}
