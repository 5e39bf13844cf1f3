/*
 * Reports sign-ins to analytics: a Facebook login and a native game-services login each send
 * one event.
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor login reporter.
	/// </summary>
	public class WelrinorLoginReporter : WelrinorSingleton<WelrinorLoginReporter>
	{
		public void ReportFbLogin()
		{
			WelrinorGoogleAnalytics.Instance.SendEventHit("Login", "Facebook");
		}

		public void ReportNativeLogin()
		{
			WelrinorGoogleAnalytics.Instance.SendEventHit("Login", "Native");
		}
	}
}
