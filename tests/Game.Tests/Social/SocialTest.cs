using System;
using System.Threading;
using UnityEngine.Host;

namespace Social;

/// <summary>
/// Social and service tests start the game as the flow tests do (fresh statics). Firebase's "initialized" flag is a
/// static too: left set by an earlier test, Firebase's managers (remote config, dynamic links) would never start.
/// </summary>
public abstract class SocialTest : Flow.FlowTest
{
	protected SocialTest()
	{
		ValbeNex.ValbeNex.IsAvailable = ValbeNex.ValbeNex.isInitialized = false;
	}

	/// <summary>Runs frames until done: Firebase answers on worker threads, in real time, while game time runs fast.</summary>
	protected static bool Until(Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++)
		{
			Engine.Run(0.1f);
			Thread.Sleep(5);
		}
		return done();
	}
}
