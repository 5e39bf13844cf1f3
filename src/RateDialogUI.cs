using Welrinor;
using System;
using TMPro;
using UnityEngine;
using Google2u;

public class RateDialogUI : MonoBehaviour
{
    [SerializeField] private PlaneTweener tweenObj;
    public WelrinorText descriptionTxt;
    public TextMeshProUGUI rewardedCoinsText;

    public const int RATE_ME_DELAY = 10;

    private int offeredCoins;
    private bool addCoinsOnAppResume;
    private DateTime exitTime;

    public void LaterClicked()
    {
        UniRate.Instance.UniRateUserWantRemind();
        Hide();
    }

    public void Hide()
    {
        tweenObj.CloseDisable();
    }

    public void RateNow()
    {
        UniRate.Instance.UniRateUserWantToRate();
        exitTime = DateTime.UtcNow;
    }

    private void OnEnable()
    {
        descriptionTxt.Set(Communicator.RateMeDialog());
        offeredCoins = AppConfig.GoldGiftRate.pickRandom(); // always set this for awarding on resume

        rewardedCoinsText.text = offeredCoins + string.Empty;
    }

    private void AwardCoins()
    {
        WelrinorLog.Info("Awarding: " + offeredCoins);
        WelrinorDialog.Instance.Show(TextStrings.GetFmt(Google2u.Localization.rowIds.ID_ADDED_GOLD, offeredCoins), TextStrings.Get(Google2u.Localization.rowIds.ID_THANK_YOU), new string[] { TextStrings.Get(Google2u.Localization.rowIds.ID_OK) });
        LeanTween.delayedCall(2.0f, () =>
        {
            AddingCoins(offeredCoins);
        });
    }

    private void OnDisable()
    {
        LeanTween.cancel(gameObject);
    }

    void AddingCoins(int offeredCoins)
    {
        GiftManager.Instance.AddGems(offeredCoins, ReasonLabel.RateGift);
    }

    private void OnApplicationPause(bool pause)
    {
        if (offeredCoins == 0)
        {
            return;
        }

        if (pause) // coins are awarded when app is resumed, so we check if user has CLICKED on rate button
        {
            // I dont want to award coins for time between the app is paused and the user clicks on rate_button
            // Since timer starts while user is in game, exitTime is overriden whenever user clicks on rate_button!!!
            if (DateTime.UtcNow.Subtract(exitTime).TotalSeconds < 7) // rate_button clicked recently
            {
                WelrinorLog.Dbg("game is paused by rate click button");
                addCoinsOnAppResume = true;
            }
            else // this pause is due to something else
            {
                addCoinsOnAppResume = false;
            }
        }
        else // paused and resumed!!!
        {
            if (addCoinsOnAppResume == false)
            {
                // not fair to award coins
                return;
            }

            WelrinorLog.Dbg("game resume time  = " + DateTime.UtcNow.Subtract(exitTime).TotalSeconds);
            if (DateTime.UtcNow.Subtract(exitTime).TotalSeconds > RateDialogUI.RATE_ME_DELAY) // fair enough, award coins
            {
                AwardCoins();
                UniRate.Instance.ratedThisVersion = true;
                Hide();
            }
            else // faking for coins
            {
                WelrinorLog.Warn("Faking for coins");
                WelrinorToast.Instance.Show(TextStrings.Get(Google2u.Localization.rowIds.ID_FAKE_REVIEW_TEXT), 8f);

                UniRate.Instance.ratedThisVersion = false; // let user come back here
            }
            WelrinorLog.Dbg("removing  addCoinsOnAppResume");
            addCoinsOnAppResume = false;
        }
    }
}
