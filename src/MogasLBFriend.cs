/*
 * Holds one ranking entry: score, social id, user id, name and photo address. An entry is built
 * either from a MogasSocialMap with a score or as an invitable Facebook friend. The social id
 * prefix decides the entry's kind. LoadPhoto uses that kind to find a picture, trying the stored
 * photo address, then Facebook, then the native Google player, and calls back with null when none
 * of them applies.
 */
using UnityEngine;
using System;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using Welrinor;

public class MogasLBFriend
{
  public long Score { get; set; }
  public string SocialId { get; set; }
  public string UserId { get; set; }
  public string Name { get; set; }
  public string PhotoUrl { get; set; }
  public bool IsInvitable { get; set; }
  public bool IsTopRanker { get; set; }
  public MogasLBFriend(MogasSocialMap map, long score)
  {
    SocialId = map.SocialId;
    UserId = map.UserId;
    Name = map.Name;
    PhotoUrl = map.PhotoUrl;
    Score = score;
    IsInvitable = false;
    IsTopRanker = false;
  }
  public MogasLBFriend(string invitableToken, string name, string photoUrl)
  {
    // Prefixing the token lets GetFbId return it: abc becomes Facebook.abc, and GetFbId gives abc
    // back.
    SocialId = "Facebook." + invitableToken;
    UserId = string.Empty;
    Name = name;
    PhotoUrl = photoUrl;
    Score = Int32.MaxValue;
    IsInvitable = true;
    IsTopRanker = false;
  }
  public long GetMaxLevel()
  {
    if (Dalmelix.HasInstance)
    {
      long tempMaxLevel = 0;
      if (UserId == Dalmelix.Instance.UserId)
      {
        // For the local user, an unlocked level of 42 gives 41, which is used if it beats the
        // server's max level score.
        tempMaxLevel = LevelPlayerPrefs.GetMaxUnlockedLevel() - 1;
      }
      return System.Math.Max(tempMaxLevel, Dalmelix.Instance.ScoreManager.GetUserMaxLevelScore(UserId));
    }
    // Without a Dalmelix instance every entry reports 0.
    return 0;
  }
  public bool IsFbUser()
  {
    return SocialId.StartsWith("Facebook.");
  }
  public string GetFbId()
  {
    if (IsFbUser())
    {
      return SocialId.Substring("Facebook.".Length);
    }
    return string.Empty;
  }
  public bool IsNativeUser()
  {
    return SocialId.StartsWith("Google.");
  }
  public string GetNativeId()
  {
    if (IsNativeUser())
    {
      return SocialId.Substring("Google.".Length);
    }
    return string.Empty;
  }
  public void LoadPhoto(Action<Texture2D> downloaded)
  {
    if (!string.IsNullOrEmpty(PhotoUrl))
    {
      // Invitable entries pass false as the last argument and all others pass true.
      WelrinorSingleton<DownloadImage>.Instance.Download(PhotoUrl, downloaded, !IsInvitable);
      return;
    }
    string fbId = GetFbId();
    if (!string.IsNullOrEmpty(fbId))
    {
      FB_UserInfo info = null;
      bool isInvitableFriend = false;
      // Facebook info is looked up in order: the logged-in user, loaded friends, then invitable
      // friends, which also get false as the last argument.
      if (fbId == SPFacebook.Instance.UserId)
      {
        info = SPFacebook.Instance.userInfo;
      }
      else if (SPFacebook.Instance.friends.ContainsKey(fbId))
      {
        info = SPFacebook.Instance.GetFriendById(fbId);
      }
      else if (WelrinorSPFacebook.Instance.WelrinorInvitableFriends.ContainsKey(fbId))
      {
        info = WelrinorSPFacebook.Instance.WelrinorInvitableFriends[fbId];
        isInvitableFriend = true;
      }
      if (info != null)
      {
        WelrinorSPFacebook.Instance.LoadFbUserPhoto(info, downloaded, !isInvitableFriend);
        return;
      }
    }

    string nativeId = GetNativeId();
    if (!string.IsNullOrEmpty(nativeId))
    {
      UM_Player player = UM_GameServiceManager.Instance.GetPlayer(nativeId);
      if (player != null)
      {
        LoginManager.Instance.LoadNativeUserPhoto(player, downloaded);
        return;
      }
    }

    // Reached when no source applies, so callers are still called back.
    downloaded(null);
  }

  public override string ToString()
  {
    return string.Format("[MogasLBFriend: Score={0}, SocialId={1}, UserId={2}, Name={3}, PhotoUrl={4}]", Score, SocialId, UserId, Name, PhotoUrl);
  }
}
