/*
 * Something that reacts to the back key: WelrinorEscape calls Escaped on the last one added.
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor back-key target.
	/// </summary>
	public interface IEscape
	{
		/// <summary>
		/// Called when the back key is pressed while this is the top target.
		/// </summary>
		void Escaped();
	}
}
