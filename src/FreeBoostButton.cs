using System.Collections.Generic;
using Welrinor;

/// <summary>
/// In-game offer of one free gameplay boost for a rewarded video, shown once the pre-level boosts
/// are handed out. The boost is loaded into the cannon at once.
/// </summary>
public class FreeBoostButton : WelrinorButtonBase
{
	BoostType boost = BoostType.None;

	public void Show()
	{
		boost = BoostType.None;
		if (!GlobalData.IsNeverlandLevel() && GlobalData.GetCurrentLevel() >= UnlockManager.IN_GAME_BOOST_REWARDED_VIDEO &&
			WelrinorSingleton<AdvManager>.Instance.HasRewardedVideo())
		{
			boost = WelrinorSingleton<BoostManager>.Instance.GetRandomBoost(new List<BoostType> { BoostType.Bomb, BoostType.Magic, BoostType.Fireball, BoostType.Snake });
		}
		gameObject.SetActive(boost != BoostType.None);
	}

	protected override void OnClick()
	{
		base.OnClick();
		WelrinorSingleton<AdvManager>.Instance.ShowRewardedVideo(() =>
		{
			if (this == null || boost == BoostType.None)
			{
				return;
			}
			WelrinorSingletonSafe<BoostDialogUI>.Instance.AwardFreeBoost(boost, 1, ReasonLabel.RewardedVideo, true);
			boost = BoostType.None;
			gameObject.SetActive(false);
		});
	}
}
