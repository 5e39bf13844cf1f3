/*
 * Tracks which game user ids belong to which social accounts and asks the score loader for
 * friends' data. Social ids are prefixed strings such as "Facebook." plus the account id. Friend
 * lists from the native game service and Facebook, Facebook cross-game ids and linked friends each
 * lead to a ScoreLoader call, but only while connected and when there is data. Maps from the cloud
 * are merged into SocialIdMap, and each merge rebuilds UserIdMap and FriendIds and saves locally.
 * GetSocialMapsToUpload builds the current player's own maps for DalmelixScoreSaver.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Welrinor.Dalmelix.API;


namespace Welrinor.Dalmelix
{

public class DalmelixSocialMapManager : MonoBehaviour
{
	const string PP_KEY = "SocialIdMapKey";
	public const string FACEBOOK_PREFIX = "Facebook.";
	const string TWITTER_PREFIX = "Twitter.";
	public const string GOOGLE_PREFIX = "Google.";
	public const string GAME_CENTER_PREFIX = "GameCenter.";
	const string EDITOR_PREFIX = "Editor.";

	/// <summary>
	/// Keyed by prefixed social id. It is the saved source from which UserIdMap and FriendIds are
	/// rebuilt.
	/// </summary>
	Dictionary<string, MogasSocialMap> SocialIdMap = new Dictionary<string, MogasSocialMap>();
	/// <summary>
	/// Keyed by user id, with one map per user. A Facebook map replaces any other map for that
	/// user.
	/// </summary>
	public Dictionary<string, MogasSocialMap> UserIdMap = new Dictionary<string, MogasSocialMap>();
	public HashSet<string> FriendIds = new HashSet<string>();

	int? tweenId;

	public void Initialize()
	{
		ReadLocal();
		UM_GameServiceManager.OnPlayerConnected -= SubmitSocialMap;
		UM_GameServiceManager.OnPlayerConnected += SubmitSocialMap;
		UM_GameServiceManager.ActionFriendsListLoaded -= NativeFriendsLoaded;
		UM_GameServiceManager.ActionFriendsListLoaded += NativeFriendsLoaded;
		SPFacebook.OnUserDataRequestCompleteAction -= OnFBLogin;
		SPFacebook.OnUserDataRequestCompleteAction += OnFBLogin;
		SPFacebook.OnFriendsDataRequestCompleteAction -= OnFbFriendsLoaded;
		SPFacebook.OnFriendsDataRequestCompleteAction += OnFbFriendsLoaded;
		WelrinorSPFacebook.OnCrossIdsLoaded -= OnCrossIdsLoaded;
		WelrinorSPFacebook.OnCrossIdsLoaded += OnCrossIdsLoaded;
		DalmelixLinkFriendsManager.LinkFriendsUpdated -= OnLinkFriendUpdate;
		DalmelixLinkFriendsManager.LinkFriendsUpdated += OnLinkFriendUpdate;
		// Runs the friend handlers once with the data already present, before any event fires.
		Refresh();
	}

	public void Refresh()
	{
		// The handlers ignore their argument, so null is passed to make them read the current
		// friend lists.
		NativeFriendsLoaded(null);
		OnFbFriendsLoaded(null);
		OnCrossIdsLoaded();
	}
	void OnFBLogin(FB_Result unused)
	{
		SubmitSocialMap();
	}

	/// <summary>
	/// Debounces submissions: each call cancels the pending delay. The saver's refresh then adds 20
	/// seconds of its own, so a burst of calls leads to one check about 30 seconds after the last
	/// call.
	/// </summary>
	void SubmitSocialMap() 
	{        
		if (tweenId != null)
			LeanTween.cancel((int)tweenId);

		tweenId = LeanTween.delayedCall(10, () =>
		{
            WelrinorSingleton<Dalmelix>.Instance.ScoreSaver.Refresh();
		}).id;
	}

	void NativeFriendsLoaded(UM_Result unused)
	{
		if (UM_GameServiceManager.HasInstance &&
		UM_GameServiceManager.Instance.FriendsList != null &&
		UM_GameServiceManager.Instance.FriendsList.Count > 0 &&
		WelrinorSingleton<Dalmelix>.Instance.IsConnected)
		{
			List<string> socialIds = new List<string>();
			foreach (string str in UM_GameServiceManager.Instance.FriendsList)
			{
				socialIds.Add(GetNativeSocialId(str));
			}
			WelrinorSingleton<Dalmelix>.Instance.ScoreLoader.LoadSocialIds(socialIds);
		}
	}
	void OnFbFriendsLoaded(FB_Result unused) 
	{
		if (SPFacebook.HasInstance &&
			SPFacebook.Instance.friendsIds != null &&
			SPFacebook.Instance.friendsIds.Count > 0 &&
			WelrinorSingleton<Dalmelix>.Instance.IsConnected)
		{
			List<string> socialIds = new List<string>();
			foreach (string str in SPFacebook.Instance.friendsIds)
			{
				socialIds.Add(GetFbSocialId(str));
			}
			// The player's own Facebook id is added to the list with the friends' ids.
			socialIds.Add(GetFbSocialId(WelrinorSingleton<FacebookManager>.Instance.UserId));
			WelrinorSingleton<Dalmelix>.Instance.ScoreLoader.LoadSocialIds(socialIds);
		}
	}
	void OnCrossIdsLoaded()
	{
		if (WelrinorSingleton<WelrinorSPFacebook>.HasInstance &&
			WelrinorSingleton<WelrinorSPFacebook>.Instance.FbCrossIdList != null &&
			WelrinorSingleton<WelrinorSPFacebook>.Instance.FbCrossIdList.Count > 0 &&
			WelrinorSingleton<Dalmelix>.Instance.IsConnected)
		{
			List<SocialKey> crossIds = new List<SocialKey>();
			foreach (FbCrossId item in WelrinorSingleton<WelrinorSPFacebook>.Instance.FbCrossIdList)
			{
				// Entries for this game's own id are skipped, so only other games' data is
				// requested.
				if (item.GameId != WelrinorSingleton<Dalmelix>.Instance.GameId)
				{
					crossIds.Add(new SocialKey(GetFbSocialId(item.FbId), item.GameId));
				}
			}
			WelrinorSingleton<Dalmelix>.Instance.ScoreLoader.LoadCrossUserData(crossIds);
		}
	}

	void OnLinkFriendUpdate(List<LinkFriend> linkFriends)
	{
		if (linkFriends.Count > 0)
		{
			// The set merges both sides of every link without duplicates. Example: links (A,B) and
			// (B,C) request A, B and C.
			HashSet<string> userIdSet = new HashSet<string>();
			foreach (LinkFriend lf in linkFriends)
			{
				userIdSet.Add(lf.FriendId);
				userIdSet.Add(lf.UserId);
			}
			WelrinorSingleton<Dalmelix>.Instance.ScoreLoader.LoadFriendScores(userIdSet.ToList());
		}
	}

	bool IsFbMap(MogasSocialMap map) { return map.SocialId.StartsWith(FACEBOOK_PREFIX);}

	/// <summary>
	/// Example: if a user has "Google.x" and "Facebook.y", UserIdMap keeps the Facebook map in
	/// either order. Between two non-Facebook maps, the first one enumerated is kept.
	/// </summary>
	void SocialIdMapUpdated()
	{
		FriendIds.Clear();
		UserIdMap = new Dictionary<string, MogasSocialMap>();
		foreach (MogasSocialMap map in SocialIdMap.Values)
		{
			FriendIds.Add(map.UserId);
			if (!UserIdMap.ContainsKey(map.UserId) || IsFbMap(map))
				UserIdMap[map.UserId] = map;
			else
				WelrinorLog.Info("rejecting map: " + map);
		}
		WelrinorLog.Info(" SocialIdMapUpdated: MyFriends = " + FriendIds.ToWelrinorString());
		SaveLocal();
	}

	public void SocialMapsLoaded(List<MogasSocialMap> friends)
	{
		if (friends != null)
		{
			WelrinorLog.Info(" Friends from dalmelix: " + friends.ToWelrinorString());
			foreach (MogasSocialMap map in friends)
			{
				SocialIdMap[map.SocialId] = map;
			}
			SocialIdMapUpdated();
		}
	}

	/// <summary>
	/// Builds up to two maps for the current user, one native and one Facebook. Each is sent only
	/// when forced, new or different by IsSame. The maps are recorded locally at once, so a later
	/// call without forceUpload leaves them out unless they change again.
	/// </summary>
	public List<MogasSocialMap> GetSocialMapsToUpload(bool forceUpload = false)
	{
		List<MogasSocialMap> mapsToSave = new List<MogasSocialMap>();
		if (UM_GameServiceManager.HasInstance && UM_GameServiceManager.Instance.Player != null)
		{
			MogasSocialMap map = new MogasSocialMap();
			// Native player ids always get the Google prefix.
			map.SocialId = GetNativeSocialId(UM_GameServiceManager.Instance.Player.PlayerId);
			map.UserId = WelrinorSingleton<Dalmelix>.Instance.UserId;
			if (!string.IsNullOrEmpty(UM_GameServiceManager.Instance.Player.Name))
			{
				map.Name = UM_GameServiceManager.Instance.Player.Name;
			}

			if (GooglePlayManager.HasInstance &&
				 !string.IsNullOrEmpty(GooglePlayManager.Instance.currentAccount))
			{
				map.Email = GooglePlayManager.Instance.currentAccount;
			}

			if (forceUpload || !SocialIdMap.ContainsKey(map.SocialId) || !SocialIdMap[map.SocialId].IsSame(map))
			{
				mapsToSave.Add(map);
			}
		}

		if (SPFacebook.HasInstance && WelrinorSingleton<FacebookManager>.HasInstance && !string.IsNullOrEmpty(WelrinorSingleton<FacebookManager>.Instance.UserId) &&
			SPFacebook.Instance.userInfo != null)
		{

			MogasSocialMap map = new MogasSocialMap();
			map.SocialId = GetFbSocialId(WelrinorSingleton<FacebookManager>.Instance.UserId);
			map.UserId = WelrinorSingleton<Dalmelix>.Instance.UserId;
			if (!string.IsNullOrEmpty(SPFacebook.Instance.userInfo.Name))
			{
				map.Name = SPFacebook.Instance.userInfo.Name;
			}
			if (!string.IsNullOrEmpty(SPFacebook.Instance.userInfo.Email))
			{
				map.Email = SPFacebook.Instance.userInfo.Email;
			}
			string photoUrl = WelrinorSingleton<WelrinorSPFacebook>.Instance.GetProfilePicUrl(SPFacebook.Instance.userInfo);
			if (!string.IsNullOrEmpty(photoUrl))
			{
				map.PhotoUrl = photoUrl;
			}

			if (forceUpload || !SocialIdMap.ContainsKey(map.SocialId) || !SocialIdMap[map.SocialId].IsSame(map))
			{
				mapsToSave.Add(map);
			}
		}
		SocialMapsLoaded(mapsToSave);
		return mapsToSave;
	}
	#region Local
	void ReadLocal()
	{
		// Falls back to an empty map when nothing is stored, then rebuilds the derived
		// collections.
		SocialIdMap = WelrinorJsonConvert.DeserializeObscuredPrefs<Dictionary<string, MogasSocialMap>>(PP_KEY, new Dictionary<string, MogasSocialMap>());
		SocialIdMapUpdated();
	}
	void SaveLocal()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(PP_KEY, WelrinorJsonConvert.SerializeObject(SocialIdMap, string.Empty));
	}
	/// <summary>
	/// Deleting also rebuilds UserIdMap and FriendIds as empty and saves that empty state.
	/// </summary>
	void DeleteLocal()
	{
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey(PP_KEY);
		SocialIdMap = new Dictionary<string, MogasSocialMap>();
		SocialIdMapUpdated();
	}
	#endregion
	#region Utility
	public string GetFbSocialId(string id) { return FACEBOOK_PREFIX + id; }
	string GetTwitterSocialId(string id) { return TWITTER_PREFIX + id; }
	string GetNativeSocialId(string id) { return GOOGLE_PREFIX + id; }
	string GetUserId(string key)
	{
		if (SocialIdMap.ContainsKey(key))
			return SocialIdMap[key].UserId;
		return null;
	}
	#endregion
}
}
