/*
 * Map button for the Neverland mode. On Start it hides itself and shows a backup object when the
 * mode is off, and locks and recolours itself while the highest unlocked level is under 25 outside
 * test config. Otherwise it fills the ticket image by cooldown progress. A realtime update once a
 * second re-runs Initialize until the mode becomes available. Clicking loads the pre-roll dialog
 * from Resources on first use and shows it after a short delay.
 */
using Welrinor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NeverlandButton : CancelAutoPlayButton, IUpdate
{
	[SerializeField]
	private Transform parent = null;

	public NeverlandPreRollUI neverlandPreRollUI;

	[SerializeField]
	private Canvas buttonCanvas = null;

	[SerializeField]
	private Animation neverlandAnim = null;
	[SerializeField]
	Image neverlandTicket;
	[SerializeField]
	MoveMeManipulated ticketMover;


	[SerializeField]
	GameObject wingsObj;
	[SerializeField]
	GameObject backupBtnObj;
	bool isLocked = false;
	bool isUnlocked = false;

	//Graphics
	[SerializeField]
	Material unlockMaterial;
	[SerializeField]
	Material lockMaterial;

	/// <summary>
	/// Handle from WelrinorUpdateManager; it is replaced by DeRegister's return value on disable.
	/// </summary>
	int? updaterId;

	string resourceName = "NeverlandPreRoll[Off]";

	void Start()
	{
		OnEnable();
		updaterId = WelrinorUpdateManager.Register(this, updateInterval: 1f, isRealtime: true);
		gameObject.SetActive(GlobalData.IsNeverlandActive);
		if(backupBtnObj != null)
			backupBtnObj.SetActive(GlobalData.IsNeverlandActive == false);

		isLocked = AppConfig.TEST == false && WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked < 25;
		//Update GFX material
		var images = new List<Image>(GetComponentsInChildren<Image>(includeInactive: true));
		images.Add(GetComponent<Image>());
		images.ForEach((x) => {
			if (x != null)
			x.material = isLocked ? lockMaterial : unlockMaterial;
		});
		button.enabled = !isLocked;
		if (isLocked)
		{
			neverlandAnim.enabled = false;
			return;
		}
		Initialize();
	}

	private void OnDisable()
	{
		base.OnDisable();
		updaterId = WelrinorUpdateManager.DeRegister(updaterId);
	}

	void IUpdate.WelrinorUpdate()
	{
		if (this != null && gameObject.activeInHierarchy)
		{
			// Polling stops once Initialize sets isUnlocked, and a locked button never reaches
			// Initialize here.
			if (isUnlocked == false && isLocked == false)
			{
				if (WelrinorSingleton<NeverlandManager>.Instance.IsAvailable())
				{
					Initialize();
				}
			}
		}
	}

	void Initialize()
	{
		neverlandAnim.enabled = WelrinorSingleton<NeverlandManager>.Instance.IsAvailable();
		isUnlocked = WelrinorSingleton<NeverlandManager>.Instance.IsAvailable();

		// The fill shows progress through a 6 hour wait, snapped down to quarters: with 2.5 h
		// remaining, (6 - 2.5) / 6 = 0.58, which shows as 0.5.
		if (WelrinorSingleton<NeverlandManager>.Instance.IsAvailable() == false)
		{
			var time = WelrinorSingleton<NeverlandManager>.Instance.GetRemainingTime();
			float totalHours = 6;
			float hour = totalHours - (float)time.TotalHours;
			hour = hour / totalHours;
            if (hour > 0.75f)
            {
				hour = 0.75f;
			}
			else if (hour > 0.5f)
			{
				hour = 0.50f;
			}
			else if(hour > 0.25f)
			{
				hour = 0.25f;
			}
			else
			{
				hour = 0.0f;
			}
			neverlandTicket.fillAmount = hour;
		}
		else
		{
			neverlandTicket.fillAmount = 1.0f;
		}
	}

	public void FlyTicketToDestination(Transform destination, Action callback)
	{
		neverlandAnim.enabled = false;
		neverlandAnim.transform.localEulerAngles = Vector3.zero;
		ticketMover.transform.localEulerAngles = Vector3.zero;
		wingsObj.SetActive(true);
		ticketMover.destination = destination;
		ticketMover.destroyOnReach = false;
		ticketMover.Show(callback);
	}

	/// <summary>
	/// The button is not clickable while it is raised above other UI; lowering it only turns off
	/// the sorting override.
	/// </summary>
	public void UpdateTicketLayer(bool enable, int sortingOrder = 8)
	{
		IsInteractable = !enable;
		buttonCanvas.overrideSorting = enable;
		if (enable)
		{
			Initialize();
			buttonCanvas.sortingOrder = sortingOrder;
		}
	}

	protected override void OnClick()
	{
		base.OnClick();
		WelrinorSingleton<WelrinorGoogleAnalytics>.Instance.SendEventHit(
			   "Button",
			   "MapButtonClicked",
			   "MapNeverland");

		float delay = 0.0f;
		// The first click creates and caches the dialog, and its 0.25 s delay gives the new object
		// time before it is shown.
		if (neverlandPreRollUI == null)
		{
			GameObject goDialog = Instantiate(Resources.Load(resourceName)) as GameObject;
			goDialog.name = resourceName;
			goDialog.transform.SetParent(parent, false);
			goDialog.SetActive(false);

			neverlandPreRollUI = goDialog.GetComponent<NeverlandPreRollUI>();

			delay = 0.25f;
		}

		LeanTween.delayedCall(gameObject, delay, () =>
		{
			neverlandPreRollUI.RefNeverlandButton = this;
			neverlandPreRollUI.Show();
		});

	}
}
