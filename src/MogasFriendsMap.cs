/*
 * Groups the connected user's social-map friends by their highest level score so the map can show
 * them per level. Initialize rebuilds friendMap from Dalmelix's SocialMapManager on enable (only
 * when connected) and on RefreshPause, then raises FriendsUpdated. GetMapFriends reads the result,
 * and GetNewFriend clones the friend prefab under this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Welrinor;
using Welrinor.Dalmelix;

public class MogasFriendsMap : WelrinorSingletonScene<MogasFriendsMap>
{
  public MogasLBFriendUI friendPrefab;

  /// <summary>
  /// Starts with an empty handler so it can be raised without a null check.
  /// </summary>
  public static event System.Action FriendsUpdated = () => { };

  /// <summary>
  /// Keyed by level, which is the friend's max level score; each list holds the friends at that
  /// level.
  /// </summary>
  Dictionary<int, List<MogasLBFriend>> friendMap = new Dictionary<int, List<MogasLBFriend>>();


  void OnEnable()
  {
    if (!WelrinorSingleton<Dalmelix>.Instance.IsConnected)
    {
      return;
    }
    Initialize();
  }

  void Clean()
  {
    friendPrefab.gameObject.SetActive(false);
  }

  protected override void RefreshPause()
  {
    base.RefreshPause();
    Initialize();
  }

  public List<MogasLBFriend> GetMapFriends(int level)
  {
    if (friendMap.ContainsKey(level))
    {
      return friendMap[level];
    }
    // Unknown levels get a new empty list that is not stored in the map.
    return new List<MogasLBFriend>();
  }

  void Initialize()
  {
    Clean();
    friendMap.Clear();
    List<MogasLBFriend> friends = new List<MogasLBFriend>(); 
    if (WelrinorSingleton<Dalmelix>.Instance.SocialMapManager != null)
    {
      for (int i = 0; i < WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.FriendIds.Count; i++)
      {
        string userId = WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.FriendIds.ElementAt(i);
        // For example, a friend whose max level score is 37 goes into the list for key 37; scores
        // below 0 or above MAX_LEVELS are only logged.
        long score = WelrinorSingleton<Dalmelix>.Instance.ScoreManager.GetUserMaxLevelScore(userId, 0);
        if (userId == WelrinorSingleton<Dalmelix>.Instance.UserId)
        {
          // The local user is left out of the map.
          continue;
        }
        if (score >= 0 && score <= WelrinorSingleton<ScoreManager>.Instance.MAX_LEVELS)
        {
          if (WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap.ContainsKey(userId))
          {
            Debug.Log("~~~~Success user: " + GetSocial(userId) + " : " + score);
            friends.Add(new MogasLBFriend(WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap[userId], score));
            int lv = (int)score;
            if (!friendMap.ContainsKey(lv))
            {
              friendMap.Add(lv, new List<MogasLBFriend>());
            }
            friendMap[lv].Add(new MogasLBFriend(WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap[userId], score));
          }
          else
          {
            WelrinorLog.Error(GetSocial(userId) + " :  Does not exist in UserIdMap");
          }
        }
        else
        {
          WelrinorLog.Warn(GetSocial(userId) + " score is  " + score);
        }
      }
      // Raised only when SocialMapManager exists; otherwise the map stays empty and no event
      // fires.
      FriendsUpdated();
    }
  }

  string GetSocial(string userId)
  {
    if (WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap.ContainsKey(userId))
    {
      return WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap[userId].SocialId + "-" + WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap[userId].Name;
    }
    return userId;
  }

  public MogasLBFriendUI GetNewFriend()
  {
    MogasLBFriendUI newObj = Instantiate(friendPrefab) as MogasLBFriendUI;
    // Passing false keeps the prefab's local layout instead of its world position.
    newObj.transform.SetParent(transform, false);
    return newObj;
  }

}
