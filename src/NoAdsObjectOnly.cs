/*
 * Hides or destroys this object, as disableOnly chooses, when ads cannot be shown or no level is
 * unlocked. The check runs on Awake and on every enable.
 */
using UnityEngine;
using Welrinor;

public class NoAdsObjectOnly : MonoBehaviour {

	public bool disableOnly;
	void Awake () {
		CheckForNoAds();
	}

	void OnEnable()
	{
		CheckForNoAds();
	}

	void CheckForNoAds()
	{
		if (AdvManager.Instance.CanShowAds() == false ||
            WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 0)
        {
			if(disableOnly==true)
			{
				gameObject.SetActive(false);
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
}
