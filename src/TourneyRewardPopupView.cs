/*
 * Shows the rewards earned in the previous tourney and hands them out. Show only proceeds while
 * the previous Tourney's IsRewardCollected is false. Initialize then builds chests for the league
 * and global rewards, fills the rank texts and star total, and sets IsRewardCollected at once,
 * before anything is claimed. Each chest stays in RewardViewList while unclaimed: clicking one
 * opens it by itself and drops it from the list, while GiveRewards or OnClose merges whatever
 * remains into a single burst and hides the popup when that burst completes.
 */
using DeviceHardware;
using Google2u;
using Welrinor;
using Welrinor.Dalmelix.API;
using Runner;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tournament;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using static GiftManager;

public class TourneyRewardPopupView : MonoBehaviour
{
    public GameObject Popupcontent;
    public TourneyRewardView LeagueRewardView;
    public TourneyRewardView GlobalRewardView;
    public TourneyRewardView PremiumRewardView;
    public Transform LeagueRewardParent;
    public Transform GlobalRewardParent;
    public Transform PremiumRewardParent;
    public WelrinorText TotalStars;
    public WelrinorText LeagueRank;
    public WelrinorText GlobalRank;
    public WelrinorText PremiumRank;
    public WelrinorText CountryRank;

    [SerializeField] private SkeletonDataAsset goldChestData;
    [SerializeField] private SkeletonDataAsset silverChestData;
    [SerializeField] private SkeletonDataAsset broneChestData;
    [SerializeField] private SkeletonDataAsset woodenChestData;

    [SerializeField] private GameObject collectButton;
    [SerializeField] GameObject GoldenChest;
    [SerializeField] GameObject SilverChest;
    [SerializeField] GameObject BronzeChest;
    [SerializeField] GameObject WoodenChest;

    /// <summary>
    /// Holds the chests not yet claimed; it is null until Initialize gets past its early return,
    /// which OnClose checks for.
    /// </summary>
    List<TourneyRewardView> RewardViewList;

    [SerializeField] private GameObject TintBg;

    public void Initialize()
    {
        if (WelrinorSingleton<DalmelixTourneyManager>.Instance.GetPreviousTourney().IsRewardCollected)
        {
            return;
        }

        RewardViewList = new List<TourneyRewardView>();


        PopulateChests(WelrinorSingleton<DalmelixTourneyManager>.Instance.GetPreviousTourney());

        TotalStars.Set(WelrinorSingleton<DalmelixTourneyManager>.Instance.GetPreviousTourney().TotalStar.ToString());

        // This is set on display rather than on claiming, so a later Show or Initialize does
        // nothing even if the player never opened a chest.
        WelrinorSingleton<DalmelixTourneyManager>.Instance.GetPreviousTourney().IsRewardCollected = true;
    }

    private void PopulateChests(Tourney lastSeason)
    {
        if (lastSeason.LeagueReward != null)
        {
            AddChest(lastSeason.LeagueReward, LeagueRewardView, LeagueRewardParent,ReasonLabel.TourneyLeague);
            LeagueRank.Set(lastSeason.LeagueReward.Rank.ToString());
        }
        else
        {
            // A null skeleton asset makes the view hide its chest graphic. This view is never
            // added to RewardViewList, so it counts neither for the collect button nor for
            // _CollectAll.
            LeagueRewardView.SetupReward(null);
            LeagueRank.Set("50+");
        }

        if (lastSeason.GlobalReward != null)
        {
            AddChest(lastSeason.GlobalReward, GlobalRewardView, GlobalRewardParent,ReasonLabel.TourneyGlobal);
            GlobalRank.Set(lastSeason.GlobalReward.Rank.ToString());
        }
        else
        {
            GlobalRewardView.SetupReward(null);
            GlobalRank.Set("100+");
        }

        if (lastSeason.CountryReward != null)
        {
            CountryRank.Set(lastSeason.CountryReward.Rank.ToString());
        }
        else
        {
            CountryRank.Set("100+");
        }

        if (lastSeason.PremiumReward != null)
        {
            PremiumRank.Set(lastSeason.PremiumReward.Rank.ToString());
        }
        else
        {
            PremiumRank.Set("100+");
        }

        collectButton.SetActive(true);
    }

    void AddChest(PrizePattern prize, TourneyRewardView rewardView, Transform rewardParent, ReasonLabel reasonLabel)
    {
        TintBg.SetActive(true);
      

        List<GiftReward> giftRewards = new List<GiftReward>();

        // Draws prize.PowerUp random gifts and merges duplicates by type into the first gift of
        // that type, so three draws of one type become a single entry with their summed quantity.
        for (int i = 0; i < prize.PowerUp; i++)
        {
            GiftReward gift = WelrinorSingleton<GiftManager>.Instance.GetRandomGift(1, false, false, true, false);

            if (giftRewards.Exists(g => g.type == gift.type))
            {
                giftRewards.Find(g => g.type == gift.type).quantity += gift.quantity;
            }
            else
            {
                giftRewards.Add(gift);
            }
        }

            giftRewards.Add(new GiftReward(GiftType.GEMS, prize.Coin, reasonLabel));
        

        // Ranges are tested in the order 1, 2, 3, so a range covering ranks 2 to 5 gets the silver
        // chest, and one holding none of 1, 2 or 3 gets the wooden chest.
        if (prize.RankRange.Contains(1))
        {
            rewardView.SetupReward(goldChestData);
        }
        else if (prize.RankRange.Contains(2))
        {
            rewardView.SetupReward(silverChestData);
        }
        else if (prize.RankRange.Contains(3))
        {
            rewardView.SetupReward(broneChestData);
        }
        else
        {
            rewardView.SetupReward(woodenChestData);
        }

        rewardView.Reward = giftRewards;
        // The view raises Clicked from its own OnClick before giving its rewards. That lets
        // OnRewardClick drop the chest here, so _CollectAll will not hand out the same rewards
        // again.
        rewardView.Clicked += OnRewardClick;
        RewardViewList.Add(rewardView);
        rewardView.gameObject.SetActive(true);
 
    }

    void OnRewardClick(TourneyRewardView rewardView)
    {
        rewardView.Clicked -= OnRewardClick;
        RewardViewList.Remove(rewardView);

        if(RewardViewList.Count <= 0)
        {
            collectButton.SetActive(false);
        }
    }

    IEnumerator _CollectAll()
    {
        // The loop body clears RewardViewList, so it runs once. Each view's Reward list is emptied
        // into final and its chest shows the empty animation, then all gifts go out in one burst,
        // with Hide run from the burst's completion callback.
        while (RewardViewList.Count > 0)
        {
            List<GiftReward> final = new List<GiftReward>();

            foreach (TourneyRewardView rewardView in RewardViewList)
            {
                AddRewardsTo(ref final, rewardView.Reward);
                rewardView.Clicked -= OnRewardClick;
                rewardView.ShowEmptyChest();
            }

            RewardViewList.Clear();
            WelrinorSingleton<GiftManager>.Instance.GiveGiftsInBurst(final, transform.position, () => { Hide(); });
        }

        yield return null;
    }

    public void GiveRewards()
    {
        StartCoroutine(_CollectAll());
    }

    public void OnClose()
    {
        // When Initialize never built the list, or every chest was already opened, there is
        // nothing to give and the popup just hides.
        if (RewardViewList != null && RewardViewList.Count > 0)
        {
            StartCoroutine(_CollectAll());
        }
        else
        {
            Hide();
        }
    }

    private void AddRewardsTo(ref List<GiftReward> final, List<GiftReward> individual)
    {
        foreach (GiftReward gift in individual)
        {
            // GiftReward is modified through the result of Find, so it is a reference type.
            // Quantities are added onto the gift object already in final, and a gift of a new type
            // is stored as that same object.
            if (final.Exists(g => g.type == gift.type))
            {
                final.Find(g => g.type == gift.type).quantity += gift.quantity;
            }
            else
            {
                final.Add(gift);
            }
        }

        individual.Clear();
    }

    public void Hide()
    {
        TintBg.SetActive(false);
        Popupcontent.GetComponent<PlaneTweener>().Close();
    }

    public void Show()
    {
        if(!WelrinorSingleton<DalmelixTourneyManager>.Instance.GetPreviousTourney().IsRewardCollected)
        {
            Initialize();
            Popupcontent.SetActive(true);
        }
    }

}
