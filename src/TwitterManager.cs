/*
 * Sets up Twitter sign-in through SPTwitter and, after a successful login, requests and logs the
 * user's data.
 */
using SA.Android.GMS.SignIn;
using SA.Common.Pattern;
using Welrinor;

public class TwitterManager : WelrinorSingleton<TwitterManager>
{
  public void Initialize()
  {
    // Removing first keeps one subscription when Initialize runs more than once.
    SPTwitter.Instance.OnAuthCompleteAction -= OnLoggedIn;
    SPTwitter.Instance.OnAuthCompleteAction += OnLoggedIn;

    SPTwitter.Instance.Init(
      "YOUR_TWITTER_CONSUMER_KEY",
      "YOUR_TWITTER_CONSUMER_SECRET"
    );
  }

  private void OnLoggedIn(TWResult res)
  {
    if (res.IsSucceeded)
    {
      // The auth handler unsubscribes only after success, so after a failed attempt it stays
      // subscribed for the next one.
      SPTwitter.Instance.OnAuthCompleteAction -= OnLoggedIn;
      SPTwitter.Instance.OnUserDataRequestCompleteAction -= OnUserDataRequestCompleteAction;
      SPTwitter.Instance.OnUserDataRequestCompleteAction += OnUserDataRequestCompleteAction;

      SPTwitter.Instance.LoadUserData();
    }
  }

  private void OnUserDataRequestCompleteAction(TWResult res)
  {
    // Unsubscribes itself on each completion and ignores res, checking userInfo instead.
    SPTwitter.Instance.OnUserDataRequestCompleteAction -= OnUserDataRequestCompleteAction;
    if (SPTwitter.Instance.userInfo != null)
    {
      WelrinorLog.Info("Twitter User: " + SPTwitter.Instance.userInfo.rawJSON);
    }
  }
}
