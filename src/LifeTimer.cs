/*
 * Refreshes the life display on each updater tick. With infinite life it shows the remaining
 * infinite time. Otherwise it shows the life count and either a "full" label or the countdown to
 * the next life. It also grants lives whose timer event is ready.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class LifeTimer : WelrinorUpdater
{
	public WelrinorText lifeCountText;
	public UnicodeManualText lifeTimerText;
	public Image heartIcon;
	public Image infiniteImg;
	public Sprite normalIcon;
	public Sprite infiniteIcon;
	const string INFINITY = "∞";

	/// <summary>
	/// Key of the timer event in the event manager.
	/// </summary>
	string EVENT_LIFE_TIMER { get { return "ItemManager.EVENT_LIFE_TIMER"; } }

	void AddLifesFromTimer() {
		if(WelrinorSingleton<ItemManager>.HasInstance && WelrinorSingleton<ItemManager>.Instance.CanRewardLives()) {
			int getReadyCount = WelrinorSingleton<WelrinorEventManager>.Instance.GetReadyCount(EVENT_LIFE_TIMER);
			if(getReadyCount > 0) {
				WelrinorSingleton<ItemManager>.Instance.AddLife(getReadyCount, true, false);
			}

			// The remaining time is shown even after lives are added, so the text moves straight
			// on to the next countdown.
			lifeTimerText.SetPlain(WelrinorSingleton<WelrinorEventManager>.Instance.GetTimeRemaining(EVENT_LIFE_TIMER).ToWelrinorString());
		}
		else {
			lifeTimerText.SetPlain("...");
		}
	}

	/// <summary>
	/// Remembers that lives were full on an earlier tick, so the timer reset runs only once, when
	/// lives first drop below full.
	/// </summary>
	bool isFull = false;

	protected override void WelrinorUpdate()
	{
		base.WelrinorUpdate();
		
		if(WelrinorSingleton<ItemManager>.Instance.HasInfiniteLife) {
			lifeTimerText.SetPlain(WelrinorSingleton<ItemManager>.Instance.GetInfiniteTimeRemaining().ToWelrinorString());
			// When both heart sprites are missing the icon cannot switch, so the count text shows
			// the infinity sign instead.
			if(heartIcon != null && infiniteIcon != null) {
				if(infiniteImg != null) infiniteImg.gameObject.SetActive(true);
				heartIcon.sprite = infiniteIcon;
				if(lifeCountText != null) 
					lifeCountText.Set(string.Empty);
			}
			else {
				if(lifeCountText != null) 
					lifeCountText.Set(INFINITY);
			}
		}
		else {
			if(heartIcon != null && normalIcon != null) {
				heartIcon.sprite = normalIcon;
			}

			if(lifeCountText != null) {
				lifeCountText.Set(WelrinorSingleton<ItemManager>.Instance.GetLife().ToString());
				if(infiniteImg != null) infiniteImg.gameObject.SetActive(false);
			}

			if(WelrinorSingleton<ItemManager>.Instance.IsLifeFull()) {
				lifeTimerText.SetUnicode(TextStrings.Get(Google2u.Localization.rowIds.ID_FULL));
				isFull = true;
			}
			else {
				if(isFull) {
					isFull = false;
					// Restarts the countdown from the moment lives stop being full rather than
					// continuing an older timer.
					WelrinorSingleton<WelrinorEventManager>.Instance.ResetEvent(EVENT_LIFE_TIMER);
				}

				AddLifesFromTimer();
			}
		}
	}
}
