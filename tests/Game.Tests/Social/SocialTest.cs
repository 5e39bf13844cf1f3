using System;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine.Host;

namespace Social;

/// <summary>
/// Social and service tests start the game as the flow tests do (fresh statics). Two more statics start clear in a new
/// process: Firebase's "initialized" flag (left set, Firebase's managers never start) and DownloadImage's "downloading"
/// flag (left set by a download an earlier test cut off, every image waits 10 s).
/// </summary>
public abstract class SocialTest : Flow.FlowTest
{
	protected SocialTest()
	{
		ValbeNex.ValbeNex.IsAvailable = ValbeNex.ValbeNex.isInitialized = false;
		typeof(Welrinor.DownloadImage).GetField("isDownloading", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_PROFILE", null);
		base.Dispose();
	}

	/// <summary>The app is killed and another install starts on the same game server: the data folder NAME under this
	/// test's (null: this test's own), signing in as the local test profile PROFILE (null: the default one).</summary>
	protected void OtherInstall(string name, string profile) => Restart(() =>
	{
		DropStaleHandlers();
		string dir = name == null ? DataDir : Directory.CreateDirectory(Path.Combine(DataDir, name)).FullName;
		if (!File.Exists(Path.Combine(dir, "server.json"))) File.CreateSymbolicLink(Path.Combine(dir, "server.json"), Path.Combine(DataDir, "server.json"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Environment.SetEnvironmentVariable("GAME_PROFILE", profile);
	});

	/// <summary>Runs frames until done: a task the game continued outside a frame (a test's direct call) finishes on a worker thread, in real time.</summary>
	internal static bool Until(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
		{
			Engine.Run(0.1f);
			Thread.Sleep(5);
		}
		return done();
	}
}
