/*
 * Builds the friends ranking for one level. It gathers scores for social-map friends and local
 * link friends, sorts them, tops the list up with random invitable Facebook friends and fills
 * pooled row objects through a coroutine. Activate reruns this on enable and whenever a Facebook
 * login, invitable-friend load, Facebook user data load or Dalmelix data load fires. It also
 * downloads the local user's photo from Facebook or the native game service. DataRefreshed tells
 * listeners when the ranking or MyPhoto changes, and Show waits for Facebook user info before
 * setting the background and calling back.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor.Dalmelix;
using Welrinor.Dalmelix.API;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;
using System.Linq;
using Google2u;
using Welrinor;

public class MogasLBCanvas : WelrinorSingletonSafe<MogasLBCanvas>
{
  public static Action DataRefreshed = () => { };

  private static bool ADD_ZERO_SCORE = true;
  private const int MAX_GAP_LEVEL = 100;
  
  [HideInInspector]
  public Texture2D MyPhoto;
  [HideInInspector]
  public bool IsFbPhoto;

  public MogasLBFriendUI friendPrefab;
  public GameObject BG;
  public GameObject InviteFriendButton;
  public Transform parent;
  public Transform connectFbButton;
  public ScrollRect myScrollBar;
  [SerializeField]
  Canvas fbCanvas;
  [SerializeField]
  GameObject InviteFriendInfoPopup;

  /// <summary>
  /// Ranked entries followed by invitable entries, in display order; spawnedFriends is the pool of
  /// row objects reused across rebuilds.
  /// </summary>
  public List<MogasLBFriend> LevelScoreList = new List<MogasLBFriend>();
  public List<MogasLBFriendUI> spawnedFriends = new List<MogasLBFriendUI>();
  public GameObject backGround;
  public GameObject backGroundPink;
  public GameObject backGroundBlue;

  [SerializeField]
  TweenMe tweenMe;
  /// <summary>
  /// When true the ranking uses each player's max level instead of one level's score; Initialize
  /// sets it for level ids outside 1 to 6000 and only Show can clear it.
  /// </summary>
  bool highLevelLB;
  new void Awake()
  {
    base.Awake();
    if (myScrollBar == null)
    {
      myScrollBar = GetComponentInChildren<ScrollRect>();
    }
    // Each handler is removed before being added so repeated Awake calls leave one subscription;
    // OnDestroy removes them all.
    FacebookManager.OnLogin -= Activate;
    FacebookManager.OnLogin += Activate;
    WelrinorSPFacebook.OnInvitableFriendsLoaded -= ActivateFb;
    WelrinorSPFacebook.OnInvitableFriendsLoaded += ActivateFb;
    SPFacebook.OnUserDataRequestCompleteAction -= ActivateFbRes;
    SPFacebook.OnUserDataRequestCompleteAction += ActivateFbRes;
    UM_GameServiceManager.OnPlayerConnected -= DownloadMyImage;
    UM_GameServiceManager.OnPlayerConnected += DownloadMyImage;
    Dalmelix.OnDataLoaded -= Activate;
    Dalmelix.OnDataLoaded += Activate;
  }
  void OnEnable()
  {
    // A disabled Dalmelix hides the canvas instead of building it.
    if (WelrinorSingleton<Dalmelix>.HasInstance && !WelrinorSingleton<Dalmelix>.Instance.ENABLED)
    {
      gameObject.SetActive(false);
      return;
    }
    Activate();
    DownloadMyImage();
    myScrollBar.normalizedPosition = Vector2.right;
  }
  void OnDestroy()
  {
    FacebookManager.OnLogin -= Activate;
    WelrinorSPFacebook.OnInvitableFriendsLoaded -= ActivateFb;
    SPFacebook.OnUserDataRequestCompleteAction -= ActivateFbRes;
    UM_GameServiceManager.OnPlayerConnected -= DownloadMyImage;
    Dalmelix.OnDataLoaded -= Activate;
  }
  void DownloadMyImage()
  {
    // Destroyed Unity objects compare equal to null, and the static events can still call in after
    // destruction.
    if (this == null)
    {
      return;
    }
    // Facebook user info is tried before the native game service player; with neither, no photo is
    // requested.
    if (SPFacebook.HasInstance && SPFacebook.Instance.userInfo != null)
    {
      IsFbPhoto = true;
      WelrinorSPFacebook.Instance.LoadFbUserPhoto(SPFacebook.Instance.userInfo, PhotoDownloaded, true);
    }
    else if (UM_GameServiceManager.HasInstance && LoginManager.HasInstance && UM_GameServiceManager.Instance.IsConnected && UM_GameServiceManager.Instance.Player != null)
    {
      IsFbPhoto = false;
      LoginManager.Instance.LoadNativeUserPhoto(UM_GameServiceManager.Instance.Player, PhotoDownloaded);
    }
  }
  void PhotoDownloaded(Texture2D photo)
  {
    // Invalid textures are ignored, so MyPhoto keeps its previous value.
    if (this != null && WelrinorSingleton<DownloadImage>.Instance.IsValidTex2D(photo))
    {
      MyPhoto = photo;
      DataRefreshed();
    }
  }
  void ActivateFbRes(FB_Result unused)
  {
    ActivateFb();
  }
  void ActivateFb()
  {
    if (this == null || !FacebookManager.HasInstance)
    {
      return;
    }
    DownloadMyImage();
    Activate();
  }
  void Activate()
  {
    if (this == null || !FacebookManager.HasInstance)
    {
      return;
    }
    // Template and extra controls start hidden; Set shows BG and the invite button again once rows
    // are filled.
    friendPrefab.gameObject.SetActive(false);
    BG.gameObject.SetActive(false);
    InviteFriendButton.SetActive(false);
    connectFbButton.gameObject.SetActive(false);
    myScrollBar.enabled = true;
    // With Dalmelix not initialized and friend permission granted, nothing is shown until a later
    // event reruns this.
    if (WelrinorSingleton<Dalmelix>.Instance.IsInitialized) 
    {
      Initialize(LevelSelectController.QueuedLevel);
    }
    else if (!FacebookManager.Instance.HasGrantedFriendsPermissions)
    {
      connectFbButton.gameObject.SetActive(true);
      myScrollBar.enabled = false;
    }
  }
  void Clean()
  {
    foreach (var i in spawnedFriends)
    {
      i.gameObject.SetActive(false);
    }
    LevelScoreList.Clear();
  }

  void Initialize(int levelId)
  {
    Clean();
    // For example, level 0 or 6001 switches to max-level mode and ranks by levelId 0; level 25
    // ranks by the level 25 score unless the mode was already on.
    if (levelId <= 0 || levelId > 6000)
    {
      highLevelLB = true;
    }
    levelId = highLevelLB ? 0 : levelId;

    for (int i = 0; i < WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.FriendIds.Count; i++)
    {
      string userId = WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.FriendIds.ElementAt(i);
      // In max-level mode the score is clamped to 1..6000, so a friend with max level score 0
      // shows as 1.
      long score = !highLevelLB ? WelrinorSingleton<Dalmelix>.Instance.ScoreManager.GetScore(userId, levelId, 0) : (long)Mathf.Clamp(WelrinorSingleton<Dalmelix>.Instance.ScoreManager.GetUserMaxLevelScore(userId, 0), 1, 6000);
      if (userId == WelrinorSingleton<Dalmelix>.Instance.UserId)
      {
        // For the local user the higher of the server score and the local record wins: the max
        // unlocked level in max-level mode, otherwise the stored score for this level.
        long max = highLevelLB ? Mathf.Clamp(LevelPlayerPrefs.GetMaxUnlockedLevel(), 1, 6000) : LevelPlayerPrefs.GetScore(levelId);
        score = System.Math.Max(score, max);
      }

      MogasLBFriend friend;
      if (WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap.ContainsKey(userId))
      {
        Debug.Log("user id map contains key" + Welrinor.WelrinorJsonConvert.Serialize(WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap[userId]));
        friend = new MogasLBFriend(WelrinorSingleton<Dalmelix>.Instance.SocialMapManager.UserIdMap[userId], score);
      }
      else
      {
        // Friends missing from UserIdMap still get a row with a fixed name and their score.
        friend = new MogasLBFriend(new MogasSocialMap() { Name = "RandomName"}, score);
      }
      LevelScoreList.Add(friend);
    }
    if(WelrinorSingleton<DalmelixLinkFriendsManager>.HasInstance && WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.GetLocalLinkFriends() != null &&  WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.GetLocalLinkFriends().Count > 0)
    {
      foreach (var frnd in WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.GetLocalLinkFriends())
      {
        // Each link friend pair adds both sides, skipping user ids already listed; an exception
        // from one pair is swallowed so the rest still load.
        try
        {
          if (!LevelScoreList.Exists(item => item.UserId == frnd.UserId))
            LevelScoreList.Add(CreateLBFriendFromLinkFriend(frnd.UserName,frnd.UserId, levelId, frnd.UserDp));

          if (!LevelScoreList.Exists(item => item.UserId == frnd.FriendId))
            LevelScoreList.Add(CreateLBFriendFromLinkFriend(frnd.FriendName,frnd.FriendId, levelId, frnd.FriendDp));
        }
        catch { }
      }
    }

    // Descending by score, with ties ordered by the higher max level first.
    LevelScoreList.Sort((f1, f2) =>
        {
          if (f2.Score == f1.Score)
          {
            return f2.GetMaxLevel().CompareTo(f1.GetMaxLevel());
          }
          return f2.Score.CompareTo(f1.Score);
        });

    if (LevelScoreList.Count > 0)
      LevelScoreList[0].IsTopRanker = true;

    // Asks for enough invitable friends to fill six rows, but never fewer than two: 3 ranked
    // friends ask for 3, and 5 or more ask for 2.
    List<MogasLBFriend> invitableFriends = AddInvitableFriends(Math.Max(2,6 - LevelScoreList.Count));

    // Invitable entries are appended after sorting and after IsTopRanker is set, so their
    // Int32.MaxValue score does not move them ahead of ranked players.
    if (invitableFriends != null && invitableFriends.Count > 0)
    {
      for (int i = 0; i < invitableFriends.Count; i++)
      {
        LevelScoreList.Add(invitableFriends[i]);
      }
    }

    // Unity does not run coroutines on an inactive object, so rows are filled only while the
    // canvas is active; DataRefreshed fires either way.
    if (gameObject.activeInHierarchy)
    {
      StartCoroutine(SpawnToLeaderboard(LevelScoreList));
    }
    DataRefreshed();
  }

  private MogasLBFriend CreateLBFriendFromLinkFriend(string name,string id, int levelId, string dp)
  {
    // Link friends are tagged with DalmelixLinkFriendsManager.LINK_FRIEND_SOCIAL_ID and scored on
    // the same levelId as everyone else.
    return new MogasLBFriend(new MogasSocialMap() { Name = name, UserId = id, SocialId = DalmelixLinkFriendsManager.LINK_FRIEND_SOCIAL_ID, PhotoUrl = dp }, WelrinorSingleton<Dalmelix>.Instance.ScoreManager.GetScore(id, levelId, 0));
  }

  List<MogasLBFriend> AddInvitableFriends(int max)
  {
    List<MogasLBFriend> FriendList = new List<MogasLBFriend>();
    if (WelrinorSingleton<WelrinorSPFacebook>.HasInstance && WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends != null &&
        WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends.Count > 0)
    {
      int count = 0;
      // Stops after max unique picks or once the pick count reaches the number of invitable
      // friends; repeated picks are thrown away and drawn again.
      while (count < max && count < WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends.Count)
      {
        FB_UserInfo info = WelrinorRandom.pickRandom(WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriendsList, Math.Max(10, max));
        if (!IsFriendAlreadyInList(FriendList, info.Id))
        {
          FriendList.Add(new MogasLBFriend(info.Id, info.Name, WelrinorSingleton<WelrinorSPFacebook>.Instance.GetProfilePicUrl(info)));
          count++;
        }
      }
    }
    return FriendList;
  }

  bool IsFriendAlreadyInList(List<MogasLBFriend> list, string newUserId)
  {
    for (int i = 0; i < list.Count; i++)
    {
      // Compares Facebook ids, which for invitable entries is the token passed to their
      // constructor.
      if (newUserId == (list[i].GetFbId()))
      {
        return true;
      }
    }
    return false;
  }

  System.Collections.IEnumerator SpawnToLeaderboard(List<MogasLBFriend> friendList)
  {
    yield return StartCoroutine(EnsureNumSpawned(friendList.Count));
    int i = 0;
    // Each shown row is filled in list order; rows beyond the list are hidden.
    foreach (var friendUI in spawnedFriends)
    {
      if (i < friendList.Count)
      {
        Set(friendUI, friendList[i++]);
      }
      else
      {
        friendUI.gameObject.SetActive(false);
      }
    }
  }
  System.Collections.IEnumerator EnsureNumSpawned(int spawnCount)
  {
    // Only the shortfall is instantiated. For 14 new rows from an empty pool, the coroutine pauses
    // 0.2 seconds after the 2nd, 8th and 14th row, when the remaining count hits 12, 6 and 0.
    int numSpawn = spawnCount - spawnedFriends.Count;
    while (numSpawn > 0)
    {
      var friendUI = Instantiate(friendPrefab) as MogasLBFriendUI;
      friendUI.transform.SetParent(parent, false);
      spawnedFriends.Add(friendUI);
      numSpawn--;
      if (numSpawn % 6 == 0)
      {
        yield return new WaitForSeconds(0.2f);
      }
    }
    if (spawnedFriends.Count > 0)
    {
      // The first row, which shows the top entry, has its rope object hidden.
      spawnedFriends[0].ropeObj.SetActive(false);
    }
  }

  void Set(MogasLBFriendUI friendUI, MogasLBFriend friend)
  {
    BG.gameObject.SetActive(true);
    // The invite button appears only while logged in to Facebook.
    if (FacebookManager.HasInstance && FacebookManager.Instance.IsLoggedIn)
    {
      InviteFriendButton.SetActive(true);
    }
    friendUI.gameObject.SetActive(true);
    friendUI.Initialize(friend);
  }

  public void SetCanvasOrder(int order)
  {
    fbCanvas.sortingOrder = order;
  }

  public void Show(Action callback,bool highlevelLB = false)
  {
    highLevelLB = highlevelLB;
    // Without Facebook user info the callback is delayed until it arrives, since UpdateBg reads
    // its gender.
    if (SPFacebook.Instance.userInfo == null)
    {
      StartCoroutine(_ShowWhenDataLoaded(callback));
    }
    else
    {
      UpdateBg();
      callback();
    }
  }

  System.Collections.IEnumerator _ShowWhenDataLoaded(Action callback)
  {
    yield return new WaitWhile(delegate()
    {
      return SPFacebook.Instance.userInfo == null;
    });
    UpdateBg();
    callback();
  }

  void UpdateBg()
  {
    // Male shows the blue background, female the pink one, and any other value neither; the
    // default background is always hidden.
    backGroundBlue.gameObject.SetActive(SPFacebook.Instance.userInfo.Gender == FB_Gender.Male);
    backGroundPink.gameObject.SetActive(SPFacebook.Instance.userInfo.Gender == FB_Gender.Female);
    backGround.gameObject.SetActive(false);
  }

  public void OnInviteFriendClick()
  {
    if (FacebookManager.Instance.IsLoggedIn)
    {
      string dynamicLink = ValbeNex.ValbeNexDynamicLinks.Instance.GetDynamicLink();
      Debug.LogError(dynamicLink);
      // Nothing is shared when not logged in or when no dynamic link is available.
      if (!string.IsNullOrEmpty(dynamicLink))
      {
        WelrinorSocialShareUtility.ShareMedia("FrozenPop", dynamicLink);
      }
    }
  }
  public void OnInviteFriendInfoClick()
  {
    InviteFriendInfoPopup.SetActive(true);
  }
  public void OnInviteFriendInfoCloseClick()
  {
    InviteFriendInfoPopup.GetComponent<PlaneTweener>().CloseDisable();
  }
}
