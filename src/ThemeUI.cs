/*
 * Runs a theme browser panel with four tabs (characters, baby birds, dragons, animals), each
 * stepped through in a fixed order with Next and Prev. Show first adds Random and PlrCharacter_8
 * to the character list when their unlock conditions hold, then ShowTheme switches to a tab and
 * opens the panel. Every item change goes through ShowItem, which hides all per-item widgets,
 * wraps index into the active tab's range and hands the item to the matching Set overload.
 * SelectClicked applies the current character or dragon through BubbleThemeManager and redraws.
 */
using DG.Tweening;
using GUIAnimator;
using I2.Loc;
using Welrinor;
using ValbeNex;
using read.bubble.shoot.level.popmix.AudioFiles;
using read.bubble.shoot.level.popmix.tourney.ui;
using read.bubble.shoot.level.popmix.ui.main;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ThemeUI : WelrinorSingletonSafe<ThemeUI>
{
#region Variables
    public PlaneTweener themePlane;

    public WelrinorText titleTxt;

    public Image lockedImg;
    public WelrinorText nameText;
    public WelrinorText lockDesc;
    public GameObject lockObj;
    public GameObject selectObj;
    public GameObject selectedObj;
    /// <summary>
    /// One sprite slot per numbered character; two instances hold the locked and the unlocked art,
    /// and GetSprite picks between them.
    /// </summary>
    [Serializable]
    public class CharacterLockedIcons
    {
        public Sprite plrCharacter_1;
        public Sprite plrCharacter_2;
        public Sprite plrCharacter_3;
        public Sprite plrCharacter_4;
        public Sprite plrCharacter_5;
        public Sprite plrCharacter_6;
        public Sprite plrCharacter_7;
    }
    public enum TabType
    {
        NONE,
        CHARACTER,
        BABY_BIRD,
        DRAGON,
        ANIMALS,
    }
    public CharacterLockedIcons characterLockedIcon;
    public CharacterLockedIcons characterUnlockedIcon;
    public TabType selectedTab = TabType.CHARACTER;
    /// <summary>
    /// Position in the active tab's order. Next and Prev may push it one step out of range, and
    /// ShowItem wraps it back before use.
    /// </summary>
    internal int index = 0;
    /// <summary>
    /// A list rather than an array because Show inserts Random and PlrCharacter_8 at the front at
    /// runtime.
    /// </summary>
    List<CharacterTheme> characterOrder = new List<CharacterTheme>() { CharacterTheme.PlrCharacter_1, CharacterTheme.PlrCharacter_2, CharacterTheme.PlrCharacter_3, CharacterTheme.PlrCharacter_4, CharacterTheme.PlrCharacter_5, CharacterTheme.PlrCharacter_6, CharacterTheme.PlrCharacter_7 };
    RescueBirdTheme[] babyBirdOrder = new RescueBirdTheme[] {
     RescueBirdTheme.FlyAway_Bird_Pink, RescueBirdTheme.Attacking_Bird_First, RescueBirdTheme.FlyAway_Bird_Blue, RescueBirdTheme.FlyAway_Bird_Green, RescueBirdTheme.FlyAway_Bird_Yellow, RescueBirdTheme.Attacking_Bird_Second, RescueBirdTheme.FlyAway_Bird_Purple, RescueBirdTheme.FlyAway_Bird_Red,
    };
    EnemyTheme[] dragonOrder = new EnemyTheme[] { EnemyTheme.Random, EnemyTheme.Minion_First, EnemyTheme.Minion_Second, EnemyTheme.Minion_Third, EnemyTheme.MiniBoss, EnemyTheme.Boss };
    Animals[] animalsOrder = new Animals[] { Animals.AniObsolete3, Animals.Bg_Creature_2, Animals.AniObsolete4, Animals.Bg_Creature_1, Animals.AniObsolete1, Animals.AniObsolete2, Animals.Bg_Creature_3, Animals.Bg_Creature_4 };
    /// <summary>
    /// Filled on the first TabClicked, including inactive children, and reused afterwards.
    /// </summary>
    TabButton[] tabButtons;

    /// <summary>
    /// Last fill amount sent to the unlock image material for a locked character.
    /// </summary>
    internal float unlockFloatValue = 0.0f;

    public Image unlockImg;
    [SerializeField]
    Material unlockImgMat;
    [SerializeField]
    GameObject shadow;
    [SerializeField]
    AnimationCurve unlockFillCurve;
    [SerializeField]
    WelrinorPivot welrinorPivot;
    [SerializeField]
    Spine.Unity.SkeletonGraphic skeletonGraphicsAnim;
    [SerializeField]
    RandomCharacterThemeDisplay randomChar;

    [SerializeField]
    TotalStarButton totalStarButton;
#endregion

    #region Functions
    private void Awake()
    {
        base.Awake();
        // The panel's pivot comes from the serialized pivot setting, and the plane stays hidden
        // until ShowTheme opens it.
        GetComponent<RectTransform>().pivot = welrinorPivot.ToVector2();
        themePlane.gameObject.SetActive(false);
    }
    public void Show()
    {
        // Random is added once, only after PlrCharacter_2 is unlocked; the Contains check stops
        // repeated Show calls from adding it again.
        if (!characterOrder.Contains(CharacterTheme.Random) && UnlockManager.Instance.IsUnlocked(CharacterTheme.PlrCharacter_2))
        {
            characterOrder.Insert(0, CharacterTheme.Random);
        }
        bool special = UnlockManager.Instance.IsSpecialUnlocked(CharacterTheme.PlrCharacter_8);
        bool containsCharacter8 = characterOrder.Contains(CharacterTheme.PlrCharacter_8);
        bool contains = characterOrder.Contains(CharacterTheme.Random);
        if (special && !containsCharacter8)
        {
            // PlrCharacter_8 goes right after Random when Random is present, otherwise first.
            // Example: [Random, 1..7] becomes [Random, 8, 1..7].
            int index = contains ? 1 : 0;
            characterOrder.Insert(index, CharacterTheme.PlrCharacter_8);
        }

        ShowTheme(TabType.CHARACTER);
    }
    public void ShowTheme(TabType tabType)
    {

        ShowItemClose();
        // Unity's overloaded null check skips the tab switch if this component has been destroyed.
        if (this != null)
        {
            TabClicked(tabType);
        }

        // The star button appears only after the plane's show completes, and only in Neverland
        // mode.
        themePlane.Show(() =>
        {
            if (GlobalData.IsNeverlandActive)
            {
                totalStarButton.Show();
            }
        });
    }
    public void Close()
    {
        // In Neverland mode the star button closes first, and the character animation is hidden
        // and the plane closed in its callback; otherwise both happen at once.
        if (GlobalData.IsNeverlandActive)
        {
            totalStarButton.Close(()=> {
                skeletonGraphicsAnim.transform.parent.gameObject.SetActive(false);
                themePlane.Close();
            });
        }
        else
        {
            skeletonGraphicsAnim.transform.parent.gameObject.SetActive(false);
            themePlane.Close();
        }
        
    }

    public void TabClicked(TabType newType)
    {
        titleTxt.Set(GetName(newType));
        selectedTab = newType;
        // Each tab opens at its first item.
        index = 0;
        ShowItem();
        if (tabButtons == null)
        {
            tabButtons = GetComponentsInChildren<TabButton>(true);
        }
        // Every tab button is activated and told the new tab so it can update its own look.
        foreach (var item in tabButtons)
        {
            if (item != null)
            {
                item.gameObject.SetActive(true);
                item.TabValueChanged(newType);
            }
        }
    }

    /// <summary>
    /// Only CHARACTER has a title; any other tab logs an error and returns an empty string, which
    /// clears the title.
    /// </summary>
    public static string GetName(TabType tabType)
    {
        switch (tabType)
        {
            case TabType.CHARACTER:
                return TextStrings.Get(Google2u.Localization.rowIds.ID_CHARACTER);

            default:
                Debug.LogError("Invalid tabtype: " + tabType);
                return string.Empty;
        }
    }

    /// <summary>
    /// Next and Prev only move the index; ShowItem does the wrapping and drawing.
    /// </summary>
    public void Next()
    {
        index++;
        ShowItem();
    }
    public void Prev()
    {
        index--;
        ShowItem();
    }

    /// <summary>
    /// Hides every per-item widget so each Set overload only has to turn on what applies to its
    /// item.
    /// </summary>
    void ShowItemClose()
    {
        skeletonGraphicsAnim.transform.parent.gameObject.SetActive(false);

        randomChar.gameObject.SetActive(false);
        lockObj.SetActive(false);
        selectedObj.SetActive(false);
        selectObj.SetActive(false);

        lockedImg.gameObject.SetActive(false);
        nameText.Set(string.Empty);
    }

    void ShowItem()
    {
        // The button sound plays on every redraw, including tab switches and selection.
        BaseManager.Instance.CreatePlayAudioObject(BaseManager.Instance.sfxUI.button, 0.3f);
      
        ShowItemClose();
        if (selectedTab == TabType.CHARACTER)
        {
            // Adding the count before the modulo wraps one step either way. Example with 8 items:
            // -1 becomes 7 % 8 = 7 and 8 becomes 16 % 8 = 0. An index below -count would still be
            // negative.
            index = (index + characterOrder.Count) % (characterOrder.Count);
            Set(characterOrder[index]);
        }
        else if (selectedTab == TabType.BABY_BIRD)
        {
            index = (index + babyBirdOrder.Length) % (babyBirdOrder.Length);
            Set(babyBirdOrder[index]);
        }
        else if (selectedTab == TabType.DRAGON)
        {
            index = (index + dragonOrder.Length) % (dragonOrder.Length);
            Set(dragonOrder[index]);
        }
        else if (selectedTab == TabType.ANIMALS)
        {
            index = (index + animalsOrder.Length) % (animalsOrder.Length);
            Set(animalsOrder[index]);
        }
    }

    void Set(CharacterTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        bool unLocked = myTheme == CharacterTheme.PlrCharacter_8? true:UnlockManager.Instance.IsUnlocked(myTheme);
        // Unlocked characters get a live preview and a select or selected marker; locked ones get
        // the locked art, the unlock level and a progress fill.
        if (UnlockManager.Instance.IsUnlocked(myTheme))
        {
            lockedImg.gameObject.SetActive(false);
            selectObj.SetActive(true);
            shadow.SetActive(false);
            // Random has no single skeleton, so its own display is refreshed instead of the Spine
            // preview.
            if (myTheme == CharacterTheme.Random)
            {
                randomChar.Refresh();
            }
            else
            {
                SetUnlockedCharacter(myTheme,true);
            }
            // Exactly one of the selected and select markers is on, depending on whether this is
            // the current character theme.
            selectedObj.SetActive(myTheme == BubbleThemeManager.Instance.charTheme);
            selectObj.SetActive(!(myTheme == BubbleThemeManager.Instance.charTheme));
            // PlrCharacter_8 never offers a select button.
            if(myTheme == CharacterTheme.PlrCharacter_8)
            {
                selectObj.SetActive(false);
            }
        }
        else
        {
            lockObj.SetActive(true);
            lockedImg.sprite = GetSprite(myTheme);
            unlockImg.sprite = GetSprite(myTheme, false);
            lockedImg.gameObject.SetActive(true);
            shadow.SetActive(true);
            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            // Without an entry in the unlock map the label stays as the bare level text.
            if (UnlockManager.HasInstance && UnlockManager.Instance.characterThemeUnlockMap != null && UnlockManager.Instance.characterThemeUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.characterThemeUnlockMap[myTheme]);
            }
            // The fill is how far the highest unlocked level has moved from the previous
            // character's unlock level toward this one's, shaped by the curve. Example: previous
            // 10, this 30, max unlocked 20 gives 10 / 20 = 0.5, then curve(0.5). The operands are
            // floats, so there is no integer division.
            int prevLevel = GetPrevCharacterLevel(myTheme);
            int curLevel = UnlockManager.Instance.characterThemeUnlockMap[myTheme];
            float num = (UnlockManager.Instance.MaxLevelUnlocked - prevLevel);
            float div = (curLevel - prevLevel);
            unlockFloatValue = unlockFillCurve.Evaluate(num / div);
            unlockImgMat.SetFloat("_Fill", unlockFloatValue);
        }
    }

    /// <summary>
    /// Returns the highest unlock level in the map that is strictly below this character's, or 0 if
    /// none is lower. Example: values {5, 12, 30} with this character at 30 give 12.
    /// </summary>
    int GetPrevCharacterLevel(CharacterTheme curChar)
    {
        int curValue = UnlockManager.Instance.characterThemeUnlockMap[curChar];
        int lastValue = 0;
        foreach (var item in UnlockManager.Instance.characterThemeUnlockMap.Values)
        {
            if (item>=lastValue && item<curValue)
            {
                lastValue = item;
            }
        }
        return lastValue;
    }

    /// <summary>
    /// locked picks from characterLockedIcon, otherwise characterUnlockedIcon; any theme outside
    /// PlrCharacter_1 to _7 logs an error and gets the first locked icon.
    /// </summary>
    Sprite GetSprite(CharacterTheme me,bool locked = true)
    {
        switch (me)
        {
            case CharacterTheme.PlrCharacter_1:
                return locked? characterLockedIcon.plrCharacter_1 : characterUnlockedIcon.plrCharacter_1;
            case CharacterTheme.PlrCharacter_2:
                return locked ? characterLockedIcon.plrCharacter_2 : characterUnlockedIcon.plrCharacter_2;
            case CharacterTheme.PlrCharacter_3:
                return locked ? characterLockedIcon.plrCharacter_3 : characterUnlockedIcon.plrCharacter_3;
            case CharacterTheme.PlrCharacter_4:
                return locked ? characterLockedIcon.plrCharacter_4 : characterUnlockedIcon.plrCharacter_4;
            case CharacterTheme.PlrCharacter_5:
                return locked ? characterLockedIcon.plrCharacter_5 : characterUnlockedIcon.plrCharacter_5;
            case CharacterTheme.PlrCharacter_6:
                return locked ? characterLockedIcon.plrCharacter_6 : characterUnlockedIcon.plrCharacter_6;
            case CharacterTheme.PlrCharacter_7:
                return locked ? characterLockedIcon.plrCharacter_7 : characterUnlockedIcon.plrCharacter_7;
            default:
                WelrinorLog.Error("TabManager: Unlock Character: " + me);
                return characterLockedIcon.plrCharacter_1;
        }
    }

    /// <summary>
    /// Birds only show lock state and have no select buttons; CharactersUI shows the model whether
    /// locked or not.
    /// </summary>
    void Set(RescueBirdTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (!UnlockManager.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);

            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (UnlockManager.HasInstance && UnlockManager.Instance.babyBirdThemeUnlockMap != null && UnlockManager.Instance.babyBirdThemeUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.babyBirdThemeUnlockMap[myTheme]);
            }
        }
        CharactersUI.Instance.Show(myTheme);
    }
    /// <summary>
    /// Unlocked dragons show the selected marker when they are the current dragon theme, otherwise
    /// the select button.
    /// </summary>
    void Set(EnemyTheme myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (!UnlockManager.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);

            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (UnlockManager.HasInstance && UnlockManager.Instance.dragonThemeUnlockMap != null && UnlockManager.Instance.dragonThemeUnlockMap.ContainsKey(myTheme))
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

    /// <summary>
    /// Animals follow the same pattern as birds: lock label when locked, no select buttons, model
    /// always shown.
    /// </summary>
    void Set(Animals myTheme)
    {
        nameText.Set(myTheme.GetName());
        if (!UnlockManager.Instance.IsUnlocked(myTheme))
        {
            lockObj.SetActive(true);

            lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL));
            if (UnlockManager.HasInstance && UnlockManager.Instance.animalUnlockMap != null && UnlockManager.Instance.animalUnlockMap.ContainsKey(myTheme))
            {
                lockDesc.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_LEVEL) + " " + UnlockManager.Instance.animalUnlockMap[myTheme]);
            }
        }
        CharactersUI.Instance.Show(myTheme);
    }

    /// <summary>
    /// Only CHARACTER and DRAGON can be selected. The index is already wrapped by the last
    /// ShowItem, and the final ShowItem redraws so the selected marker moves to the new choice.
    /// </summary>
    public void SelectClicked()
    {
        
        if (selectedTab == TabType.CHARACTER)
        {
            WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "ThemeCharacterSelected", characterOrder[index].ToString());
            ValbeNexbaseAnalytics.ThemeCharacterSelected(characterOrder[index]);
            BubbleThemeManager.Instance.SetTheme(characterOrder[index]);
        }
        else if (selectedTab == TabType.DRAGON)
        {
            WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "ThemeDragonSelected", dragonOrder[index].ToString());
            BubbleThemeManager.Instance.SetTheme(dragonOrder[index]);
        }
        else
        {
            WelrinorLog.Error("Unknown tab: " + selectedTab + " pressing select button");
        }
        ShowItem();
    }

    public void SetUnlockedCharacter(CharacterTheme characterTheme,bool showTweenEffect)
    {
        // The preview's parent is hidden while the skeleton data is swapped and re-initialized,
        // and the Idle animation loops on track 0.
        skeletonGraphicsAnim.transform.parent.gameObject.SetActive(false);
        skeletonGraphicsAnim.skeletonDataAsset = SpineLoader.Instance.GetSkeletonData(characterTheme);
        skeletonGraphicsAnim.Initialize(true);
        skeletonGraphicsAnim.AnimationState.SetAnimation(0, "Idle", true);
        // With the tween flag the parent's TweenMe plays its show; without it the parent is just
        // reactivated.
        if (showTweenEffect)
        {
            skeletonGraphicsAnim.transform.parent.gameObject.GetComponent<TweenMe>().Show();
        }
        else
        {
            skeletonGraphicsAnim.transform.parent.gameObject.SetActive(true);
        }
    }

    #endregion
}
