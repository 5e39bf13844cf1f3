/*
 * Obtains a Cognito identity id, either anonymously or after adding a Facebook token as a login.
 * On success it stores the id, activates the Dalmelix singleton and raises OnDalmelixLogin. A
 * lookup that fails with NotAuthorizedException triggers a full logout and then, after 1.5
 * seconds, a relogin using the last chosen login style. Any other failure is retried with a
 * doubling delay. Logout clears the cached credentials and identity, discards both this
 * credentials object and DalmelixCloud's client, and tells Dalmelix that the user logged out.
 */
using System;

using UnityEngine;
using Amazon;
using Amazon.CognitoIdentity;
using Amazon.Runtime;


namespace Welrinor.Dalmelix
{
  /// <summary>
  /// This class obtains AWS credentials using Cognito authentication.  These credentials are used 
  /// to initialize the service clients in AWS.
  /// </summary>
  public class DalmelixLogin : WelrinorSingleton<DalmelixLogin>
  {
    #region Constants

    const string FB_PROVIDER = "graph.facebook.com";
    const string GOOGLE_PROVIDER = "accounts.google.com";

    #endregion

    #region Variables and Properties

    private enum MyLoginStyle { ANONYMOUS, FACEBOOK, GOOGLE }
    /// <summary>
    /// Starts with an empty delegate so it can be raised without a null check even when nothing has
    /// subscribed.
    /// </summary>
    public static event Action OnDalmelixLogin = delegate { };

    private CognitoAWSCredentials _cognitoCredentials;
    /// <summary>
    /// An empty value means not logged in, and IsLoggedIn is derived only from this field.
    /// </summary>
    public string CognitoId = string.Empty;
    public RegionEndpoint Region = RegionEndpoint.USEast1;
    /// <summary>
    /// Id of the pending retry tween. It is cancelled when the next lookup result arrives, so
    /// retries do not stack up.
    /// </summary>
    private int? getCognitoTween;
    private MyLoginStyle myLogin;

    /// <summary>
    /// Counts ReLogin calls and is never reset. From the third call onward ReLogin returns without
    /// logging in, so at most two relogins happen.
    /// </summary>
    private int reLoginCnt = 0;

    public bool IsLoggedIn {
      get {
        return !String.IsNullOrEmpty(CognitoId);
      }
    }

    public bool IsAuthLoggedIn {
      get {
        return IsLoggedIn && CognitoCredentials.LoginsCount > 0;
      }
    }

    public CognitoAWSCredentials CognitoCredentials {
      get {
        // Recreated after Logout nulls the field, using Dalmelix's identity pool id and the
        // current Region. Reading IsAuthLoggedIn also triggers this creation.
        if (_cognitoCredentials == null) {
          _cognitoCredentials = new CognitoAWSCredentials(WelrinorSingleton<Dalmelix>.Instance.IdentityPoolId, Region);
        }
        return _cognitoCredentials;
      }
    }

    public AWSCredentials Credentials {
      get { return CognitoCredentials as AWSCredentials; }
    }

    #endregion

    #region Public Methods such as Login, Logout, and ReLogin

    private void Activate()
    {
      GetCognitoId(2.0f);
    }

    private void GetCognitoId(float delay = 2.0f)
    {
      WelrinorLog.Info("DalmelixLogin.GetCognitoId");

      CognitoCredentials.GetIdentityIdAsync( (result) => {
        if (getCognitoTween!= null)
          LeanTween.cancel( getCognitoTween.Value );

        if (result.Exception != null)
        {
          // An authorization failure ends the retry chain here, because IsAccessException has
          // already started reauthentication.
          if( IsAccessException( result.Exception ) ) {
            return;
          }
          
          WelrinorLog.Error(result.Exception.GetType()+" : Cognito GetIdentityIdAsync: " + result.Exception.Message);
          // Each scheduled call doubles the delay, capped at 30, so starting from 2 the waits run
          // 2, 4, 8, 16, then 30 seconds repeatedly.
          getCognitoTween = LeanTween.delayedCall( gameObject, delay, () => { GetCognitoId(Mathf.Min(30.0f, 2.0f*delay)); } ).id;
        } else {
          CognitoId = result.Response;
          WelrinorLog.Warn("Cogo User Id: " + CognitoId);
          WelrinorSingleton<Dalmelix>.Instance.Activate();
          OnDalmelixLogin();
        }
      });
    }

    public bool IsAccessException(Exception ex)
    {
      if (ex != null) {
        WelrinorLog.Exception(ex,this);
        // Compares the exact type, so subclasses are not treated as access failures. Every
        // non-null exception is logged either way.
        if (ex.GetType() == typeof(Amazon.CognitoIdentity.Model.NotAuthorizedException)) {
          WelrinorSingleton<DalmelixLogin>.Instance.ReAuthenticate();
          return true;
        }
      }
      return false;
    }

    private void ReAuthenticate() {
      Debug.LogWarning("logging out");
      // Cancels all tweens on this object, including any pending identity retry, before logging
      // out.
      LeanTween.cancel(gameObject);
      Logout();
      // Ignoring the time scale makes the 1.5 second wait run on real time, so it still fires
      // while the game's time scale is zero.
      LeanTween.delayedCall(gameObject, 1.5f, ()=> { ReLogin(); }).setIgnoreTimeScale(true);
    }

    override protected void AppIsQuiting()
    {
      base.AppIsQuiting();
      LeanTween.cancel(gameObject);
    }

    public  void LoginFacebook(bool userChanged = false )
    {
      if (userChanged) {
        Logout();
      }
      // Skips the login when Facebook is already a provider, so repeated calls do not add the
      // token twice. Passing userChanged logs out first, which drops the old provider and lets the
      // new token be added.
      if (WelrinorSingleton<Dalmelix>.Instance.ENABLED && !CognitoCredentials.ContainsProvider(FB_PROVIDER)) {
        myLogin = MyLoginStyle.FACEBOOK;
        Debug.LogWarning("Fb Token - received");
        CognitoCredentials.AddLogin(FB_PROVIDER, WelrinorSingleton<FacebookManager>.Instance.TokenString);
        Activate();
      }
    }

    public  void LoginGoogle(bool userChanged = false)
    {
    }

    public void LoginAnonymous() { 
      // Starts a lookup only when no identity id is held yet.
      if (WelrinorSingleton<Dalmelix>.Instance.ENABLED && !IsLoggedIn) {
        myLogin = MyLoginStyle.ANONYMOUS;
        Debug.LogWarning("Login anonymous");
        Activate();
      }
    }

    private void ReLogin()
    {
      WelrinorLog.Warn("--ReLogin--");
      reLoginCnt++;
      if (reLoginCnt >= 3) return;
      // Replays whichever login style was chosen last. The Facebook path reads the current token
      // from FacebookManager again.
      switch (myLogin) {
        case MyLoginStyle.ANONYMOUS:
          LoginAnonymous();
          break;
        case MyLoginStyle.FACEBOOK:
          LoginFacebook();
          break;
        case MyLoginStyle.GOOGLE:
          LoginGoogle();
          break;
        default:
          break;
      }
    }

    

    public void LogoutFacebook()
    {
      if (CognitoCredentials != null) { 
        CognitoCredentials.RemoveLogin(FB_PROVIDER);
        // The whole session ends only once no provider logins remain.
        if (CognitoCredentials.LoginsCount == 0) {
          Logout();
        }
      }
    }

    public void LogoutGoogle()
    {
      if (CognitoCredentials != null) {
        CognitoCredentials.RemoveLogin(GOOGLE_PROVIDER);
        if (CognitoCredentials.LoginsCount == 0) {
          Logout();
        }
      }
    }

    public void Logout()
    {
      WelrinorLog.Warn("Logging out from Dalmelix");
      // Both caches are cleared before the field is nulled, so the next access builds new
      // credentials without the old cached identity.
      CognitoCredentials.ClearCredentials();
      CognitoCredentials.ClearIdentityCache();
      _cognitoCredentials = null;
      // The Lambda client was built from these credentials, so it is dropped too and rebuilt from
      // the new object on its next use.
      WelrinorSingleton<DalmelixCloud>.Instance.Logout();

      CognitoId = string.Empty;
      WelrinorSingleton<Dalmelix>.Instance.UserLoggedOut();
    }

    
    #endregion

  }
}
