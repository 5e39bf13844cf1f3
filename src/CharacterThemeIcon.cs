/*
 * Keeps an Image showing the current character theme's icon. It refreshes on every enable and on
 * every ThemeChanged event while enabled, and removes the handler before adding it so only one
 * subscription exists.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CharacterThemeIcon : MonoBehaviour
{
	private Image iconImg;

	private void Awake()
	{
		this.iconImg = base.GetComponent<Image>();
	}

	private void OnEnable()
	{
		this.UpdateCharacterIcon();
		BubbleThemeManager.ThemeChanged -= this.UpdateCharacterIcon;
		BubbleThemeManager.ThemeChanged += this.UpdateCharacterIcon;
	}

	private void OnDisable()
	{
		BubbleThemeManager.ThemeChanged -= this.UpdateCharacterIcon;
	}

	private void UpdateCharacterIcon()
	{
		CharacterTheme charTheme = WelrinorSingleton<BubbleThemeManager>.Instance.charTheme;
		// The Random theme shows the icon of a randomly chosen unlocked character, which is
		// rerolled on each refresh.
		if (charTheme == CharacterTheme.Random)
		{
			this.iconImg.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetCharacterIcon(WelrinorSingleton<UnlockManager>.Instance.GetRandomUnlockedCharacter());
		}
		else
		{
			this.iconImg.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetCharacterIcon(charTheme);
		}
	}
}
