/*
 * Map button that opens the tourney popup. It tracks connectivity through reachability events. It
 * shows lock or unlock materials and sets its interactable state from CanShowTourneyUI. A click
 * can open the no-network popup, request leaderboards and show the no-participation popup, or show
 * the tourney popup and send analytics hits. A regained connection shows the popup's loading
 * overlay and asks the manager to refresh tourney data.
 */
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;
using UnityEngine.UI;

public class TourneyButton : WelrinorButtonBase
{
    public TourneyPopup TourneyPopup;
    public GameObject NoNetworkPopup;
    public GameObject NoParticipationPopup;

    private TourneyRewardPopupView RewardTest;
    [SerializeField] private Image ButtonBG;
    [SerializeField] private Image ButtonIcon;
    [SerializeField] private Material LockMaterial;
    [SerializeField] private Material UnlockMaterial;

    private bool IsNetworkAvailable;

    public void OnEnable()
    {
        base.OnEnable();
        CheckNetwork();
        CheckTourneyStatus();
        // Removing before adding keeps one subscription per handler even if OnEnable runs twice
        // without OnDisable. Removing a handler that was never added does nothing.
        WelrinorReachability.InternetAvailable -= OnNetworkEnable;
        WelrinorReachability.InternetNotAvailable -= OnNetworkDisable;
        WelrinorReachability.InternetAvailable += OnNetworkEnable;
        WelrinorReachability.InternetNotAvailable += OnNetworkDisable;
    }
    public void OnDisable()
    {
        base.OnDisable();
        WelrinorReachability.InternetAvailable -= OnNetworkEnable;
        WelrinorReachability.InternetNotAvailable -= OnNetworkDisable;
    }

    private void CheckNetwork()
    {
        if (WelrinorSingleton<WelrinorReachability>.Instance.IsReachable)
        {
            IsNetworkAvailable = true;
        }
        else
        {
            IsNetworkAvailable = false;
        }
    }

    public void OnNetworkEnable()
    {
        IsNetworkAvailable = true;
        if (TourneyPopup != null)
        {
            // The loading overlay is shown before the refresh request, so the popup shows the wait
            // while data is fetched.
            TourneyPopup.LoadingPopup.SetActive(true);
        }

        DalmelixTourneyManager.Instance.RefreshTourneyData();
    }

    public void OnNetworkDisable()
    {
        IsNetworkAvailable = false;
    }

    public void CheckTourneyStatus()
    {
        if (DalmelixTourneyManager.Instance.CanShowTourneyUI())
        {
            ButtonBG.material = UnlockMaterial;
            ButtonIcon.material = UnlockMaterial;
            GetComponent<Button>().interactable = true;
        }
        else
        {
            // The locked state both swaps both materials and blocks clicks through the Button
            // component.
            ButtonBG.material = LockMaterial;
            ButtonIcon.material = LockMaterial;
            GetComponent<Button>().interactable = false;
        }
    }

    public void Open()
    {
        OnClick();
        // Both the event-driven flag and a live reachability check must agree before any online
        // path runs; otherwise the no-network popup opens.
        if (IsNetworkAvailable && WelrinorSingleton<WelrinorReachability>.Instance.IsReachable)
        {
            // With an empty leaderboard the button requests all leaderboards and shows the
            // no-participation popup; the tourney popup does not open on this click.
            if (DalmelixTourneyManager.Instance.IsLeaderboardEmpty())
            {
                DalmelixTourneyManager.Instance.GetAllLeaderboards();

                NoParticipationPopup.SetActive(true);

                return;
            }
            else
            {
                // When the leaderboard has entries but CanShowTourneyUI is false, the click opens
                // nothing.
                if (DalmelixTourneyManager.Instance.CanShowTourneyUI())
                {

                    TourneyPopup.Show();

                    WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "Tourney", -1);
                    ValbeNex.ValbeNexbaseAnalytics.SendButtonHit("MapTourney", "MapButton");

                }
            }
        }
        else
        {
            NoNetworkPopup.SetActive(true);
        }
    }

    /// <summary>
    /// Builds three identical reward lists (15 gems, 1 fireball, 3 freeze, all labelled
    /// TourneyLeague). It keeps the first TourneyRewardPopupView found in RewardTest.
    /// </summary>
    void SetTestReward()
    {
        System.Collections.Generic.List<GiftManager.GiftReward> list = new System.Collections.Generic.List<GiftManager.GiftReward>();

        list.Add(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 15, ReasonLabel.TourneyLeague));
        list.Add(new GiftManager.GiftReward(GiftManager.GiftType.FIREBALL, 1, ReasonLabel.TourneyLeague));
        list.Add(new GiftManager.GiftReward(GiftManager.GiftType.FREEZE, 3, ReasonLabel.TourneyLeague));

        System.Collections.Generic.List<GiftManager.GiftReward> list1 = new System.Collections.Generic.List<GiftManager.GiftReward>();

        list1.Add(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 15, ReasonLabel.TourneyLeague));
        list1.Add(new GiftManager.GiftReward(GiftManager.GiftType.FIREBALL, 1, ReasonLabel.TourneyLeague));
        list1.Add(new GiftManager.GiftReward(GiftManager.GiftType.FREEZE, 3, ReasonLabel.TourneyLeague));

        System.Collections.Generic.List<GiftManager.GiftReward> list2 = new System.Collections.Generic.List<GiftManager.GiftReward>();

        list2.Add(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 15, ReasonLabel.TourneyLeague));
        list2.Add(new GiftManager.GiftReward(GiftManager.GiftType.FIREBALL, 1, ReasonLabel.TourneyLeague));
        list2.Add(new GiftManager.GiftReward(GiftManager.GiftType.FREEZE, 3, ReasonLabel.TourneyLeague));

        RewardTest = FindObjectOfType<TourneyRewardPopupView>();

    }
}
