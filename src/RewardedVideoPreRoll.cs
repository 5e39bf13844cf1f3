/*
 * Pre-roll dialog shown before a rewarded video, switching between a coin page and one of three
 * boost pages by gift type. Show stores the callback that VideoAdButtonClick later runs. That
 * click also saves the dialog's toggle into the user setting for the current type and closes the
 * dialog.
 */
using System;
using UnityEngine;
using Welrinor;
using rowIds = Google2u.Localization.rowIds;

public class RewardedVideoPreRoll : MonoBehaviour
{
    private PlaneTweener content;
    private Action onWatchVideo;
	[SerializeField]
	private WelrinorText headerTxt;
	[SerializeField]
	private WelrinorText boostDescriptionText;
	[SerializeField]
	private GameObject coinContent;
	[SerializeField]
	private GameObject boostContent;
	[SerializeField]
	private GameObject[] giftBoxes;

	private RewardedVideoGiftType giftType;

    void Awake()
    {
        // Hides itself when created, so it only appears through Show.
        content = GetComponent<PlaneTweener>();
        gameObject.SetActive(false);
    }

    public void Show(Action onWatchVideo = null, RewardedVideoGiftType rewardedVideoGiftType = RewardedVideoGiftType.Coin)
    {
		giftType = rewardedVideoGiftType;

		if (giftType == RewardedVideoGiftType.Coin)
		{
			coinContent.SetActive(true);
			boostContent.SetActive(false);
			headerTxt.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_REWARD_VIDEO));
		}
		else
		{
			headerTxt.Set(TextStrings.Get(Google2u.Localization.rowIds.ID_SURPRISE_BOOST));

			// enable the correct boost page
			for(int i = 0; i < giftBoxes.Length; i++)
			{
				giftBoxes[i].SetActive(false);
			}
			// PreLevel_Boost uses box 0, Neverland_Boost box 1 and any other boost type box 2, and
			// the description below follows the same mapping.
			giftBoxes[giftType == RewardedVideoGiftType.PreLevel_Boost ? 0 : giftType == RewardedVideoGiftType.Neverland_Boost ? 1 : 2].SetActive(true);
			boostDescriptionText.Set(TextStrings.Get(giftType == RewardedVideoGiftType.PreLevel_Boost ? rowIds.ID_DESCPRE_LEVELBOOSTERS : giftType == RewardedVideoGiftType.Neverland_Boost ? rowIds.ID_DESC_NEVERLANDBOOSTERS : rowIds.ID_INGAMEBOOST_DESC));

			coinContent.SetActive(false);
			boostContent.SetActive(true);
		}

        gameObject.SetActive(true);
        this.onWatchVideo = onWatchVideo;
        content.Show();
    }

	bool tick = true;

	public void DontShowPreRoll(bool check)
    {
		// When check is true, tick becomes false, and VideoAdButtonClick later saves tick as the
		// setting that enables this pre-roll.
		tick = !check;
    }

    public void VideoAdButtonClick()
    {
        // Does nothing unless Show supplied a callback.
        if (onWatchVideo != null)
        {
            onWatchVideo();

			if (giftType == RewardedVideoGiftType.Coin)
			{
				// The Coin setting is the one RewardedVideoGiftButton reads before opening this
				// dialog.
				WelrinorSetting.Instance.userSetting.rewardedPreRoll = tick;
			}
			else if (giftType == RewardedVideoGiftType.PreLevel_Boost)
			{
				WelrinorSetting.Instance.userSetting.rewardedPreRoll_preLevelBoost = tick;
			}
			else if (giftType == RewardedVideoGiftType.Neverland_Boost)
			{
				WelrinorSetting.Instance.userSetting.rewardedPreRoll_neverlandBoost = tick;
			}
			else
			{
				WelrinorSetting.Instance.userSetting.rewardedPreRoll_ingameBooost = tick;
			}

            GetComponent<PlaneTweener>().Close();
        }
    }
}
