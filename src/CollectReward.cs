/*
 * Holds at most one pending coin reward and one pending life reward, and shows the one that
 * matches the type set through SetRewardType. Show(reward, reason) stores the reward in its slot,
 * sets the icon and quantity, activates the object and raises SocialRewardsUI.RewardStatusChanged.
 * A click grants the pending reward of the selected type, clears that slot, closes the panel and
 * raises the event again.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class CollectReward : WelrinorButtonInteractable{
	
	public Image icon;
	public WelrinorText quantity;
	/// <summary>
	/// Picks the slot that IsRewardPending, Show() and OnClick read. Any type other than LIFE or
	/// GOLD makes them treat nothing as pending.
	/// </summary>
	RewardType showForType;
	WelrinorSocialRewarder.Reward coinReward;
	WelrinorSocialRewarder.Reward lifeReward;
	/// <summary>
	/// Only the gold grant uses this reason. Every call to Show(reward, reason) overwrites it.
	/// </summary>
	ReasonLabel reason = ReasonLabel.SocialRewardDefault;

	public bool IsRewardPending
    {
		get{
			if (showForType == RewardType.LIFE)
				return lifeReward != null;
			else if (showForType == RewardType.GOLD)
				return coinReward != null;

			return false;
		}
    }

	public bool IsRewardPening(RewardType rewardType)
    {
		if (rewardType == RewardType.GOLD)
			return coinReward != null;
		else if (rewardType == RewardType.LIFE)
			return lifeReward != null;

		return false;
    }

	public void SetRewardType(RewardType rewardType)
    {
		showForType = rewardType;
    }

	public void Show(){
		if(IsRewardPending){
			// Shows the stored reward again with the default reason, for example after
			// SetRewardType switched the slot.
			Show(showForType == RewardType.GOLD ? coinReward : lifeReward, ReasonLabel.SocialRewardDefault);
		}
	}

	public void Show(WelrinorSocialRewarder.Reward reward, ReasonLabel reasonVal){
		reason = reasonVal;
		// Any type other than LIFE goes into the coin slot, but only GOLD and LIFE change the
		// icon.
		if (reward.type == RewardType.LIFE)
			lifeReward = reward;
		else
			coinReward = reward;
		
		if(reward.type == RewardType.GOLD){
            icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.inAppItems.goldIcon;
		}
		else if(reward.type == RewardType.LIFE){
            icon.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.questBoostIcon.life;
		}
		
		quantity.Set(reward.quantity.ToString());
		gameObject.SetActive(true);
        SocialRewardsUI.RewardStatusChanged.Invoke();
	}

	protected override void OnClick(){
		base.OnClick();
		
		if(showForType == RewardType.LIFE){
			
			if(lifeReward != null){
                WelrinorSingleton<ItemManager>.Instance.AddLife(lifeReward.quantity);
				lifeReward = null;
			}
			
		}else if(showForType == RewardType.GOLD){
			
			if(coinReward != null){
				WelrinorSingleton<GiftManager>.Instance.AddGems(coinReward.quantity, reason);
				coinReward = null;
			}
		}
        gameObject.GetComponent<TweenMe>().CloseDisable();
        SocialRewardsUI.RewardStatusChanged.Invoke();
	}

	void OnDestroy(){
        LeanTween.cancel(gameObject);
	}
}
