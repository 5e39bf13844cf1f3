using System;
using UnityEngine;
using Welrinor;

/// <summary>
/// Gem box on an achievement level of the map. It shows locked until the level is passed; when the
/// level was just passed, it queues its opening with the map's pop-up sequence and gives its gems.
/// </summary>
public class MapAchievementBox : MonoBehaviour
{
	WelrinorMapAchievement achievement;
	Action onOpened;

	public void Initialize(int level)
	{
		achievement = WelrinorSingleton<WelrinorMapAchievementManager>.Instance.GetAchievement(level);
		if (achievement == null)
		{
			return;
		}
		bool passed = WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked > level;
		bool justPassed = passed && LevelSelectController.NewUnlockedLevel - 1 == level && !LevelSelectController.NewLevelRewardRecieved;
		Play(passed && !justPassed ? achievement.UnlockedAnim : achievement.LockedAnim);
		if (justPassed && ShowAdPopup.HasInstance)
		{
			onOpened = ShowAdPopup.Instance.SetUnlockingFunction(Open);
		}
	}

	void Open()
	{
		LevelSelectController.NewLevelRewardRecieved = true;
		Play(achievement.OpeningAnim);
		WelrinorSingleton<GiftManager>.Instance.AddGems(WelrinorRandom.pickRandom(achievement.RewardGems), ReasonLabel.Unknown, transform.position);
		if (onOpened != null)
		{
			onOpened();
		}
	}

	void Play(string state)
	{
		Animator animator = GetComponentInChildren<Animator>(true);
		if (animator != null)
		{
			animator.Play(state);
		}
	}
}
