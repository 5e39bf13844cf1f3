using System;
using System.IO;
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
		InputState.Clear();
		Console.SetOut(log);
	}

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
