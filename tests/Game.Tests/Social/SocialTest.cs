using System;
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

	/// <summary>Runs frames until done: Firebase answers on worker threads, in real time, while game time runs fast.</summary>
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
