/*
 * Panel for the quest manager's active quest. OnEnable hides every task row, fills one row per
 * quest task, then calls CheckQuest, which sets the reward button, the labels, the popup height
 * and the reward icon and quantity. ClaimReward marks the quest awarded, gives the reward and
 * calls CheckQuest again. Each update tick writes the footer using the prefix CheckQuest chose.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class WelrinorQuestUI : WelrinorUpdater
{
    [SerializeField] RectTransform popupPosition;
    WelrinorQuest quest
    {
        get
        {
            return WelrinorQuestManager.Instance.ActiveQuest;
        }
    }

    public WelrinorQuestTaskUI[] taskList;

    public Image rewardIcon;
    [SerializeField] WelrinorText collectedWinText;
    public WelrinorText collectWinText;

    public WelrinorText rewardQuantity;
    public Button rewardButton;

    public WelrinorText footerText;
    public Transform rewardSpawnPoint;
    string preFixFooter = string.Empty;

    /// <summary>
    /// Only logs an error when the quest has more tasks than taskList has rows; it does not resize
    /// the array.
    /// </summary>
    void EnsureTaskItems(int size)
    {
        if (taskList.Length < size)
        {
            WelrinorLog.Error("Quest have more than planned [" + taskList.Length + "] items :" + size, null);
        }
    }

    void DeActiveAll()
    {
        foreach (var task in taskList)
        {
            task.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        base.OnEnable();
        DeActiveAll();
        // quest re-reads the active quest on every access, and with none active every row stays
        // hidden.
        if (quest != null)
        {
            var index = 0;
            EnsureTaskItems(quest.tasks.Count);
            foreach (var t in quest.tasks)
            {
                taskList[index++].Initialize(t);
            }
            CheckQuest();
        }
    }

    void CheckQuest()
    {
        string winText = TextStrings.Get(Google2u.Localization.rowIds.ID_WIN);

        preFixFooter = TextStrings.Get(Google2u.Localization.rowIds.ID_NEXT_IN);
        // Awarded disables the button and shows the awarded text. Completed but unclaimed enables
        // it with the collect text. Otherwise the button is off and the footer prefix becomes the
        // ending text.
        if (quest.IsAwarded)
        {
            rewardButton.interactable = false;
            winText = TextStrings.Get(Google2u.Localization.rowIds.ID_AWARDED);
        }
        else
        {
            if (quest.IsCompleted())
            {
                rewardButton.interactable = true;
                winText = TextStrings.Get(Google2u.Localization.rowIds.ID_COLLECT);

            }
            else
            {
                rewardButton.interactable = false;
                winText = TextStrings.Get(Google2u.Localization.rowIds.ID_WIN);
                preFixFooter = TextStrings.Get(Google2u.Localization.rowIds.ID_ENDING_IN);
            }
        }


        // Popup height follows the task count: y of 430 for one task, 530 for two, and 660 for any
        // other count.
        if (quest.tasks.Count == 1)
        {
            popupPosition.anchoredPosition = new Vector2(0f, 430f);
        }
        else if (quest.tasks.Count == 2)
        {
            popupPosition.anchoredPosition = new Vector2(0f, 530f);
        }
        else
        {
            popupPosition.anchoredPosition = new Vector2(0f, 660f);
        }


        preFixFooter = preFixFooter + " ";
        collectWinText.Set(winText);
        collectedWinText.Set(winText);

        // Exactly one label is visible, and collectWinText is the one shown only while the quest
        // is completed but not yet awarded.
        collectWinText.gameObject.SetActive(quest.IsCompleted() && !quest.IsAwarded);
        collectedWinText.gameObject.SetActive(!collectWinText.gameObject.activeSelf);
        rewardIcon.sprite = SpriteLoader.Instance.GetQuestGiftIcon(quest.reward.type);
        rewardQuantity.Set(quest.reward.quantity > 1 ? quest.reward.quantity.ToString() : "1");
    }

    public void ClaimReward()
    {
        rewardButton.interactable = false;
        // The flag is set before CheckQuest runs, so the panel redraws in the awarded state.
        quest.IsAwarded = true;
        GiftManager.Instance.GiveGift(WelrinorQuestManager.Instance.ActiveQuest.reward, null, null);
        CheckQuest();


    }

    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        // Shows the prefix plus the remaining time only while quest rewards are allowed and time
        // remains; otherwise it shows an ellipsis.
        if (ItemManager.Instance.CanRewardQuest() && quest.GetTimeRemaining().TotalSeconds > 0)
        {
            footerText.Set(preFixFooter + quest.GetTimeRemaining().ToWelrinorString());

        }
        else
        {
            footerText.Set("...");
        }
    }





}
