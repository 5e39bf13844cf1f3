using System.Reflection;
using Facebook.Unity;

namespace Social;

/// <summary>
/// Social and service tests start the game as the start does. Each test is a new process on a device: CoinManager's
/// static quit flag (set when the previous test's objects were destroyed) is cleared, and Facebook's sign-in, which
/// lives outside the app, is signed out after.
/// </summary>
public abstract class SocialTest : GameTest
{
	protected SocialTest()
	{
		typeof(CoinManager).GetField("applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
	}

	public override void Dispose()
	{
		if (FB.IsLoggedIn) SPFacebook.Instance.Logout();
		base.Dispose();
	}
}
