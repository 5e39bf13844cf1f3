/*
 * Debug buttons on the right edge that open the unlock and photo popups. Photo sits at mid-height,
 * Witches and Animals one and two rows above it, and BabyBird and Dragon one and two rows below.
 * Each unlock button picks a random value from a fixed list and passes it to the UnlockUI
 * singleton with a Middle pivot.
 */
using UnityEngine;
using Welrinor;

public class TestUnlockUI : MonoBehaviour {
	
	void OnGUI ()
	{
		int yOffset = Screen.height / 2;
		// Rows are 100 pixels apart while each button is 50 tall, leaving a 50-pixel gap. On a
		// 1000-pixel-high screen the rows sit at y = 300, 400, 500, 600 and 700.
		int buttonHeight = 100;
		if(GUI.Button(new Rect(Screen.width - 100, (yOffset), 80, 50), "Photo"))
		{
			WelrinorSingletonSafe<PhotoUI>.Instance.Show(true);
		}

		if(GUI.Button(new Rect(Screen.width - 100, (yOffset - buttonHeight), 80, 50), "Witches"))
		{
			// The list includes CharacterTheme.Random, so the popup can be asked to unlock that
			// value as well.
			CharacterTheme characterTheme = WelrinorRandom.pickRandom(new CharacterTheme[]{CharacterTheme.Random,
                    CharacterTheme.PlrCharacter_4,
                    CharacterTheme.PlrCharacter_5,
                    CharacterTheme.PlrCharacter_3,
                    CharacterTheme.PlrCharacter_1,
                    CharacterTheme.PlrCharacter_2,
                    CharacterTheme.PlrCharacter_6});
            Debug.Log("Unlocking character theme" + characterTheme);

            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockCharacterTheme(characterTheme, WelrinorPivot.Middle);
		}

        if (GUI.Button(new Rect(Screen.width - 100, (yOffset + buttonHeight), 80, 50), "BabyBird"))
		{
            // Every listed bird value, including those named Obsolete and the attacking ones, is a
            // possible pick.
            RescueBirdTheme babyBirdTheme = WelrinorRandom.pickRandom(new RescueBirdTheme[]{ 
                    RescueBirdTheme.FlyAway_Bird_Green,
                    RescueBirdTheme.FlyAway_Bird_Pink,
                    RescueBirdTheme.FlyAway_Bird_Purple,
                    RescueBirdTheme.FlyAway_Bird_Red,
                    RescueBirdTheme.FlyAway_Bird_Blue,
                    RescueBirdTheme.Bird_DarkGreen_Obsolete,
                    RescueBirdTheme.Bird_LightGreen_Obsolete,
                    RescueBirdTheme.FlyAway_Bird_Yellow,
                    RescueBirdTheme.Attacking_Bird_First,
                    RescueBirdTheme.Attacking_Bird_Second});
            Debug.Log("Unlocking flying bird: " + babyBirdTheme);

            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockBabyBirdTheme(babyBirdTheme, WelrinorPivot.Middle);
		}

        if (GUI.Button(new Rect(Screen.width - 100, (yOffset + 2*buttonHeight), 80, 50), "Dragon"))
		{
            EnemyTheme dragonTheme = WelrinorRandom.pickRandom(new EnemyTheme[]{
                    EnemyTheme.Minion_First,
                    EnemyTheme.Minion_Second,
                    EnemyTheme.Minion_Third,
                    EnemyTheme.MiniBoss,
                    EnemyTheme.Boss});
            Debug.Log("Unlocking Dragon: " + dragonTheme);

            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockDragonTheme(dragonTheme, WelrinorPivot.Middle);
		}

        if (GUI.Button(new Rect(Screen.width - 100, (yOffset - 2 * buttonHeight), 80, 50), "Animals"))
		{
            // Unlike the other unlock buttons, the chosen animal is not logged.
            WelrinorSingletonSafe<UnlockUI>.Instance.UnlockAnimal(WelrinorRandom.pickRandom(new Animals[]{
                    Animals.Bg_Creature_2,
                    Animals.Bg_Creature_1,
                    Animals.Bg_Creature_4,
                    Animals.Bg_Creature_3}), WelrinorPivot.Middle);
		}
	}

}
