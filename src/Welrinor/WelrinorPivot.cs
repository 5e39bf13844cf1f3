/*
 * The point a popup opens from: the middle, a corner or an edge centre of the screen. None means
 * the popup's own default (see the IsNone and ToVector2 extensions).
 */
namespace Welrinor
{
	/// <summary>
	/// Welrinor pivot.
	/// </summary>
	public enum WelrinorPivot
	{
		None,
		Middle,
		TopLeft,
		TopCenter,
		TopRight,
		BottomLeft,
		BottomCenter,
		BottomRight,
	}
}
