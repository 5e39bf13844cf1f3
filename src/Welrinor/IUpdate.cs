/*
 * A job that WelrinorUpdateManager calls at its own interval instead of every frame.
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor update target.
	/// </summary>
	public interface IUpdate
	{
		/// <summary>
		/// Called once each time the registered interval has passed.
		/// </summary>
		void WelrinorUpdate();
	}
}
