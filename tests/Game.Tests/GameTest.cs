using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine (no objects, time 0, no input) and a fresh data folder, so each test
/// starts as a new install. Boot() starts the game as `dotnet run --project start` does.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string DataDir;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		DataDir = Directory.CreateTempSubdirectory("game-test").FullName;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Engine.Reset();
		ResetStatics();
		DropStaleHandlers();
		InputState.Clear();
		Console.SetOut(log);
	}

	/// <summary>
	/// As in a new process: the singletons' static quit flags are cleared and the game logs everything.
	/// </summary>
	static void ResetStatics()
	{
		WelrinorLog.SetLoggingLevel(WelrinorLog.LoggingLevel.All);
		foreach (var t in typeof(AppConfig).Assembly.GetTypes())
			for (var b = t; b != null && !b.ContainsGenericParameters; b = b.BaseType)
				b.GetField("applicationIsQuitting", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, false);
		// The level data loads afresh, no won level's stars wait for the tourney, prices are unadjusted until the map loads.
		GlobalData.DataLoaded = false;
		GlobalData.PreviousLevelNewStar = -1;
		GlobalData.PreviousLevelStarPosted = false;
		typeof(AppConfig).GetField("_configAdjustFactor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1f);
	}

	/// <summary>
	/// As in a new process: handlers that destroyed objects of earlier tests left on static events are dropped.
	/// </summary>
	protected static void DropStaleHandlers()
	{
		var fields = new[] { typeof(GameHost).Assembly, typeof(AppConfig).Assembly, typeof(Engine).Assembly }
			.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsInitOnly && !f.IsLiteral);
		foreach (var field in fields)
			if (field.GetValue(null) is Delegate d)
				field.SetValue(null, d.GetInvocationList().Where(h => h.Target is UnityEngine.Object o && o == null).Aggregate(d, Delegate.Remove));
	}

	/// <summary>The tester tool unlocks the levels up to n and opens the map.</summary>
	protected void TesterUnlockTill(int n) => Run("add TestLevels", "gui ^", "wait 0.1", "type 1 " + n, "gui Unlock Till", "wait 14");

	/// <summary>Registers the start's scenes and loads scene 0, as the start does.</summary>
	protected void Boot() => GameHost.Boot();

	/// <summary>Runs start commands (wait, scene, click, call, show ...) and returns what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (var c in commands) GameHost.Execute(c, log);
		return log.ToString().Substring(from);
	}

	/// <summary>Everything the game logged so far.</summary>
	protected string Log => log.ToString();

	public virtual void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
