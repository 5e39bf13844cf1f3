/*
 * A singleton panel holding display items for baby birds, characters, dragons and animals. Awake
 * collects these items from its children, inactive ones included, and then hides them all. Each
 * Show overload first hides every item and the random-character display through CloseAll, then
 * activates the first item whose me matches, or logs an error when none does. Characters are
 * handled differently: the Random theme passes all character items to the random display, and a
 * matching character item gets its own Show call with the theme-UI flag instead of plain
 * activation.
 */
using System;
using Welrinor;
using UnityEngine;

public class CharactersUI : WelrinorSingletonSafe<CharactersUI>
{
	public BabyBirdThemeDisplayItem[] myBabyBirds;

	public CharacterThemeDisplayItem[] mycharacters;

	public DragonThemeDisplayItem[] myDragons;

	public AnimalItem[] myAnimals;

	public RandomCharacterThemeDisplay randomChar;

	private void Awake()
	{
		base.Awake();
		this.myBabyBirds = base.GetComponentsInChildren<BabyBirdThemeDisplayItem>(true);
		this.mycharacters = base.GetComponentsInChildren<CharacterThemeDisplayItem>(true);
		this.myDragons = base.GetComponentsInChildren<DragonThemeDisplayItem>(true);
		this.myAnimals = base.GetComponentsInChildren<AnimalItem>(true);
		// The panel starts with every item hidden.
		this.CloseAll();
	}

	public void CloseAll()
	{
		// The loops use the arrays filled in Awake. GetComponentsInChildren returns an empty array
		// rather than null, so a category with no items is simply skipped.
		this.randomChar.gameObject.SetActive(false);
		BabyBirdThemeDisplayItem[] babyBirdThemeDisplayItem = this.myBabyBirds;
		for (int i = 0; i < babyBirdThemeDisplayItem.Length; i++)
		{
			babyBirdThemeDisplayItem[i].gameObject.SetActive(false);
		}
		CharacterThemeDisplayItem[] characterThemeDisplayItem = this.mycharacters;
		for (int j = 0; j < characterThemeDisplayItem.Length; j++)
		{
			characterThemeDisplayItem[j].gameObject.SetActive(false);
		}
		DragonThemeDisplayItem[] dragonThemeDisplayItem = this.myDragons;
		for (int k = 0; k < dragonThemeDisplayItem.Length; k++)
		{
			dragonThemeDisplayItem[k].gameObject.SetActive(false);
		}
		AnimalItem[] animalItem = this.myAnimals;
		for (int l = 0; l < animalItem.Length; l++)
		{
			animalItem[l].gameObject.SetActive(false);
		}
	}

	public void Show(RescueBirdTheme me)
	{
		this.CloseAll();
		BabyBirdThemeDisplayItem[] array = this.myBabyBirds;
		for (int i = 0; i < array.Length; i++)
		{
			BabyBirdThemeDisplayItem babyBirdThemeDisplayItem = array[i];
			// Only the first match is shown, and any later item with the same me stays hidden.
			if (babyBirdThemeDisplayItem != null && babyBirdThemeDisplayItem.me == me)
			{
				babyBirdThemeDisplayItem.gameObject.SetActive(true);
				return;
			}
		}
		// Reached only when no child item matches, for example when a theme has no display item
		// under this panel.
		WelrinorLog.Error("No char found: " + me, null);
	}

	public void Show(CharacterTheme me, bool isThemeUI = false)
	{
		this.CloseAll();
		if (me == CharacterTheme.Random)
		{
			// The Random theme is handled by passing every character item to the random display's
			// Refresh, and no single item is matched.
			this.randomChar.Refresh(this.mycharacters);
			return;
		}
		CharacterThemeDisplayItem[] array = this.mycharacters;
		for (int i = 0; i < array.Length; i++)
		{
			CharacterThemeDisplayItem characterThemeDisplayItem = array[i];
			if (characterThemeDisplayItem != null && characterThemeDisplayItem.me == me)
			{
				characterThemeDisplayItem.Show(isThemeUI);
				return;
			}
		}
		WelrinorLog.Error("No char found: " + me, null);
	}

	public void Show(EnemyTheme me)
	{
		this.CloseAll();
		DragonThemeDisplayItem[] array = this.myDragons;
		for (int i = 0; i < array.Length; i++)
		{
			DragonThemeDisplayItem dragonThemeDisplayItem = array[i];
			if (dragonThemeDisplayItem != null && dragonThemeDisplayItem.me == me)
			{
				dragonThemeDisplayItem.gameObject.SetActive(true);
				return;
			}
		}
		WelrinorLog.Error("No char found: " + me, null);
	}

	public void Show(Animals me)
	{
		this.CloseAll();
		AnimalItem[] array = this.myAnimals;
		for (int i = 0; i < array.Length; i++)
		{
			AnimalItem animalItem = array[i];
			if (animalItem != null && animalItem.me == me)
			{
				animalItem.gameObject.SetActive(true);
				return;
			}
		}
		WelrinorLog.Error("No char found: " + me, null);
	}
}
