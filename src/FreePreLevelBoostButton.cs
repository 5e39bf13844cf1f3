using System;
using System.Collections.Generic;
using Welrinor;

/// <summary>
/// Pre-level offer of one free boost for a rewarded video (the level's boosts, or the Neverland ones).
/// The boost joins the selected pre-level boosts as a free one and the caller is told which it was.
/// </summary>
public class FreePreLevelBoostButton : WelrinorButtonBase
{
	public bool neverlandBoosts;

	Action<BoostType> onAwarded;

	public void Show(Action<BoostType> onAwarded)
	{
		this.onAwarded = onAwarded;
		gameObject.SetActive(WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= UnlockManager.PRE_BOOSTER_REWARDED_VIDEO &&
			WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo());
	}

	protected override void OnClick()
	{
		base.OnClick();
		WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() =>
		{
			if (this == null)
			{
				return;
			}
			List<BoostType> boosts = neverlandBoosts ?
				new List<BoostType> { BoostType.Freeze, BoostType.Parachute, BoostType.SuperBomb, BoostType.Sheild, BoostType.DoubleCollectiable } :
				new List<BoostType> { BoostType.Arrow, BoostType.Splash, BoostType.ThunderBubble };
			BoostType boost = WelrinorSingleton<BoostManager>.Instance.GetRandomBoost(boosts);
			gameObject.SetActive(false);
			if (boost == BoostType.None)
			{
				return;
			}
			WelrinorSingleton<BoostManager>.Instance.AddFreeAwardedBoost(boost);
			if (onAwarded != null)
			{
				onAwarded(boost);
			}
		});
	}
}
