/*
 * Singleton panel that offers Facebook login and closes itself once a login succeeds. It listens
 * to FacebookManager.OnLogin for its whole lifetime and refills its reward texts each time it is
 * enabled.
 */
using Welrinor;
using UnityEngine;

public class FBConnectUI : WelrinorSingletonSafe<FBConnectUI>
{
    [SerializeField]
    private PlaneTweener themePlane;
    [SerializeField]
    private WelrinorText coinText;
    [SerializeField]
    private WelrinorText lifeText;
    [SerializeField]
    private WelrinorText backText;
    [SerializeField]
    private WelrinorText friendText;

    #region Unity Methods

    private void Awake()
    {
        base.Awake();
        themePlane.gameObject.SetActive(false);
        // Removing before adding keeps a single subscription even if Awake runs again.
        FacebookManager.OnLogin -= Check;
        FacebookManager.OnLogin += Check;
    }

    private void OnEnable()
    {
        // Reward amounts are passed as format arguments to the localized strings.
        coinText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_FBCONNECT_COIN, 25));
        lifeText.Set(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_FBCONNECT_LIFE, 1));

        backText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_FBCONNECT_BACKUP));
        friendText.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_FBCONNECT_FRIENDS));
    }

    private void OnDestroy()
    {
        FacebookManager.OnLogin -= Check;
    }

    #endregion

    #region Public Methods

    public void Show()
    {
        themePlane.Show(null);
    }

    public void Close()
    {
        themePlane.Close();
    }

    public void FbLogin()
    {
        FacebookManager.Instance.Login();
    }

    #endregion

    #region Helpers

    private void Check()
    {
        // Guards against the event reaching a destroyed component.
        if (this == null)
            return;

        if (FacebookManager.Instance.IsValidLogin)
            Close();
    }

    #endregion
}
