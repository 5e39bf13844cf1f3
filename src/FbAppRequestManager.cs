/*
 * Sends Facebook share, feed and app-invite dialogs and tracks when the last full invite
 * succeeded. ToFbArray builds the recipient list from in-app friend ids and invitable friends,
 * capped at 50. InviteAll sends that list through SendInvite and saves the time on success.
 * LastInvitedHoursGap compares against that saved time, which Initialize reloads. Callbacks report
 * a single bool and are skipped, or answered false, once the component has been destroyed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Facebook.Unity;
using Welrinor;
using SA.Common.Pattern;
using UnityEngine;
using rowIds = Google2u.Localization.rowIds;

public class FbAppRequestManager : WelrinorSingleton<FbAppRequestManager>
{
	/// <summary>
	/// Prefs key under which lastInvited is stored through WelrinorObscuredPrefs.
	/// </summary>
	private const string FbLastInvitedKey = "FbAppRequestManager.LastInvited";
	/// <summary>
	/// DateTime.MinValue means no invite has been recorded, so the gap check passes.
	/// </summary>
	public DateTime lastInvited = DateTime.MinValue;
	private const int MAX_INVI_FRIENDS = 100;
    private const int MAX_FRIENDS = 50;
	/// <summary>
	/// True until ToFbArray first adds invitable friends after Initialize. That first list keeps
	/// dictionary order; later lists are shuffled.
	/// </summary>
	private bool initialInvite = true;

    public bool LastInvitedHoursGap(int hours)
    {
        // Example: the last invite was 50 hours ago and hours is 48, so 50 >= 48 gives true. With
        // MinValue the gap is huge and the check passes.
        return (DateTime.Now.Subtract(lastInvited).TotalHours >= hours);
    }

	public void Initialize()
	{
		initialInvite = true;
        lastInvited = WelrinorObscuredPrefs.GetDate(FbLastInvitedKey, DateTime.MinValue);
	}

    Uri GetPicUri()
    {
        try
        {
            // Any exception while building the URI, such as a path that is not an absolute URI,
            // gives a null picture argument to the dialogs.
            return new Uri(Communicator.GetMyPromoPicPath());
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public void ShareMe(Action<bool> callback = null)
	{
        string shareText = Communicator.GetSharingTextWithoutLink();
        string subject = TextStrings.Get(rowIds.ID_LOVE) + " Frozen Pop";

        UniPasteBoard.SetClipBoardString(shareText);

        FB.ShareLink(
            new Uri("http://frozenpop.example"),
            shareText,
            subject,
            GetPicUri(),
            (res) =>
            {
                // Reports true only for a completed share with no error and no cancel. Nothing is
                // reported once the component is gone.
                if (this != null && callback != null)
                {
                    if(string.IsNullOrEmpty(res.Error) && !res.Cancelled)
                        callback (true);
                    else
                        callback (false);
                }
            }
            );
	}

    public void Poke(string friendId, string message = null, Action<bool> result = null)
    {
        if (string.IsNullOrEmpty(message))
            message = Communicator.GetSharingText();
        
        FB.FeedShare(
            friendId,
            new System.Uri("http://frozenpop.example"),
            "Frozen Pop",
            message,
            string.Empty,
            GetPicUri(),
            string.Empty,
            (IShareResult res) =>
            {
                if (result != null)
                {
                    // Success also requires a non-empty post id. If the component has been
                    // destroyed, the caller still gets false.
                    if (this != null && string.IsNullOrEmpty(res.Error) && !res.Cancelled && !string.IsNullOrEmpty(res.PostId))
                        result(true);
                    else
                        result(false);
                }
            });
    }

    public void InviteAll(Action<bool> invitedCb = null)
    {
        string[] toFriends = ToFbArray(false);
        SendInvite(toFriends,
            (IAppRequestResult res) =>
        {
            // Succeeds only when the response has a request id and names exactly as many
            // recipients as were requested. For example, 50 sent and 49 in res.To counts as
            // failure and leaves lastInvited unchanged.
            if (this != null && res != null && res.To != null && toFriends != null && res.To.Count() == toFriends.Length && !string.IsNullOrEmpty(res.RequestID))
            {
                lastInvited = DateTime.Now;
                WelrinorObscuredPrefs.SetDate(FbLastInvitedKey, lastInvited);
                if (invitedCb != null)
                    invitedCb(true);
            }
            else if (this != null && invitedCb != null)
                invitedCb(false);
        });
    }

	#region Send Invite
	public void SendInvite(string userToken, FacebookDelegate<IAppRequestResult> callback = null)
	{
		// Wraps one token in a one-element array.
		SendInvite (new string[]{userToken},callback);
	}
	
	public void SendInvite(string[] userTokens, FacebookDelegate<IAppRequestResult> callback = null)
	{
	    // The invite description serves as both the request message and its data payload; the
	    // dialog string is the title.
	    FB.AppRequest(
	        TextStrings.Get(rowIds.ID_FB_INVITE_DIALOG_DESC),
	        userTokens,
	        null,
            null,
	        null,
            TextStrings.Get(rowIds.ID_FB_INVITE_DIALOG_DESC),
            TextStrings.Get(rowIds.ID_FB_INVITE_DIALOG),
            callback);
	    
	}
	#endregion

    public string[] ToFbArray(bool includeFriends)
	{
		// Returns null when a required singleton is missing or, outside test builds, when the
		// player has not reached level 23.
		if(!WelrinorSingleton<UnlockManager>.HasInstance || !SPFacebook.HasInstance || !WelrinorSPFacebook.HasInstance)
			return null;

        if(!AppConfig.TEST && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 23)
			return null;
		
		// Friends in App
		List<string> invi = new List<string>();
		// In-app friends come first when requested, so the cap below trims invitable friends
		// before it trims them.
		if (includeFriends && SPFacebook.Instance.friendsIds != null)
            invi.AddRange(SPFacebook.Instance.friendsIds);
		
		// Backup: Invitable Friends
		if (WelrinorSPFacebook.Instance.WelrinorInvitableFriends != null)
		{
			List<string> _invitableIds = new List<string>(WelrinorSPFacebook.Instance.WelrinorInvitableFriends.Keys);
			if(_invitableIds != null)
			{
				// The first list after Initialize keeps dictionary order; every later call
				// shuffles. CanRewardInvite also calls this method, so it can use up the
				// unshuffled order before InviteAll runs.
				if(!initialInvite)
					_invitableIds.Shuffle();
				initialInvite = false;
				invi.AddRange(_invitableIds);
			}
		}

        if (invi == null || invi.Count == 0)
		    return null;

        // Keeps the first 50. For example, 30 friends plus 40 invitable gives 70, trimmed to all
        // 30 friends and the first 20 invitable.
        if (invi.Count > MAX_FRIENDS)
            invi = invi.GetRange(0, MAX_FRIENDS);

        return invi.ToArray();
	}
}
