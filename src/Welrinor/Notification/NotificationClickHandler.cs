/*
 * What a tap on a local notification does in the game. Only the plain open is used so far.
 */
namespace Welrinor.Notification
{
	/// <summary>
	/// Notification click handling.
	/// </summary>
	public static class NotificationClickHandler
	{
		/// <summary>
		/// The in-game action of a notification tap.
		/// </summary>
		public enum Action
		{
			None,
		}
	}
}
