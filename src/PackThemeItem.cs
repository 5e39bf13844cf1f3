/*
 * Themes an Image for a seasonal pack type, either by tinting it or by swapping in an override
 * sprite, using per-theme values set in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackThemeItem : MonoBehaviour {

	public Sprite welcome, premium, christmas, independence;

	public bool isColor;
	public Color welcomeCol=Color.white;
	public Color premiumCol = Color.white;
	public Color christmasCol=Color.white;
	public Color independenceCol=Color.white;

	public void SetTheme(SeasonalPackManager.PackType theme)
	{
		if (isColor)
		{
			this.GetComponent<Image>().color = GetColor(theme);
		}
		else
		{
			// The color is reset to white so the override sprite shows untinted.
			this.GetComponent<Image>().color = Color.white;
			this.GetComponent<Image>().overrideSprite = GetSprite(theme);
		}
	}

	Sprite GetSprite(SeasonalPackManager.PackType theme)
	{
		switch (theme)
		{
			case SeasonalPackManager.PackType.WELCOME:
				return welcome;

			case SeasonalPackManager.PackType.PREMIUM:
				return premium;

			case SeasonalPackManager.PackType.CHRISTMAS:
				return christmas;

			case SeasonalPackManager.PackType.INDEPENDENCE:
				return independence;

		}
		// Pack types not listed give null, which leaves the Image's own sprite showing.
		return null;
	}

	Color GetColor(SeasonalPackManager.PackType theme)
	{
		switch (theme)
		{
			case SeasonalPackManager.PackType.WELCOME:
				return welcomeCol;

			case SeasonalPackManager.PackType.PREMIUM:
				return premiumCol;

			case SeasonalPackManager.PackType.CHRISTMAS:
				return christmasCol;

			case SeasonalPackManager.PackType.INDEPENDENCE:
				return independenceCol;

		}
        // Pack types not listed fall back to white, an untinted image.
        return Color.white;
	}

}
