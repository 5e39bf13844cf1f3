/*
 * An Image whose sprite is set through Set; subclasses such as ImageBlinker swap it over time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	/// <summary>
	/// Welrinor image.
	/// </summary>
	public class WelrinorImage : MonoBehaviour
	{
		private Image image;

		/// <summary>
		/// Shows this sprite.
		/// </summary>
		public void Set(Sprite sprite)
		{
			if (image == null)
			{
				image = GetComponent<Image>();
			}
			if (image != null)
			{
				image.sprite = sprite;
			}
		}
	}
}
