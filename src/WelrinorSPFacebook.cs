/*
 * Holds Facebook session details alongside the SDK helper: the permissions granted to the current
 * token, invitable friends keyed by id, cross-app id entries and profile picture lookups.
 * FacebookManager calls LoadPermissions after login, and CanPost and HasFriendsPermission read
 * that list.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Facebook.Unity;
using Welrinor;
using UnityEngine;

public class WelrinorSPFacebook : WelrinorSingleton<WelrinorSPFacebook>
{
	public const int INVI_FRIEND_SHOWN = 10;
	
	public List<string> permissions = new List<string>();
    /// <summary>
    /// Both checks also require the SDK helper to report a login, so the list alone is not enough.
    /// </summary>
    public bool CanPost { get { return SPFacebook.Instance.IsLoggedIn && permissions.Contains("publish_actions"); } }
    public bool HasFriendsPermission { get { return SPFacebook.Instance.IsLoggedIn && permissions.Contains("user_friends"); } }

    public static Action OnInvitableFriendsLoaded = delegate { };
    private Dictionary <string, FB_UserInfo> _welrinorInvitableFriends = new Dictionary<string, FB_UserInfo>();
    public Dictionary <string, FB_UserInfo> WelrinorInvitableFriends { get { return _welrinorInvitableFriends; } }

    private List <FB_UserInfo> _welrinorInvitableFriendsList = null;

    /// <summary>
    /// Built from the dictionary values on first read and kept after that; later dictionary changes
    /// do not reach this list.
    /// </summary>
    public List<FB_UserInfo> WelrinorInvitableFriendsList { get {
            if (_welrinorInvitableFriendsList == null)
				_welrinorInvitableFriendsList =  new List<FB_UserInfo>(WelrinorInvitableFriends.Values);
            return _welrinorInvitableFriendsList;
        }
    }

    public void Initialize()
    {
    }

	public void LoadPermissions()
	{
		// Cleared first so that permissions revoked since the last load disappear. With no token,
		// the list stays empty.
		permissions.Clear();
        if (AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.Permissions != null)
			foreach(string p in AccessToken.CurrentAccessToken.Permissions)
				permissions.Add(p);
	}

    public string GetProfilePicUrl(FB_UserInfo user)
    {
        // The user or a loaded friend gets the Graph picture endpoint at 128 by 128. Others fall
        // back to their own PictureUrl, then to empty.
        if (SPFacebook.HasInstance &&
            ((!string.IsNullOrEmpty(SPFacebook.Instance.UserId) && SPFacebook.Instance.UserId.Equals(user.Id)) ||
             (SPFacebook.Instance.friends != null && SPFacebook.Instance.friends.ContainsKey(user.Id))))
            return "https://graph.facebook.com/" + user.Id + "/picture?width=128&height=128";
        if (!string.IsNullOrEmpty(user.PictureUrl))
            return user.PictureUrl;

        return string.Empty;
    }

    public void LoadFbUserPhoto(FB_UserInfo user, System.Action<Texture2D> downloaded, bool memory = true)
    {
        WelrinorSingleton<DownloadImage>.Instance.Download(GetProfilePicUrl(user), downloaded, true);
    }

    public static Action OnCrossIdsLoaded = delegate { };

    public List<FbCrossId> FbCrossIdList = new List<FbCrossId>(); 
}
