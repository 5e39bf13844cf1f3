/*
 * Scene singleton that decides which player character and which dragon appear in the current
 * level, and spawns rescued baby birds. Awake fills any empty spawner lists from its children,
 * then picks the character and the dragon. Start hides the baby bird prefab and face templates,
 * which serve only as sources for copies. Each pick tries the theme tied to the level's unlock,
 * then the player's preference, then a fixed default. It spawns the matching spawner, frees the
 * others and registers the result with GameplayAnimReporter.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Welrinor;

public class LevelCharacterManager : WelrinorSingletonScene<LevelCharacterManager>
{
    public CharacterItemSpawner[] characters;
    public DragonItemSpawner[] dragons;
    public BabyBirdItem[] babyBirdFaces;
    public BabyBirdController babyBirdPrefab;

    public DragonItem selectedDragon;
    public CharacterItem selectedCharacter;
    public BabyBirdItem selectedBabyBird;

    public Transform[] dragonPath;
    
    /// <summary>
    /// Static entry point; it does nothing when no instance exists in the scene.
    /// </summary>
    public static void SpawnBabyBirdAt(Vector3 pos,RescueBirdTheme theme)
    {
        if (HasInstance)
            Instance.SpawnBabyBirdAtInternal(pos,theme);
    }



    void Awake()
    {
        base.Awake();

        // Inspector values take priority; children, including inactive ones, are searched only
        // when a list is empty.
        if (characters == null || characters.Length == 0)
            characters = GetComponentsInChildren<CharacterItemSpawner>(true);

        if (dragons == null || dragons.Length == 0)
            dragons = GetComponentsInChildren<DragonItemSpawner>(true);
        
        if (babyBirdFaces == null || babyBirdFaces.Length == 0)
            babyBirdFaces = GetComponentsInChildren<BabyBirdItem>(true);

        if (babyBirdPrefab == null)
            babyBirdPrefab = GetComponentInChildren<BabyBirdController>(true);

        // Picks run in Awake, so the selections exist before any Start runs.
        PickCharacter();
        PickDragon();
    }

    void Start()
    {
        babyBirdPrefab.gameObject.SetActive(false);

        foreach (var babyBirdFace in babyBirdFaces)
        {
            babyBirdFace.gameObject.SetActive(false);
        }
    }

    void SpawnBabyBirdAtInternal(Vector3 pos)
    {
        BabyBirdController obj = Instantiate(babyBirdPrefab);
        obj.transform.SetParent(transform, false);
        obj.transform.position = pos;
        obj.gameObject.SetActive(true);
    }

    /// <summary>
    /// Collects the faces whose theme IsDragonBird and picks one at random.
    /// </summary>
    BabyBirdItem PickDragonBird() {
        List<BabyBirdItem> dragonBirds = new List<BabyBirdItem>();
        foreach (BabyBirdItem item in babyBirdFaces) {
            if(item.me.IsDragonBird()) {
                dragonBirds.Add(item);
            }
        }
        return WelrinorRandom.pickRandom(dragonBirds);
    }

    void SpawnBabyBirdAtInternal(Vector3 pos, RescueBirdTheme birdTheme)
    {
        BabyBirdItem item = null;
        // Dragon levels ignore birdTheme and use a random dragon bird; other levels take the first
        // face that matches birdTheme.
        if(GlobalData.IsDragonLevel()) {
            item = PickDragonBird();
        } else {
                foreach (var face in babyBirdFaces)
                {
                    if (face.me == birdTheme)
                    {
                        item = face;
                        break;
                    }
                }
        }
        // Falls back to a random face from all of them and logs the missing theme.
        if (item == null)
        {
            WelrinorLog.Error("No bird found: " + birdTheme);
            item = WelrinorRandom.pickRandom(babyBirdFaces);
        }
        var babyBird = Instantiate(babyBirdPrefab);
        // A copy of the face template is passed, with the requested theme as an int, so the
        // template itself stays in place for later spawns.
        babyBird.InitializeForLevel((Instantiate(item) as BabyBirdItem).GetComponent<BabyBirdItem>(), (int)birdTheme);
        babyBird.transform.SetParent(transform, false);
        babyBird.transform.position = pos;
        babyBird.gameObject.SetActive(true);
    }

    CharacterTheme GetRandomUnlockedCharacter()
    {
        return UnlockManager.Instance.GetRandomUnlockedCharacter();
    }


    EnemyTheme GetRandomUnlockedMinionDragon()
    {
        // Minion_First is always a candidate; Minion_Third and Minion_Second are added only when
        // unlocked.
        List<EnemyTheme> list = new List<EnemyTheme>();
        list.Add(EnemyTheme.Minion_First);
        if (UnlockManager.Instance.IsUnlocked(EnemyTheme.Minion_Third))
        {
            list.Add(EnemyTheme.Minion_Third);
        }
        if (UnlockManager.Instance.IsUnlocked(EnemyTheme.Minion_Second))
        {
            list.Add(EnemyTheme.Minion_Second);
        }

        return WelrinorRandom.pickRandom(list);
    }

    void PickCharacter()
    {
        selectedCharacter = null;

        //choose based on unlock
        CharacterTheme tt = UnlockManager.Instance.ToUnlockCharacterTheme(GlobalData.GetCurrentLevel());

        if (!tt.IsSpecific())
        {
            //user preference
            if (BubbleThemeManager.Instance.charTheme == CharacterTheme.Random)
            {
                tt = GetRandomUnlockedCharacter();
            }
            else
                tt = BubbleThemeManager.Instance.charTheme;
            // A preference that still isn't a specific theme falls back to PlrCharacter_4.
            if (!tt.IsSpecific())
                tt = CharacterTheme.PlrCharacter_4;
        }


        // The matching spawner spawns and every other one is freed; if several match, the last
        // spawn is kept.
        foreach (var character in characters)
        {
            if (character != null && character.me == tt)
            {
                selectedCharacter = character.Spawn();
            }
            else
                if (character != null) character.Free();
        }

        // With no match, any CharacterItem under this object is used and an error is logged.
        if (selectedCharacter == null)
        {
            selectedCharacter = GetComponentInChildren<CharacterItem>(true);
            WelrinorLog.Error(gameObject.name + " : No character is selected ");
        }
        GameplayAnimReporter.Instance.Add(selectedCharacter);

    }

    /// <summary>
    /// Can be called again, because it first unregisters the previous dragon. On a non-dragon level
    /// it returns with selectedDragon null.
    /// </summary>
    public void PickDragon()
    {
        if (selectedDragon != null)
        {
            GameplayAnimReporter.Instance.Remove(selectedDragon);
            selectedDragon = null;
        }
        if (!GlobalData.IsDragonLevel())
            return;

        EnemyTheme updateTheme = UnlockManager.Instance.ToUnlockDragonTheme(GlobalData.GetCurrentLevel());

        // Boss levels override the unlock theme: double boss levels choose by
        // LevelSelectController.IsSecondWitchAttack, and mini boss levels use MiniBoss.
        if (GlobalData.IsDragonDoubleBossLevel()) {
            updateTheme = LevelSelectController.IsSecondWitchAttack? EnemyTheme.DoubleBossTwo:EnemyTheme.DoubleBossOne;
        } else if(GlobalData.IsDragonMiniBossLevel()) {
            updateTheme = EnemyTheme.MiniBoss;
        }

        if (!updateTheme.IsSpecific())
        {
            if (BubbleThemeManager.Instance.dragTheme == EnemyTheme.Random)
            {
                updateTheme = GetRandomUnlockedMinionDragon();
            }
            else
                updateTheme = BubbleThemeManager.Instance.dragTheme;

            if (!updateTheme.IsSpecific())
                updateTheme = EnemyTheme.Minion_First;
        }


       


        foreach (var item in dragons)
        {
            if (item != null && item.me == updateTheme)
            {
                selectedDragon = item.Spawn();
                // The path comes from the chosen spawner and replaces any inspector value.
                dragonPath = item.dragonPath;
            }
            else
                if (item != null) item.Free();

        }
        // With no match, a random spawner is spawned regardless of theme and an error is logged.
        if (selectedDragon == null)
        {
            selectedDragon = WelrinorRandom.pickRandom(dragons).Spawn();
            WelrinorLog.Error(gameObject.name + " : No dragon is unlocked ");
        }
        GameplayAnimReporter.Instance.Add(selectedDragon);
    }

}
