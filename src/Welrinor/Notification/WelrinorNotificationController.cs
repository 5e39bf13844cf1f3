/*
 * Cancels local notifications, one by id or all, in the list WelrinorLocalNotificationManager keeps.
 */
namespace Welrinor.Notification
{
	/// <summary>
	/// Welrinor notification controller.
	/// </summary>
	public class WelrinorNotificationController : WelrinorSingleton<WelrinorNotificationController>
	{
		public void CancelLocalNotification(int id)
		{
			WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.Cancel(id);
		}

		public void CancelAllLocalNotifications()
		{
			WelrinorSingleton<WelrinorLocalNotificationManager>.Instance.CancelAll();
		}
	}
}
