// Stand-in for Stan's Assets Mobile Social (SPFacebook, SPTwitter): both start signed out; Login()/PostWithAuthCheck() sign in the local test profile, load its data and friends, and report posts as sent through the events the game registers.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SA.Common.Pattern;
using UnityEngine;

public enum FB_Gender { Male, Female }

public class FB_UserInfo
{
	public string Id { get; private set; }
	public string Name { get; private set; }
	public string FirstName { get; private set; }
	public string Email { get; private set; }
	public FB_Gender Gender { get; private set; }
	public string PictureUrl { get; private set; }
	public string AgeRange { get; private set; }

	internal FB_UserInfo(string id, string name, FB_Gender gender)
	{
		Id = id; Name = name; FirstName = name.Split(' ')[0]; Gender = gender;
		Email = id + "@localhost"; PictureUrl = string.Empty; AgeRange = "21+";
	}
}

public class FB_Result
{
	public bool IsSucceeded { get; private set; }
	public string Error { get; private set; }
	internal FB_Result(bool succeeded, string error = null) { IsSucceeded = succeeded; Error = error ?? string.Empty; }
}

public class FB_LoginResult : FB_Result
{
	internal FB_LoginResult(bool succeeded, string error = null) : base(succeeded, error) { }
}

public class SPFacebook : Singleton<SPFacebook>
{
	public static event Action OnInitCompleteAction = delegate { };
	public static event Action<FB_LoginResult> OnAuthCompleteAction = delegate { };
	public static event Action<FB_Result> OnUserDataRequestCompleteAction = delegate { };
	public static event Action<FB_Result> OnFriendsDataRequestCompleteAction = delegate { };
	public static event Action OnLogOut = delegate { };

	public FB_UserInfo userInfo { get; private set; }
	public List<string> friendsIds { get; private set; }
	public Dictionary<string, FB_UserInfo> friends { get; private set; } = new Dictionary<string, FB_UserInfo>();

	public bool IsLoggedIn => FB.IsLoggedIn;
	public string UserId => FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty;

	public void Init() { OnInitCompleteAction(); }

	public void Login()
	{
		FB.SignInLocal();
		Debug.Log("SPFacebook: signed in as " + ServiceTestProfile.PlayerName + " (" + UserId + ")");
		OnAuthCompleteAction(new FB_LoginResult(true));
	}

	public void Logout()
	{
		FB.SignOutLocal();
		userInfo = null;
		friendsIds = null;
		friends.Clear();
		OnLogOut();
	}

	public void LoadUserData()
	{
		if (!IsLoggedIn) { OnUserDataRequestCompleteAction(new FB_Result(false, "Not logged in")); return; }
		userInfo = new FB_UserInfo(UserId, ServiceTestProfile.PlayerName, FB_Gender.Male);
		OnUserDataRequestCompleteAction(new FB_Result(true));
	}

	public void LoadFrientdsInfo(int limit)
	{
		if (!IsLoggedIn) { OnFriendsDataRequestCompleteAction(new FB_Result(false, "Not logged in")); return; }
		friends.Clear();
		for (int i = 0; i < ServiceTestProfile.FriendIds.Length && i < limit; i++)
		{
			var f = new FB_UserInfo(FB.LocalId(ServiceTestProfile.FriendIds[i]), ServiceTestProfile.FriendNames[i], i % 2 == 0 ? FB_Gender.Female : FB_Gender.Male);
			friends[f.Id] = f;
		}
		friendsIds = new List<string>(friends.Keys);
		OnFriendsDataRequestCompleteAction(new FB_Result(true));
	}

	public FB_UserInfo GetFriendById(string id) => id != null && friends.TryGetValue(id, out var f) ? f : null;
}

public class TWResult
{
	public bool IsSucceeded { get; private set; }
	public string data { get; private set; }
	internal TWResult(bool succeeded, string data = "") { IsSucceeded = succeeded; this.data = data; }
}

public class TwitterUserInfo
{
	public string id, screen_name, rawJSON;
}

public class SPTwitter : Singleton<SPTwitter>
{
	public event Action<TWResult> OnAuthCompleteAction = delegate { };
	public event Action<TWResult> OnUserDataRequestCompleteAction = delegate { };
	public event Action<TWResult> OnPostingCompleteAction = delegate { };

	public bool IsInited { get; private set; }
	public bool IsAuthed { get; private set; }
	public TwitterUserInfo userInfo { get; private set; }

	public void Init(string consumerKey, string consumerSecret) { IsInited = true; }

	public void LoadUserData()
	{
		if (!IsAuthed) { OnUserDataRequestCompleteAction(new TWResult(false, "Not signed in")); return; }
		string id = "tw-" + ServiceTestProfile.PlayerId, name = "local_player";
		userInfo = new TwitterUserInfo { id = id, screen_name = name, rawJSON = "{\"id_str\":\"" + id + "\",\"screen_name\":\"" + name + "\"}" };
		OnUserDataRequestCompleteAction(new TWResult(true, userInfo.rawJSON));
	}

	public void PostWithAuthCheck(string message)
	{
		if (!IsAuthed)
		{
			IsAuthed = true;
			Debug.Log("SPTwitter: signed in the local test profile");
			OnAuthCompleteAction(new TWResult(true));
		}
		Debug.Log("SPTwitter: posted: " + message);
		OnPostingCompleteAction(new TWResult(true, message));
	}
}
