using System;
using System.Collections.Generic;
using Welrinor;

/// <summary>
/// Mission of 3 goals are refreshed everyday and is initialized both in Story and Score mode.
/// The mission can be chosen from the list and may vary depending on the levels unlocked and game mode.
/// Initialize and validate on each login.
/// Rewards for each goal varies depending on levels. for story it's time consuming (gold gift), whereas on challenge it can be gems and boosters.
/// a quest is over after 24 hours. anywhere in the globe no matter which timezone. so a quest starts at 4am in USA and ends at 4pm in Japan.
/// It resets after 12am irrespective of the quest completion.
/// 
/// Missions:
/// 
/// 1. Bubbles
///     - Quest About : Popping Bubbles.
///     - White Bubble Quest: Pop XXX Bubbles.
///     - Yellow Bubble Quest: Pop YYY Bubbles.
///     - Pink Bubble Quest: Pop ZZZ Bubbles.
/// 
/// 2. Boosts
///     - Quest About : Using Boosts.
///     - Arrow Boost Quest: Use Arrow Boost X time(s).
///     - Fireball Boost Quest: Use Fireball Boost X time(s).
///     - Magic Boost Quest: Use Magic Boost X time(s).
///     - Score 
/// 
/// 3. Rescue Birds
///     - Quest About : Rescue birds.
///     - Brown Bird Quest: Save a Brown bird.
///     - Yellow Bird Quest: Save a Yellow bird.
///     - Pink Bird Quest: Save a Pink bird.
/// 
/// 4. Dragons
///     - Quest About: Knocking Dragons.
///     - Mini boss Quest : Knock out mini boss X time(s).
///     - Boss Quest: Knock out boss X time(s).
/// 
/// 5. Achievements
///     - Quest About: Achievements
///     - Stars Quest: Collect XXX Stars.
///     - Coins Quest: Collect XXX Coins.
/// </summary>
public class WelrinorQuest
{
	[Newtonsoft.Json.JsonProperty]
	DateTime start;
	[Newtonsoft.Json.JsonProperty]
	DateTime end;

	public WelrinorQuest()
	{
		start = UnbiasedTime.Instance.Now().Date.AddHours(4);
        if (UnbiasedTime.Instance.Now() < start)
        {
            end = start;
            start = end.AddHours(-24);
        }
        else
        {
            end = start.AddHours(24);
        }
        tasks = new List<WelrinorQuestTask>();
	}

	public List< WelrinorQuestTask> tasks { get; set; }

	public GiftManager.GiftReward reward { get; set; }

	public bool IsAwarded { get; set; }

	public bool IsActive()
	{
		return (start < UnbiasedTime.Instance.Now() && UnbiasedTime.Instance.Now() < end);
	}

	public TimeSpan GetTimeRemaining()
	{
		return end - UnbiasedTime.Instance.Now();
	}

    public bool IsCompleted()
    {
        foreach (var item in tasks)
        {
            if (!item.IsCompleted())
            {
                return false;
            }
        }
        return true;
    }

	public void UpdateTask(WelrinorQuestType type, string identifier, int count = 1)
	{
		foreach (var item in tasks) 
		{
			if (item.type == type && item.identifier == identifier) 
			{
				item.counter += count;
			}
		}
	}

    public override string ToString()
    {
        return WelrinorJsonConvert.Serialize(this, string.Empty);
    }
}

public class WelrinorQuestTask
{

	public WelrinorQuestTask()
	{
		counter = 0;
	}

	public WelrinorQuestType type { get; set; }

	public string identifier { get; set; }

	public int counter { get; set; }

	public int endCounter { get; set; }

	public bool IsCompleted()
	{
		return counter >= endCounter;
	}

    public override string ToString()
    {
        return string.Format("[WelrinorQuestTask: type={0}, identifier={1}, counter={2}, endCounter={3}]", type, identifier, counter, endCounter);
    }
}
