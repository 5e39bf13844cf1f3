using UnityEngine;
using UnityEngine.UI;
using Welrinor;

/// <summary>
/// Placeholder picture: SetNow shows a random sprite of its list on the Image beside it.
/// </summary>
public class RandomImage : MonoBehaviour
{
	public Sprite[] sprites;

	public void SetNow()
	{
		Image image = GetComponent<Image>();
		if (image != null && sprites != null && sprites.Length > 0)
		{
			image.sprite = WelrinorRandom.pickRandom(sprites);
		}
	}
}
