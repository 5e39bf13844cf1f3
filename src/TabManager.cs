/*
 * Runs a carousel over the entries of one tab at a time (characters, rescue birds, enemies or
 * animals), each kept in a fixed order array. Next and Prev move one shared index by one and call
 * Show. Show hides the lock, select and selected markers, wraps the index into the current tab's
 * array and passes that entry to the matching Set overload. Each Set writes the name, asks
 * UnlockManager whether the entry is unlocked, turns on the lock panel or a marker, and has
 * CharactersUI show or close the entry. SelectClicked applies the current character or enemy
 * through BubbleThemeManager and redraws.
 */
using System;
using Google2u;
using Welrinor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Obsolete("Is it being used?")]
public class TabManager : MonoBehaviour
{
	/// <summary>
	/// Sprites for the lock image, one per playable character; GetSprite maps each theme to its
	/// field.
	/// </summary>
	[Serializable]
	public class CharacterLockedIcons
	{
		public Sprite bear;
		public Sprite cat;
		public Sprite fox;
		public Sprite rabbit;
		public Sprite squirrel;
		public Sprite raccoon;
	}

	public enum TabType
	{
		NONE,
		CHARACTER,
		BABY_BIRD,
		DRAGON,
		ANIMALS
	}

	public TextMeshProUGUI tabText;

	public Image lockedImg;

	public WelrinorText nameText;

	public WelrinorText lockDesc;

	public GameObject lockObj;

	public GameObject selectObj;

	public GameObject selectedObj;

	public CharacterLockedIcons characterLockedIcon;

	public TabType selectedTab;

	/// <summary>
	/// Shared by all four tabs, so after selectedTab changes the next Show wraps it into the new
	/// array, e.g. 7 in the bird order becomes (7+6)%6 = 1 for the enemy order.
	/// </summary>
	private int index;

	private TabButton[] tabButtons;

	private CharacterTheme[] characterOrder = new CharacterTheme[7]
	{
		CharacterTheme.Random,
		CharacterTheme.PlrCharacter_1,
		CharacterTheme.PlrCharacter_5,
		CharacterTheme.PlrCharacter_3,
		CharacterTheme.PlrCharacter_4,
		CharacterTheme.PlrCharacter_2,
		CharacterTheme.PlrCharacter_6
	};

	private RescueBirdTheme[] babyBirdOrder = new RescueBirdTheme[8]
	{
		RescueBirdTheme.FlyAway_Bird_Pink,
		RescueBirdTheme.Attacking_Bird_First,
		RescueBirdTheme.FlyAway_Bird_Blue,
		RescueBirdTheme.FlyAway_Bird_Green,
		RescueBirdTheme.FlyAway_Bird_Yellow,
		RescueBirdTheme.Attacking_Bird_Second,
		RescueBirdTheme.FlyAway_Bird_Purple,
		RescueBirdTheme.FlyAway_Bird_Red
	};

	private EnemyTheme[] dragonOrder = new EnemyTheme[6]
	{
		EnemyTheme.Random,
		EnemyTheme.Minion_First,
		EnemyTheme.Minion_Second,
		EnemyTheme.Minion_Third,
		EnemyTheme.MiniBoss,
		EnemyTheme.Boss
	};

	private Animals[] animalsOrder = new Animals[8]
	{
		Animals.AniObsolete3,
		Animals.Bg_Creature_2,
		Animals.AniObsolete4,
		Animals.Bg_Creature_1,
		Animals.AniObsolete1,
		Animals.AniObsolete2,
		Animals.Bg_Creature_3,
		Animals.Bg_Creature_4
	};

	public static string GetName(TabType tabType)
	{
		// Only the character tab has a localized name; any other value logs an error and yields an
		// empty string.
		if (tabType != TabType.CHARACTER)
		{
			Debug.LogError("Invalid tab: " + tabType);
			return string.Empty;
		}
		return TextStrings.Get(Google2u.Localization.rowIds.ID_CHARACTER);
	}

	public void Next()
	{
		index++;
		Show();
	}

	public void Prev()
	{
		index--;
		Show();
	}

	private void Show()
	{
		// All three markers are hidden first, so each Set only turns on the one that applies.
		lockObj.SetActive(false);
		selectedObj.SetActive(false);
		selectObj.SetActive(false);
		if (selectedTab == TabType.CHARACTER)
		{
			// Adding the length before the modulo wraps a step past either end: with 7 entries, -1
			// gives (-1+7)%7 = 6 and 7 gives 0.
			index = (index + characterOrder.Length) % characterOrder.Length;
			Set(characterOrder[index]);
		}
		else if (selectedTab == TabType.BABY_BIRD)
		{
			index = (index + babyBirdOrder.Length) % babyBirdOrder.Length;
			Set(babyBirdOrder[index]);
		}
		else if (selectedTab == TabType.DRAGON)
		{
			index = (index + dragonOrder.Length) % dragonOrder.Length;
			Set(dragonOrder[index]);
		}
		else if (selectedTab == TabType.ANIMALS)
		{
			index = (index + animalsOrder.Length) % animalsOrder.Length;
			Set(animalsOrder[index]);
		}
	}

	/// <summary>
	/// Unlocked characters hide the lock sprite, get the select marker and are shown; locked ones
	/// close every character view and show the lock sprite and level text instead.
	/// </summary>
	private void Set(CharacterTheme myTheme)
	{
		nameText.Set(myTheme.GetName());
		if (UnlockManager.Instance.IsUnlocked(myTheme))
		{
			lockedImg.gameObject.SetActive(false);
			selectObj.SetActive(true);
			CharactersUI.Instance.Show(myTheme, false);
			return;
		}
		WelrinorSingletonSafe<CharactersUI>.Instance.CloseAll();
		lockObj.SetActive(true);
		lockedImg.sprite = GetSprite(myTheme);
		lockedImg.gameObject.SetActive(true);
		// The level label is written alone first and is replaced by the label, a space and the
		// required level when the unlock map has an entry, e.g. an entry of 12 appends " 12".
		lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
		if (WelrinorSingleton<UnlockManager>.HasInstance && UnlockManager.Instance.characterThemeUnlockMap != null && UnlockManager.Instance.characterThemeUnlockMap.ContainsKey(myTheme))
		{
			lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.characterThemeUnlockMap[myTheme]);
		}
	}

	private Sprite GetSprite(CharacterTheme me)
	{
		switch (me)
		{
		case CharacterTheme.PlrCharacter_1:
			return characterLockedIcon.fox;
		case CharacterTheme.PlrCharacter_2:
			return characterLockedIcon.squirrel;
		case CharacterTheme.PlrCharacter_3:
			return characterLockedIcon.rabbit;
		case CharacterTheme.PlrCharacter_4:
			return characterLockedIcon.bear;
		case CharacterTheme.PlrCharacter_5:
			return characterLockedIcon.cat;
		case CharacterTheme.PlrCharacter_6:
			return characterLockedIcon.raccoon;
		// Any theme outside the six player characters, such as Random, logs an error and falls
		// back to the fox sprite.
		default:
			WelrinorLog.Error("TabManager: Unlock Character: " + me, null);
			return characterLockedIcon.fox;
		}
	}

	/// <summary>
	/// Birds get the lock panel when locked but no marker when unlocked, and SelectClicked has no
	/// bird case; the bird is shown either way.
	/// </summary>
	private void Set(RescueBirdTheme myTheme)
	{
		nameText.Set(myTheme.GetName());
		if (!UnlockManager.Instance.IsUnlocked(myTheme))
		{
			lockObj.SetActive(true);
			lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
			if (WelrinorSingleton<UnlockManager>.HasInstance && UnlockManager.Instance.babyBirdThemeUnlockMap != null && UnlockManager.Instance.babyBirdThemeUnlockMap.ContainsKey(myTheme))
			{
				lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.babyBirdThemeUnlockMap[myTheme]);
			}
		}
		CharactersUI.Instance.Show(myTheme);
	}

	private void Set(EnemyTheme myTheme)
	{
		nameText.Set(myTheme.GetName());
		if (!UnlockManager.Instance.IsUnlocked(myTheme))
		{
			lockObj.SetActive(true);
			lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
			if (WelrinorSingleton<UnlockManager>.HasInstance && UnlockManager.Instance.dragonThemeUnlockMap != null && UnlockManager.Instance.dragonThemeUnlockMap.ContainsKey(myTheme))
			{
				lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.dragonThemeUnlockMap[myTheme]);
			}
		}
		else if (myTheme == BubbleThemeManager.Instance.dragTheme)
		{
			selectedObj.SetActive(true);
		}
		else
		{
			selectObj.SetActive(true);
		}
		CharactersUI.Instance.Show(myTheme);
	}

	private void Set(Animals myTheme)
	{
		nameText.Set(myTheme.GetName());
		if (!UnlockManager.Instance.IsUnlocked(myTheme))
		{
			lockObj.SetActive(true);
			lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
			if (WelrinorSingleton<UnlockManager>.HasInstance && UnlockManager.Instance.animalUnlockMap != null && UnlockManager.Instance.animalUnlockMap.ContainsKey(myTheme))
			{
				lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.animalUnlockMap[myTheme]);
			}
		}
		CharactersUI.Instance.Show(myTheme);
	}

	public void SelectClicked()
	{
		if (selectedTab == TabType.CHARACTER)
		{
			BubbleThemeManager.Instance.SetTheme(characterOrder[index]);
		}
		else if (selectedTab == TabType.DRAGON)
		{
			BubbleThemeManager.Instance.SetTheme(dragonOrder[index]);
		}
		else
		{
			WelrinorLog.Error("Unknown tab: " + selectedTab + " pressing select button", null);
		}
		// Show runs afterwards so the markers are redrawn from the theme state that SetTheme left.
		Show();
	}

	public void Close()
	{
		CharactersUI.Instance.CloseAll();
	}
}
