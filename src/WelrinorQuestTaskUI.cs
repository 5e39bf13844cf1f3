/*
 * Shows one quest task row. Initialize rebinds the click handler and fills the icon and texts by
 * task type. It then sets the progress bar and counter text and activates the row. The help text
 * built in SetTaskData is shown in a dialog when the row is clicked on the map.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;
using rowIds = Google2u.Localization.rowIds;

public class WelrinorQuestTaskUI : MonoBehaviour
{
    public Image icon;
    public WelrinorText mission;
    public WelrinorText progress;

    [SerializeField]
    ProgressBar_Controller fill;

    [SerializeField]
    WelrinorButtonInteractable mButton;

    /// <summary>
    /// Null for every task except dragon tasks, which compute a level to show in the texts.
    /// </summary>
    int? targetDragonLevel;
    /// <summary>
    /// Set by the bubble, boost, dragon and stars branches; the BABY_BIRD branch does not set it.
    /// </summary>
    string infoMessage;

    public void Initialize(WelrinorQuestTask task)
    {
        // Removing before adding keeps exactly one handler when the row is reused for another
        // task.
        mButton.RemoveOnClick(this.OnClick);
        mButton.AddOnClick(this.OnClick);

        SetTaskData(task);

        // MaxRange is set before CurValue so the value is judged against the new range.
        fill.MaxRange = task.endCounter;
        fill.CurValue = task.counter;
        // Once completed, the bar is pinned to endCounter, so 320 of 300 shows a full bar and the
        // completed label.
        if (task.IsCompleted())
        {
            progress.Set(TextStrings.Get(rowIds.ID_COMPLETED));
            fill.CurValue = task.endCounter;
        }
        else
        {
            // An unfinished task shows raw counts, for example "120/300".
            progress.Set(task.counter.ToString() + "/" + task.endCounter);
        }
        this.gameObject.SetActive(true);
    }

    void SetTaskData(WelrinorQuestTask task)
    {
        targetDragonLevel = null;

        if (task.type == WelrinorQuestType.BUBBLE)
        {
            // "1" maps to sprite 0 with yellow text, "2" to sprite 1 with pink, and "3" to sprite
            // 2 with green. Any other identifier leaves the icon and texts as they were.
            switch (task.identifier)
            {
                case "1":
                    icon.sprite = WelrinorSingletonSafe<BubbleHolder>.Instance.BubbleSprites[0];
                    mission.Set(TextStrings.GetFmt(rowIds.ID_QUEST_POP_YELLOW_BUBBLE, task.endCounter));
                    infoMessage = TextStrings.GetFmt(rowIds.ID_QUEST_HELP_BUBBLE_DESCRIPTION, task.endCounter.ToString(), TextStrings.Get(rowIds.ID_YELLOW));
                    break;
                case "2":
                    icon.sprite = WelrinorSingletonSafe<BubbleHolder>.Instance.BubbleSprites[1];
                    mission.Set(TextStrings.GetFmt(rowIds.ID_QUEST_POP_PINK_BUBBLE, task.endCounter));
                    infoMessage = TextStrings.GetFmt(rowIds.ID_QUEST_HELP_BUBBLE_DESCRIPTION, task.endCounter.ToString(), TextStrings.Get(rowIds.ID_PINK));
                    break;
                case "3":
                    icon.sprite = WelrinorSingletonSafe<BubbleHolder>.Instance.BubbleSprites[2];
                    mission.Set(TextStrings.GetFmt(rowIds.ID_QUEST_POP_GREEN_BUBBLE, task.endCounter));
                    infoMessage = TextStrings.GetFmt(rowIds.ID_QUEST_HELP_BUBBLE_DESCRIPTION, task.endCounter.ToString(), TextStrings.Get(rowIds.ID_GREEN));
                    break;
            }
        }
        else if (task.type == WelrinorQuestType.BABY_BIRD)
        {
            // The identifier is parsed back to the enum by name, so it must hold an enum member
            // name.
            var bird = task.identifier.ToEnum<RescueBirdTheme>();
            icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBabyBirdIcon(bird);
            mission.Set(
                TextStrings.Get(rowIds.ID_RESCUE)
                + " " + task.endCounter + " "
                + bird.GetName());
        }
        else if (task.type == WelrinorQuestType.BOOST)
        {
            var boost = task.identifier.ToEnum<BoostType>();
            icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetBoostIconSprite(boost);
            // Built from separate localized words in a fixed order: use, count, boost name, boost.
            mission.Set(string.Format("{0} {1} {2} {3}", TextStrings.Get(rowIds.ID_USE), task.endCounter, (boost.GetName()), TextStrings.Get(rowIds.ID_BOOST)));
            infoMessage = TextStrings.GetFmt(rowIds.ID_QUEST_HELP_BOOSTER_DESCRIPTION, task.endCounter.ToString(), boost.GetName());
        }
        else if (task.type == WelrinorQuestType.DRAGON)
        {
            var dragon = task.identifier.ToEnum<EnemyTheme>();
            icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetDragonIcon(dragon);
            int max = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
            if (dragon == EnemyTheme.MiniBoss)
            {
                // The level shown is the greater of the two previous dragon levels, with 50
                // standing in for Boss while it is locked. With a previous Boss level of 40 and
                // MiniBoss of 45 the text shows 45. With Boss locked and MiniBoss 45 it shows 50.
                int bossLevel = 50;
                if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(EnemyTheme.Boss))
                {
                    bossLevel = GlobalData.GetPrevDragonLevel(max, EnemyTheme.Boss);
                }
                int miniBossLevel = GlobalData.GetPrevDragonLevel(max, EnemyTheme.MiniBoss);
                targetDragonLevel = Mathf.Max(bossLevel, miniBossLevel);
            }
            else
            {
                // A Boss task only considers the previous Boss level for the highest unlocked
                // level.
                targetDragonLevel = GlobalData.GetPrevDragonLevel(max, EnemyTheme.Boss);
            }
            mission.Set(
                TextStrings.Get(rowIds.ID_KILL)
                + " " + task.endCounter + " "
                + dragon.GetName() + " "
                + TextStrings.Get(rowIds.ID_AT_LEVEL)
                + " " + targetDragonLevel);

            infoMessage = TextStrings.GetFmt(rowIds.ID_QUEST_HELP_DRAGON_DESCRIPTION, dragon.GetName(), targetDragonLevel.ToString());
        }
        else if (task.type == WelrinorQuestType.STARS)
        {
            icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.others.questStar;
            mission.Set("Collect " + task.endCounter + " stars");
            mission.Set(
                    TextStrings.Get(rowIds.ID_COLLECT)
                    + " " + task.endCounter + " "
                    + TextStrings.Get(rowIds.ID_STARS));
            infoMessage = TextStrings.GetFmt(rowIds.ID_QUEST_HELP_STAR_DESCRIPTION, task.endCounter.ToString(), TextStrings.Get(rowIds.ID_STARS));
        }
    }

    public void OnClick()
    {
        // Clicking does nothing outside the map.
        if (Constants.Levels.IsMap())
        {
            WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(
                infoMessage,
                TextStrings.Get(rowIds.ID_QUEST_INFO),
                imageIcon: icon.sprite);
        }
    }
}
