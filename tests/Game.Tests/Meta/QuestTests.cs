using System;
using System.Collections.Generic;
using System.Linq;
using Flow;
using Xunit;

namespace Meta;

/// <summary>Job 28: daily quests — 2 or 3 tasks a day from 04:00, progress from play, one reward.</summary>
public class QuestTests : FlowTest
{
	static WelrinorQuest Quest => WelrinorQuestManager.Instance.ActiveQuest;

	// What the player holds of the quest's reward (gems or a boost: lives are full when it is drawn).
	static int Held(GiftManager.GiftType type) => type == GiftManager.GiftType.GEMS ? ItemManager.Gems
		: BoostManager.Instance.GetBoostCount(type == GiftManager.GiftType.COLORFUL ? BoostType.Magic : Enum.Parse<BoostType>(type.ToString(), true));

	static bool Has(WelrinorQuestType type) => Quest.tasks.Any(t => t.type == type);

	[Fact]
	public void WonLevelsCountTowardTheQuestAndItsWindowPaysTheFinishedQuestOnce()
	{
		StartGame(320);
		Assert.InRange(Quest.tasks.Count, 2, 3);
		Assert.InRange(Quest.GetTimeRemaining().TotalHours, 0, 24);
		// The tester tool draws quests until one counts stars and bubbles.
		Run("add TestLevels", "gui ^", "wait 0.1");
		for (int i = 0; i < 30 && !(Has(WelrinorQuestType.STARS) && Has(WelrinorQuestType.BUBBLE)); i++) Run("gui RefresgQuest");
		Run("gui Close");
		var quest = Quest;

		// Levels from the map, until each bubble task's colour has burst (one level at most, nearly always).
		Run("click Play", "wait 3", "call LevelSelectController.ShowPlayDialog 15", "wait 1");
		var won = new List<int>();
		for (int level = 15; level < 18 && (won.Count == 0 || quest.tasks.Any(t => t.type == WelrinorQuestType.BUBBLE && t.counter == 0)); level++)
		{
			Run("click PlayGame", "wait 3");
			CloseLevelHelp();
			WinWithOneShot();
			Run("click NextLevel", "wait 8");
			won.Add(level);
		}
		// Bubbles count their colour, a win its 1 to 3 stars; no dragon was knocked out, no boost used.
		foreach (var t in quest.tasks)
			Assert.True(t.type == WelrinorQuestType.BUBBLE ? t.counter > 0
				: t.counter == (t.type == WelrinorQuestType.STARS ? won.Sum(l => Math.Max(1, LevelPlayerPrefs.GetStar(l))) : 0), t.ToString());

		// The tester tool finishes the rest (hundreds of bubbles); the quest window pays once.
		var reward = quest.reward;
		int held = Held(reward.type);
		string output = Run("gui ^", "wait 0.1", "gui Complete Quest", "gui Close", "wait 1",
			"click QuestButton", "wait 1", "click rewardButton", "wait 3", "click rewardButton", "wait 3");
		Assert.False(output.Contains("[host]"), output);
		Assert.Equal(held + reward.quantity, Held(reward.type));
		Assert.False(UnityEngine.Object.FindObjectOfType<WelrinorQuestUI>().rewardButton.interactable);

		Restart();
		Assert.True(Quest.IsAwarded);
	}

	[Fact]
	public void TheQuestLastsItsDayAndYesterdaysIsReplaced()
	{
		StartGame(320);
		var id = Quest.reward.Id;
		Restart();
		Assert.Equal(id, Quest.reward.Id);

		// Back in the app a day later: the saved quest is yesterday's.
		Run("pause", "wait 86400", "resume");
		Assert.NotEqual(id, Quest.reward.Id);
		Assert.True(Quest.IsActive());
	}
}
