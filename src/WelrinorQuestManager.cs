/*
 * Keeps the day's quest for this singleton. ActiveQuest lazily loads the quest stored as JSON in
 * ObscuredPrefs and rolls a new one when none is stored or its time window has passed. Validate
 * then keeps one to three tasks and saves. Gameplay calls add to matching task counters on the
 * activeQuest field, so Initialize or ActiveQuest must run first; the counters reach storage on
 * the next Save. RefreshPause reloads on resume, and RefreshQuest forces a new roll.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Welrinor;

/// <summary>
/// Quest manager.
/// 
/// </summary>
public class WelrinorQuestManager : WelrinorSingleton<WelrinorQuestManager>
{
    /// <summary>
    /// When true, a new quest gets only the fixed test bubble task instead of random ones.
    /// </summary>
    static bool IS_TEST = false;

    /// <summary>
    /// ObscuredPrefs key for the whole active quest, counters included, serialized as JSON.
    /// </summary>
    const string PP_KEY_ACTIVE_QUEST = "WelrinorQuestManager.PP_KEY_ACTIVE_QUEST";

    WelrinorQuest activeQuest;

    public WelrinorQuest ActiveQuest 
    {
        get
        {
            // The first read loads or creates the quest; later reads return the cached one.
            if (activeQuest == null)
            {
                Initialize();
            }
            return activeQuest;
        }
    }

    public void Initialize()
    {
        activeQuest = WelrinorJsonConvert.DeserializeObscuredPrefs<WelrinorQuest>(PP_KEY_ACTIVE_QUEST);
        // A stored quest outside its window is dropped, so tasks and progress reset with each new
        // window.
        if (activeQuest == null || !(activeQuest.IsActive()))
        {
            IntitializeNewQuest();
        }
        Validate();
    }

    void IntitializeNewQuest()
    {
        activeQuest = new WelrinorQuest();

        if (IS_TEST)
        {
            CreateTestQuest();
        }
        else
        {
            // The loop stops after 20 passes or once the task count reaches the target of 2 or 3.
            // The count is checked only between passes, and one pass can add up to four tasks, so
            // a target of 2 can end with five. Validate trims that back to three. Tasks can be
            // refused as duplicates or come back null, so every pass may add nothing.
            const int TRIES = 20;
            int _counter = 0;

            // min and max range of quests
            int MIN_QUEST_RANGE = WelrinorRandom.pickRandom(2, 3);
            // Allows one dragon task per roll, so a MiniBoss and a Boss task never appear
            // together.
            bool isAdditionOfDragonDone = false;

            // try atleast 20 times to get all the quests
            while (_counter < TRIES && activeQuest.tasks.Count < MIN_QUEST_RANGE)
            {
                _counter++;
                // add random quests
                if (WelrinorRandom.getRandomWeightageBool(50))
                {
                    AddToQuest(newBubbleTask());
                }

                if (WelrinorRandom.getRandomWeightageBool(20))
                {
                    AddToQuest(newStarsTask());
                }

                if (WelrinorRandom.getRandomWeightageBool(20) && !isAdditionOfDragonDone)
                {
                    AddToQuest(newDragonTask());
                    isAdditionOfDragonDone = true;
                }

                if (WelrinorRandom.getRandomWeightageBool(20))
                {
                    AddToQuest(newBoostTask());
                }
            }
        }

        // set rewards
        activeQuest.reward = WelrinorSingleton<GiftManager>.Instance.GetRandomGift(false, true, true, false);
        // Gems take an amount from a config list, a life gift gives 3, and every other type gives
        // 1.
        activeQuest.reward.quantity = GetMyQuantity(activeQuest.reward.type);
        activeQuest.reward.reason = ReasonLabel.QuestGift;

        Save();
    }

    int GetMyQuantity(GiftManager.GiftType myGiftType)
    {
        switch (myGiftType)
        {
            case GiftManager.GiftType.GEMS:
                // The first quest gift draws from the FirstGoldGift list instead of the usual one.
                bool isFirstGift = GiftUI.IsFirstGift(ReasonLabel.QuestGift);
                return WelrinorRandom.pickRandom(isFirstGift ? AppConfig.FirstGoldGift.GoldGiftQuest : AppConfig.GoldGiftQuest);
            case GiftManager.GiftType.LIFE:
                return 3;
            default:
                return 1;
        }
    }

    void Validate()
    {
        // Guarantees at least one task, for example when all 20 passes added nothing.
        if (activeQuest.tasks.Count == 0)
        {
            AddToQuest(newBubbleTask());
        }

        if (activeQuest.tasks.Count > 3)
        {
            // Keeps the first three tasks in insertion order.
            activeQuest.tasks = activeQuest.tasks.GetRange(0, 3);
        }

        Save();
    }

    void AddToQuest(WelrinorQuestTask task)
    {
        if (task != null
            && activeQuest.tasks != null)
        {
            // Tasks count as duplicates when both type and identifier match. UpdateTask bumps
            // every match, so a repeat would double-count progress.
            var anyExisting = activeQuest.tasks.Any(prod => { return prod.type == task.type && prod.identifier == task.identifier; });

            if(!anyExisting)
            {
                activeQuest.tasks.Add(task);
            }
        }
    }

    protected override void RefreshPause()
    {
        base.RefreshPause();
        // On resume, a quest whose window has passed is replaced.
        Initialize();
    }

    protected override void Save()
    {
        base.Save();

        ObscuredPrefs.SetString(PP_KEY_ACTIVE_QUEST, WelrinorJsonConvert.Serialize(activeQuest, string.Empty));
    }

    WelrinorQuestTask newBubbleTask()
    {
        var newTask = new WelrinorQuestTask 
        {
            type = WelrinorQuestType.BUBBLE,
            identifier = WelrinorRandom.pickRandom(1,2,3).ToString(),
            endCounter = WelrinorRandom.pickRandom(200,300,300,500)
        };

        return newTask;
    }

    WelrinorQuestTask newDragonTask()
    {
        WelrinorQuestTask newDragonTask = new WelrinorQuestTask();
        newDragonTask.type = WelrinorQuestType.DRAGON;

        var dragons = new System.Collections.Generic.List<EnemyTheme>();
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(EnemyTheme.MiniBoss))
        {
            dragons.Add(EnemyTheme.MiniBoss);
        }

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(EnemyTheme.Boss))
        {
            dragons.Add(EnemyTheme.Boss);
        }

        if (dragons.Count == 0)
        {
            return null;
        }
        // The identifier is the enum name, matching the ToString used by KilledDragon and by the
        // UI's ToEnum.
        newDragonTask.identifier = WelrinorRandom.pickRandom(dragons).ToString();
        newDragonTask.endCounter = WelrinorRandom.pickRandom(1, 1, 2, 2, 3);

        return newDragonTask;
    }

    WelrinorQuestTask newBoostTask()
    {
        WelrinorQuestTask newBoostTask = new WelrinorQuestTask();
        newBoostTask.type = WelrinorQuestType.BOOST;

        var unlockedBoosters = new System.Collections.Generic.List<BoostType>();
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Arrow))
        {
            unlockedBoosters.Add(BoostType.Arrow);
        }

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Bomb))
        {
            unlockedBoosters.Add(BoostType.Bomb);
        }


        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Magic))
        {
            unlockedBoosters.Add(BoostType.Magic);
        }

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Fireball))
        {
            unlockedBoosters.Add(BoostType.Fireball);
        }

        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Snake))
        {
            unlockedBoosters.Add(BoostType.Snake);
        }

        // Returns null when no booster is unlocked, and AddToQuest ignores null.
        if (unlockedBoosters.Count == 0)
        {
            return null;
        }

        newBoostTask.identifier = WelrinorRandom.pickRandom(unlockedBoosters).ToString();
        newBoostTask.endCounter = WelrinorRandom.pickRandom(1, 1, 2, 2, 3);

        return newBoostTask;
    }

    WelrinorQuestTask newStarsTask()
    {
        // Returns null at the last level, so no stars task is offered there.
        if (LevelPlayerPrefs.GetMaxUnlockedLevel() == WelrinorSingleton<ScoreManager>.Instance.MAX_LEVELS)
        {
            return null;
        }
        var newTask = new WelrinorQuestTask()
        {
            type = WelrinorQuestType.STARS,
            identifier = WelrinorQuestType.STARS.ToString(),
            endCounter = WelrinorRandom.pickRandom(15, 25, 40)
        };

        return newTask;
    }


    void CreateTestQuest()
    {
        var newBubbles = new WelrinorQuestTask()
        {
            type = WelrinorQuestType.BUBBLE,
            identifier = WelrinorRandom.pickRandom(1, 2, 3).ToString(),
            endCounter = 25
        };

        AddToQuest(newBubbles);
    }

    public void BallBursed(int id)
    {
        activeQuest.UpdateTask(WelrinorQuestType.BUBBLE, id.ToString());
    }

    public void KilledDragon(EnemyTheme dragon)
    {
        activeQuest.UpdateTask(WelrinorQuestType.DRAGON, dragon.ToString());
    }

    public void LevelWon(int stars)
    {
        // A win adds 1 to 3 stars: 0 counts as 1, and 5 counts as 3.
        stars = Mathf.Clamp(stars, 1, 3);
        activeQuest.UpdateTask(WelrinorQuestType.STARS, WelrinorQuestType.STARS.ToString(), stars);
    }

    public void BoostUsed(BoostType boost)
    {
        activeQuest.UpdateTask(WelrinorQuestType.BOOST, boost.ToString());
    }

    public void RefreshQuest()
    {
        // Discards current progress and rolls a new quest even if the old one is still active.
        // IntitializeNewQuest saves, and Validate saves again after its checks.
        IntitializeNewQuest();
        Validate();
    }
}
