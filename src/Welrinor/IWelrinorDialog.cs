/*
 * A shown dialog as its openers see it: they subscribe to hear which button closed it.
 */
using System;

namespace Welrinor
{
	/// <summary>
	/// Welrinor dialog handle.
	/// </summary>
	public interface IWelrinorDialog
	{
		/// <summary>
		/// Adds a listener that gets the pressed button's text (empty when dismissed).
		/// </summary>
		void SubscribeClosed(Action<string> onClosed);
	}
}
