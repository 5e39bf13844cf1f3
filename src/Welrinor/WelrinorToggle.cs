/*
 * An on/off switch drawn with two sprites: a click on its Button flips it through SetToggle, which
 * subclasses override to store the value. Subclasses that declare OnEnable call the base one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Welrinor
{
	/// <summary>
	/// Welrinor toggle.
	/// </summary>
	public class WelrinorToggle : MonoBehaviour
	{
		public Sprite on;
		public Sprite off;
		public Image img;

		private bool isOn;
		private Button button;

		protected void OnEnable()
		{
			if (img == null)
			{
				img = GetComponent<Image>();
			}
			button = GetComponent<Button>();
			if (button != null)
			{
				button.onClick.RemoveListener(Flip);
				button.onClick.AddListener(Flip);
			}
		}

		protected void OnDisable()
		{
			if (button != null)
			{
				button.onClick.RemoveListener(Flip);
			}
		}

		private void Flip()
		{
			SetToggle(!isOn);
		}

		/// <summary>
		/// Sets the switch and its sprite.
		/// </summary>
		public virtual void SetToggle(bool value)
		{
			isOn = value;
			if (img != null)
			{
				img.sprite = value ? on : off;
			}
		}
	}
}
