/*
 * Drives one level button on the map. SetLevel(id) reads saved progress and sets the stars, lock
 * state, label, background sprite and any dragon or reward effect. On achievement levels it shows
 * an achievement box instead of the label. It then places friend markers around the button and
 * subscribes to FriendsUpdated. AddFriends removes its own handler each time it runs, so each
 * SetLevel allows at most one later refresh. A click on an unlocked button stores the id as the
 * last visit and opens the play dialog.
 */
using System;
using System.Collections.Generic;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevel : WelrinorButtonInteractable
{
    [HideInInspector]
    public bool                 IsActive;               //  Current level active?
    public LevelButtonTheme     theme;                  //  Color of button

    public int                  ID;                     //  ID of the level

    public WelrinorText              MapName;                //  ID # of level displayed in map's centre/button

    public LevelStars           StarContainer;          //  3-star container

    public Button               btn;                    //  Button component of this level

    public Image                bgroundSprite;          //  Marks completed/new level

    private Animation           myAnimation;            //  Stores unlock animation component

    [SerializeField]
    private GameObject          starBase;

    public bool IsUnlocked
    {
        get { return LevelPlayerPrefs.GetUnlock(ID); }
    }

    private bool                IsPlayed
    {
        // Level 6000 counts as played only with a positive saved score; any other level counts
        // once the highest unlocked level is past it, for example with 12 unlocked, level 11 is
        // played and level 12 is not.
        get { return (ID == 6000 ? LevelPlayerPrefs.GetScore(ID) > 0 : (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked > ID)); }
    }

    /// <summary>
    /// Orders buttons by world y, lowest first.
    /// </summary>
    public static int HeightComparer(SelectLevel x, SelectLevel y)
    {
        return x.transform.position.y.CompareTo(y.transform.position.y);
    }

    /// <summary>
    /// Takes the position inside each 20-level block: 21 gives 1 and true, 22 gives 2 and false,
    /// and 40 gives 0 and true.
    /// </summary>
    public static bool IsFirstPairLevel(int id)
    {
        int idr = id % 20;
        return idr % 2 == 1 || idr == 0;
    }

    void OnEnable()
    {
        base.OnEnable();
        // Lock state is read from prefs again on every enable, so a button re-enabled after an
        // unlock becomes clickable.
        IsInteractable = IsUnlocked;
    }

    protected override void OnClick()
    {
        base.OnClick();

        if(IsUnlocked)
        {
            LevelSelectController.LastVisit = ID;

            LevelSelectController.ShowPlayDialog(ID);
        }
    }

    private MapAchievementBox myAchievementBox;
    void SpawnAchievementBox()
    {
        // The null check keeps it to one box per button; the background stays enabled but is set
        // to near-zero alpha.
        if (myAchievementBox == null)
        {
            MapName.gameObject.SetActive (false);
            bgroundSprite.color = new Color (1f, 1f, 1f, 0.01f);

            GameObject achievementBox = UnityEngine.Object.Instantiate (BranchPairSetup.Instance.MapAchievementBoxPrefab) as GameObject;
            // The box is first parented with its world position kept, then moved onto the button's
            // position.
            achievementBox.transform.SetParent (this.transform, true);
            achievementBox.transform.position = this.transform.position;
            achievementBox.SetActive (true);

            MapAchievementBox boxScript = achievementBox.GetComponent<MapAchievementBox> ();
            boxScript.Initialize (ID);
            this.myAchievementBox = boxScript;
        }
    }

    public void SetLevel()
    {
        // An ID of 0 is treated as not yet assigned and leaves the button untouched.
        if(ID != 0)
            SetLevel(ID);
    }

    public void SetLevel(int id) {
///Check if level is valid
        if(id > 6000) {
            return;
        }
        if(btn == null) {
            btn = GetComponent<Button>();
        }
        ID = id;

        int star = LevelPlayerPrefs.GetStar(ID);
        // Stars show only on unlocked levels; the star base also stays hidden on dragon mini-boss
        // and double-boss levels.
        StarContainer.gameObject.SetActive(IsUnlocked);
        StarContainer.SetStars(star, ID);
        starBase.SetActive(StarContainer.gameObject.activeSelf && !GlobalData.IsDragonMiniBossLevel(ID) && !GlobalData.IsDragonDoubleBossLevel(ID));
        
        if(Welrinor.WelrinorSingleton<WelrinorMapAchievementManager>.Instance.IsAchievementLevel(ID))
        {
            SpawnAchievementBox();
        }
        else
        {
            if(myAnimation == null)
                myAnimation = bgroundSprite.GetComponent<Animation>();

            MapName.Set(ID.ToString());
            // A level counts as "power" if it is 6000 or unlocks an animal, a booster, a character
            // theme or a baby bird theme; the next line drops it for level 1 and below.
            bool isPower = (ID == 6000 || WelrinorSingleton<UnlockManager>.Instance.ToUnlockAnimal(ID, false) != Animals.None || WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(ID, false) != BoostType.None 
                           || WelrinorSingleton<UnlockManager>.Instance.ToUnlockCharacterTheme(ID, false) != CharacterTheme.None || WelrinorSingleton<UnlockManager>.Instance.ToUnlockBabyBirdTheme(ID, false) != RescueBirdTheme.None);  
            isPower = isPower && ID > 1;
            ///Don't show power for the First level
            
            btn.interactable = IsUnlocked;
            SetButtonSprite(isPower);
            if(IsUnlocked) {
                MapName.gameObject.SetActive(true);
            }
            else {
                MapName.gameObject.SetActive(false);
            }
        }

        AddFriends();
        // Removing before adding keeps exactly one handler, however often SetLevel runs.
        MogasFriendsMap.FriendsUpdated -= AddFriends;
        MogasFriendsMap.FriendsUpdated += AddFriends;
    }

    void AddFriends()
    {
        // The handler removes itself on every run, so a later FriendsUpdated refreshes this button
        // only if SetLevel has subscribed it again.
        MogasFriendsMap.FriendsUpdated -= AddFriends;
        // The Unity null check skips a button that was destroyed while its handler was still
        // subscribed.
        if (this != null && WelrinorSingletonScene<MogasFriendsMap>.HasInstance)
        {
            // Remove previously spawned facebook friends
            MogasLBFriendUI[] friendsSpawned = transform.GetComponentsInChildren<MogasLBFriendUI>(true);
            foreach (MogasLBFriendUI friend in friendsSpawned)
            {
                Destroy(friend.gameObject);
            }

            List<MogasLBFriend> friends = WelrinorSingletonScene<MogasFriendsMap>.Instance.GetMapFriends(ID);

            for (int i = 0; i < friends.Count; i++)
            {
                MogasLBFriendUI friend = WelrinorSingletonScene<MogasFriendsMap>.Instance.GetNewFriend();
                friend.gameObject.SetActive(true);
                friend.Initialize(friends[i]);
                SetFriendPosition(friend.transform, transform, i);
            }
        }
    }

    void SetFriendPosition(Transform friendTransform, Transform levelTransform, int friendNumberAtLevel)
    {
        // On the current level the slots shift by one, so slot 0 in the centre is left free.
        if (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == ID)
            friendNumberAtLevel++;

        // Slots 0, 1, 2, 3, 4 give multipliers 0, -1, +1, -2, +2, so markers alternate left and
        // right, moving further out each pair; the tilt scales with the same multiplier, so a
        // centred marker is not rotated.
        int multiplier = (1 + friendNumberAtLevel) / 2;
        if (friendNumberAtLevel % 2 != 0)
            multiplier = -multiplier;

        friendTransform.position = (levelTransform.position) + (WelrinorUILib.LerpResolution(0.59f, 0.46f) * Vector3.up) + (multiplier * WelrinorUILib.LerpResolution(0.35f, 0.31f) * Vector3.right);
        friendTransform.Rotate(new Vector3(0, 0, WelrinorUILib.LerpResolution(-40f, -40f) * multiplier));
        // The marker is parented after it is placed, keeping its world position.
        friendTransform.SetParent(levelTransform, true);
    }

    private GameObject spawnedEffect;
    private void SetButtonSprite(bool isPower)
    {
        SpriteLoader.LevelButtonThemeSet theme = WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(ID);

        // The pulse animation is off by default and is turned on only for the current level when
        // it is not a dragon level.
        myAnimation.enabled = false;
        
        bool isCurrentLevel = (WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked == ID);

        if(IsUnlocked) {
            if(isCurrentLevel) {
                bgroundSprite.sprite = theme.currentLevel;
                myAnimation.enabled = GlobalData.IsDragonLevel(ID) ? false : true;
            }
            else {
                
                bgroundSprite.sprite = theme.unlockedLevel;
            }
        }
        else {
            bgroundSprite.sprite = theme.lockedLevel;
        }

        IsInteractable = IsUnlocked;
        // Dragon levels hide the background image and show only their effect.
        bgroundSprite.enabled = !GlobalData.IsDragonLevel(ID);

        //spawn effect
        if(spawnedEffect != null) {
            // The previous effect is destroyed, so calling SetLevel again never leaves two
            // effects.
            Destroy(spawnedEffect);
            spawnedEffect = null;
        }
        GameObject newEffect = null;
        if(GlobalData.IsDragonLevel(ID)) {
            if(GlobalData.IsDragonDoubleBossLevel(ID)) {
                newEffect = IsPlayed ? SpriteLoader.Instance.effects.doubleBossMapButtonDestroyed : SpriteLoader.Instance.effects.doubleBossMapButton;
            }
            else if(GlobalData.IsDragonMiniBossLevel(ID)) {
                newEffect = IsPlayed ? SpriteLoader.Instance.effects.miniBossMapButtonDestroyed : SpriteLoader.Instance.effects.miniBossMapButton;
            }
            else {
                newEffect = IsPlayed ? SpriteLoader.Instance.effects.minionMapButtonDestroyed : SpriteLoader.Instance.effects.minionMapButton;
            }
        }
        else if(isPower && ID >= WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked) {
            newEffect = SpriteLoader.Instance.effects.PowerMapButton;
        }

        if(newEffect != null) {
            spawnedEffect = Instantiate(newEffect) as GameObject;
            // Passing false keeps the prefab's local position, rotation and scale under the
            // button.
            spawnedEffect.transform.SetParent(this.transform, false);
            if(GlobalData.IsDragonLevel(ID)) {
                // The new effect is the last child, so this moves it back one place, for example
                // from index 2 to 1 with three children; it lands before the previous last child
                // and, in UI order, draws beneath it. A lone child clamps to 0.
                int siblingIndex = Mathf.Clamp(spawnedEffect.transform.GetSiblingIndex() - 1, 0, this.transform.childCount - 1);
                spawnedEffect.transform.SetSiblingIndex(siblingIndex);
            }
        }
    }
}
