using System.Reflection;

namespace UI;

/// <summary>
/// UI tests start the game as the start does. Each test is a new process on a device: the singletons' static quit
/// flags (set by a quit, or by CoinManager when an engine reset destroys it) are cleared before and after.
/// </summary>
public abstract class UITest : GameTest
{
	protected UITest() => ClearQuitFlags();

	public override void Dispose()
	{
		base.Dispose();
		ClearQuitFlags();
	}

	static void ClearQuitFlags()
	{
		foreach (var t in typeof(AppManager).Assembly.GetTypes())
			for (var b = t; b != null && !b.ContainsGenericParameters; b = b.BaseType)
				b.GetField("applicationIsQuitting", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, false);
	}
}
