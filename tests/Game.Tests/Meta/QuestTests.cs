using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Host;
using Welrinor;
using Xunit;

namespace Meta;

/// <summary>Job 28: daily quests — 2 or 3 tasks a day from 04:00, progress from play, one reward.</summary>
public class QuestTests : MetaTest
{
	const string Key = "WelrinorQuestManager.PP_KEY_ACTIVE_QUEST";
	static WelrinorQuestManager Quests => WelrinorQuestManager.Instance;

	// What a level reports to the quest manager, enough times to finish every task.
	static void PlayUntilDone(WelrinorQuest quest)
	{
		foreach (var t in quest.tasks)
			for (int i = 0; i < t.endCounter; i++)
				switch (t.type)
				{
					case WelrinorQuestType.BUBBLE: Quests.BallBursed(int.Parse(t.identifier)); break;
					case WelrinorQuestType.DRAGON: Quests.KilledDragon(Enum.Parse<EnemyTheme>(t.identifier)); break;
					case WelrinorQuestType.BOOST: Quests.BoostUsed(Enum.Parse<BoostType>(t.identifier)); break;
					case WelrinorQuestType.STARS: Quests.LevelWon(3); break;
				}
	}

	[Fact]
	public void FinishedTasksLetTheQuestWindowPayItsRewardOnce()
	{
		StartGame(320);
		var quest = Quests.ActiveQuest;
		Assert.InRange(quest.tasks.Count, 2, 3);
		Assert.InRange(quest.GetTimeRemaining().TotalHours, 0, 24);
		quest.reward = new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 20, ReasonLabel.QuestGift);

		PlayUntilDone(quest);
		Assert.True(quest.IsCompleted());

		Run("wait 3", "scene 3", "wait 2");
		int gems = ItemManager.Gems;
		string output = Run("click QuestButton", "wait 1", "click rewardButton", "wait 3");
		Assert.False(output.Contains("[host]"), output);
		Assert.Equal(gems + 20, ItemManager.Gems);
		Assert.False(UnityEngine.Object.FindObjectOfType<WelrinorQuestUI>().rewardButton.interactable);

		Restart();
		Assert.True(Quests.ActiveQuest.IsAwarded);
	}

	[Fact]
	public void WinsCountOneToThreeStarsAndBubblesOnlyTheirColour()
	{
		StartGame(320);
		var quest = Quests.ActiveQuest;
		quest.tasks.Clear();
		quest.tasks.Add(new WelrinorQuestTask { type = WelrinorQuestType.STARS, identifier = "STARS", endCounter = 40 });
		quest.tasks.Add(new WelrinorQuestTask { type = WelrinorQuestType.BUBBLE, identifier = "1", endCounter = 200 });

		Quests.LevelWon(5);
		Quests.LevelWon(0);
		Quests.BallBursed(2);
		Quests.BallBursed(1);
		Assert.Equal(4, quest.tasks[0].counter);
		Assert.Equal(1, quest.tasks[1].counter);
	}

	[Fact]
	public void TheQuestLastsItsDayAndYesterdaysIsReplaced()
	{
		StartGame(320);
		var id = Quests.ActiveQuest.reward.Id;
		Restart();
		Assert.Equal(id, Quests.ActiveQuest.reward.Id);

		Restart(() =>
		{
			var saved = JObject.Parse(ObscuredPrefs.GetString(Key));
			saved["start"] = saved["start"].Value<DateTime>().AddDays(-1);
			saved["end"] = saved["end"].Value<DateTime>().AddDays(-1);
			ObscuredPrefs.SetString(Key, saved.ToString());
		});
		Assert.NotEqual(id, Quests.ActiveQuest.reward.Id);
		Assert.True(Quests.ActiveQuest.IsActive());
	}
}
