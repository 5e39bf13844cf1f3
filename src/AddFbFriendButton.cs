/*
 * Map button that invites friends. It stays hidden unless Facebook is logged in (when
 * showOnlyIfFbConnected is set), and it rechecks this on enable and on each login event. A click
 * sends two analytics hits. Then, when ShowEnableInternet returns false, it runs the Facebook
 * invite flow, or on Android with LoginManager enabled it takes turns with a Google app
 * invitation. lastFbClick carries that turn-taking from one click to the next, and
 * askedForFbConnect makes the Facebook flow switch between asking for friend permission and a
 * plain share.
 */
using UnityEngine;
using Facebook.Unity;
using Welrinor;

public class AddFbFriendButton : CancelAutoPlayButton
{
  bool lastFbClick;
  bool askedForFbConnect;
  public bool showOnlyIfFbConnected = true;
  new void Awake()
  {
    base.Awake();
    // Removing before adding keeps a single subscription if Awake runs again.
    FacebookManager.OnLogin -= Check;
    FacebookManager.OnLogin += Check;
  }

  void OnEnable()
  {
    base.OnEnable();
    Check();
  }
  void OnDestroy()
  {
    FacebookManager.OnLogin -= Check;
  }
  void Check()
  {
    gameObject.SetActive(!showOnlyIfFbConnected || FacebookManager.Instance.IsLoggedIn);
  }
  protected override void OnClick()
  {			
    base.OnClick();		
    WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit("Button", "MapButtonClicked", "MapAddFriend");
	  ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("AddFriend", "MapButton");
    if (!WelrinorSingleton<BuyDialog>.Instance.ShowEnableInternet())
    {
      // lastFbClick starts false, so the first click goes to Facebook, the next to Google, and so
      // on; elsewhere every click goes to Facebook.
      if (WelrinorSingleton<LoginManager>.Instance.IsEnabled && Application.platform == RuntimePlatform.Android && lastFbClick)
      {
        SendGoogleInvitation();
      }
      else
      {
        FacebookInvite();
      }
    }
  }
  void FacebookInvite()
  {
    lastFbClick = true;
    if (!FacebookManager.Instance.HasGrantedFriendsPermissions)
    {
      if (askedForFbConnect)
      {
        askedForFbConnect = false;
		  WelrinorSocialShareUtility.ShareMedia("Frozen Pop", Communicator.GetSharingText());
      }
      else
      {
        askedForFbConnect = true;
        FacebookManager.Instance.LoginWithFriendsPermission();
      }
    }
    else
    {
      FbAppRequestManager.Instance.InviteAll();
    }
  }
  void FacebookShare()
  {
    lastFbClick = true;
    if (!FacebookManager.Instance.HasGrantedFriendsPermissions)
    {
      FacebookManager.Instance.LoginWithFriendsPermission();
    }
    else
    {
      FbAppRequestManager.Instance.ShareMe();
    }
  }
  void SendGoogleInvitation()
  {
    lastFbClick = false;
	  GP_AppInviteBuilder builder = new GP_AppInviteBuilder("Frozen Pop");
    builder.SetMessage(TextStrings.Get(Google2u.Localization.rowIds.ID_FB_INVITE_DIALOG));
    builder.SetDeepLink("http://game.example");

    GP_AppInvitesController.Instance.StartInvitationDialog(builder);
  }
}
