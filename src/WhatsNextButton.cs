/*
 * Map button that points at the next level above the highest unlocked one that brings something.
 * It shows that item's icon and, on click, opens the matching dialog through UnlockUI. OnEnable
 * does the search and builds onClickEvent. SetWhatsNextPosition then moves the floating variant's
 * parent onto that level's map button, and UpdateWhatsNext runs both in that order.
 */
using Google2u;
using Welrinor;
using Welrinor.Dalmelix.API;
using ValbeNex;
using System;
using UnityEngine;
using UnityEngine.UI;

public class WhatsNextButton : CancelAutoPlayButton
{
    public Image icon;
    int? unlockedLevel;

    [SerializeField] Transform parentObj;

    Action onClickEvent;

    static Action afa;

    [SerializeField] bool isFloatingButton = true;

    protected override void OnEnable()
    {
        base.OnEnable();
        // The floating instance stays active only if a tourney manager exists and reports the
        // tourney unlocked. The non-floating one stays active only if the manager exists and
        // reports it locked. With no manager, both deactivate.
        this.gameObject.SetActive(isFloatingButton && WelrinorSingleton<DalmelixTourneyManager>.HasInstance && WelrinorSingleton<DalmelixTourneyManager>.Instance.GetIsTourneyUnlocked() ||
            !isFloatingButton && WelrinorSingleton<DalmelixTourneyManager>.HasInstance && !WelrinorSingleton<DalmelixTourneyManager>.Instance.GetIsTourneyUnlocked());
        onClickEvent = null;

        int i = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked + 1;
        // unlockedLevel ends as the last level checked, whether or not anything matched.
        unlockedLevel = null;
        // Levels are scanned upward to 6000, and the first match wins. The else-if chain sets the
        // priority: character theme, baby bird theme, dragon theme, animal, boost, then dragon
        // encounter.
        for (; i <= LevelSelectController.MAXLEVEL; i++)
        {
            unlockedLevel = i;

            var toUnlockCharacer = WelrinorSingleton<UnlockManager>.Instance.ToUnlockCharacterTheme(i);
            var toUnlockBabyBirdTheme = WelrinorSingleton<UnlockManager>.Instance.ToUnlockBabyBirdTheme(i);
            var toUnlockDragon = WelrinorSingleton<UnlockManager>.Instance.ToUnlockDragonTheme(i);
            var toUnlockAnim = WelrinorSingleton<UnlockManager>.Instance.ToUnlockAnimal(i);
            var toUnlockBoost = WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(i);

            var meetDragon = GlobalData.IsDragonLevel(i);
            var meetDragonMiniBoss = GlobalData.IsDragonMiniBossLevel(i);
            var meetDragonDoubleBoss = GlobalData.IsDragonDoubleBossLevel(i);

            if (toUnlockCharacer.IsSpecific())
            {
                icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetCharacterIcon(toUnlockCharacer);
                onClickEvent = delegate
                {
                    WelrinorSingletonSafe<UnlockUI>.Instance.UnlockCharacterTheme(toUnlockCharacer);
                };
                break;
            }
            else if (toUnlockBabyBirdTheme != RescueBirdTheme.None)
            {
                icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBabyBirdIcon(toUnlockBabyBirdTheme);
                onClickEvent = delegate
                {
                    WelrinorSingletonSafe<UnlockUI>.Instance.UnlockBabyBirdTheme(toUnlockBabyBirdTheme);
                };
                break;
            }
            else if (toUnlockDragon.IsSpecific())
            {
                icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetDragonIcon(toUnlockDragon);
                onClickEvent = delegate
                {
                    WelrinorSingletonSafe<UnlockUI>.Instance.UnlockDragonTheme(toUnlockDragon);
                };
                break;
            }
            else if (toUnlockAnim != Animals.None)
            {
                icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetAnimalIcon(toUnlockAnim);
                onClickEvent = delegate
                {
                    WelrinorSingletonSafe<UnlockUI>.Instance.UnlockAnimal(toUnlockAnim);
                };
                break;
            }
            else if (toUnlockBoost != BoostType.None && !toUnlockBoost.IsNeverlandBoost())
            {
                icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(toUnlockBoost);
                onClickEvent = delegate
                {
                    WelrinorSingletonSafe<UnlockUI>.Instance.UnlockBoost(toUnlockBoost);
                };
                break;
            }
            else if (meetDragon)
            {
                // Double-boss levels show Dragon_Boss, and mini-boss levels show First_Mini_Boss.
                // Other dragon levels show one of three minions, picked at random on each
                // OnEnable.
                var toShow = meetDragonDoubleBoss ? EnemyTheme.Dragon_Boss :
                    (meetDragonMiniBoss ? EnemyTheme.First_Mini_Boss :
                   WelrinorRandom.pickRandom(EnemyTheme.Minion_First, EnemyTheme.Minion_Second, EnemyTheme.Minion_Third));

                icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetDragonIcon(toShow);
                onClickEvent = delegate
                {
                    // The lambda captures this method's i. Because the loop breaks right after, i
                    // still holds the matched level when the dialog opens.
                    WelrinorSingletonSafe<UnlockUI>.Instance.ShowDragonMeet(toShow, TextStrings.Get(Localization.rowIds.ID_MEET_BOSS), TextStrings.GetFmt(Localization.rowIds.ID_MEET_AT_LEVEL, i));
                };
                break;
            }
        }

        // Once i has passed 6000, the floating parent is hidden and a click shows the coming-soon
        // dialog instead.
        if (i > LevelSelectController.MAXLEVEL)
        {
            if (this.parentObj != null && isFloatingButton)
                this.parentObj.gameObject.SetActive(false);
            onClickEvent = delegate { ComingSoonButton.ShowComingSoonDialog(); };
        }
    }

    public void SetWhatsNextPosition()
    {
        // Only the floating button is positioned, and it is skipped while an existing tourney
        // manager reports the tourney locked.
        if (!isFloatingButton ||
            WelrinorSingleton<DalmelixTourneyManager>.HasInstance && !WelrinorSingleton<DalmelixTourneyManager>.Instance.GetIsTourneyUnlocked())
            return;
        if (unlockedLevel.HasValue && WelrinorSingletonScene<MapWorldManager>.HasInstance)
        {
            var selectLevel = WelrinorSingletonScene<MapWorldManager>.Instance.GetLevelButton(unlockedLevel.Value);
            // If the map has no button for that level, the floating parent is hidden instead.
            if (selectLevel != null)
            {
                parentObj.position = selectLevel.transform.position;
                parentObj.gameObject.SetActive(true);
            }
            else
                parentObj.gameObject.SetActive(false);
        }
    }

    public void UpdateWhatsNext()
    {
        // OnEnable must refresh unlockedLevel before it is used for positioning.
        OnEnable();
        SetWhatsNextPosition();
    }

    protected override void OnClick()
    {
        Debug.Log(this.gameObject.name + " -- - On click --- ");
        base.OnClick();
        WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapWhatsNext");
        ValbeNexbaseAnalytics.SendButtonHit("WhatsNext", "MapButton");

        // If no action was built, a click sends only the analytics hits.
        if (onClickEvent != null)
            onClickEvent();
    }
}
