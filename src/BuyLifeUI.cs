/*
 * A life-refill popup. Show refreshes the layout through CheckLifeStatus, optionally sets the
 * pivot, and tweens the popup in. While enabled, the popup also reruns CheckLifeStatus on every
 * ItemManager.LifeChanged event. CheckLifeStatus chooses between a full-lives layout and a refill
 * layout, and the refill layout computes and stores the gem cost. BuyLife spends exactly that
 * stored cost, grants a full cap of lives and closes after one second, or otherwise sends the
 * player to the diamond shop. Each update tick refreshes the time-to-full countdown.
 */
using Google2u;
using Welrinor;
using Spine.Unity;
using UnityEngine;

public class BuyLifeUI : WelrinorUpdater
{
	[SerializeField]
	private WelrinorText titleText;

	public WelrinorText costText;

	public WelrinorText lifeCount;

	public WelrinorText timerStatement;

	public WelrinorText description;

	public GameObject buyButton;

	[SerializeField]
	private SkeletonGraphic host;

	private PlaneTweener tweener;

	private RectTransform myRect;

	public GameObject heartTimer;

	public GameObject heartNotification;

	public GameObject heartPurchase;

	public RectTransform popupPosition;

	/// <summary>
	/// Holds the cost computed by the last refill-layout refresh, and BuyLife charges this value.
	/// It stays at its default 0 until the refill layout has run with a costText assigned.
	/// </summary>
	private int offeredCost;

	[SerializeField]
	private WelrinorText timerTxt;

	/// <summary>
	/// Defaults to 1. Awake replaces it with AppConfig.ConfigAdjustFactor, which scales the base
	/// price in GetCost.
	/// </summary>
	private float configAdjustFactor = 1f;

	private void Awake()
	{
		this.myRect = base.GetComponent<RectTransform>();
		this.tweener = base.GetComponent<PlaneTweener>();
		this.configAdjustFactor = AppConfig.ConfigAdjustFactor;
	}

	private void OnEnable()
	{
		base.OnEnable();
		// Removing the handler before adding it keeps a single subscription even if OnEnable runs
		// repeatedly.
		ItemManager.LifeChanged -= this.CheckLifeStatus;
		ItemManager.LifeChanged += this.CheckLifeStatus;
	}

	private void OnDisable()
	{
		base.OnDisable();
		ItemManager.LifeChanged -= this.CheckLifeStatus;
	}

	public void Show(WelrinorPivot pivot = WelrinorPivot.None)
	{
		this.CheckLifeStatus();
		if (!pivot.IsNone())
		{
			this.myRect.pivot = pivot.ToVector2();
		}
		this.tweener.Show(null);
	}

	private void CheckLifeStatus()
	{
		if (WelrinorSingleton<ItemManager>.Instance.IsLifeFull())
		{
			this.description.Set(TextStrings.Get(Localization.rowIds.ID_LIFE_FULL));
			this.heartTimer.gameObject.SetActive(false);
			this.heartNotification.gameObject.SetActive(false);
			this.heartPurchase.gameObject.SetActive(false);
			// The full layout hides the timer, notification and purchase widgets and places the
			// popup at y 430 instead of the refill layout's 665.
			this.popupPosition.anchoredPosition = new Vector2(0f, 430f);
			this.host.AnimationState.SetAnimation(0, "full lives", true);
			this.titleText.Set(TextStrings.Get(Localization.rowIds.ID_FULL_LIFE));
		}
		else
		{
			this.titleText.Set(TextStrings.Get(Localization.rowIds.ID_REFILL_LIFE));
			if (WelrinorSingleton<ItemManager>.Instance.GetLife() == 0)
			{
				this.description.Set(TextStrings.Get(Localization.rowIds.ID_OUT_OF_LIVES));
			}
			else
			{
				this.description.Set(TextStrings.Get(Localization.rowIds.ID_BUY_FULL_LIFE_TEXT));
			}
			// The cost is recomputed only when a cost label is assigned. Otherwise offeredCost
			// keeps its previous value.
			if (this.costText != null)
			{
				this.offeredCost = this.GetCost();
				this.costText.Set(this.offeredCost.ToString());
			}
			this.heartTimer.gameObject.SetActive(true);
			this.heartNotification.gameObject.SetActive(true);
			this.heartPurchase.gameObject.SetActive(true);
			this.popupPosition.anchoredPosition = new Vector2(0f, 665f);
			this.host.AnimationState.SetAnimation(0, "heart broken1", true);
		}
		// Shown as current over cap, for example "3/5".
		this.lifeCount.Set(ItemManager.Lifes + "/" + ItemManager.CapOfLife);
	}

	protected override void WelrinorUpdate()
	{
		this.timerStatement.Set(TextStrings.Get(Localization.rowIds.ID_TIME_TO_FULL));
		// Falls back to "..." when no ItemManager exists or CanRewardLives returns false.
		if (WelrinorSingleton<ItemManager>.HasInstance && WelrinorSingleton<ItemManager>.Instance.CanRewardLives())
		{
			this.timerTxt.Set(WelrinorSingleton<ItemManager>.Instance.GetTimeToFullLife().ToWelrinorString());
		}
		else
		{
			this.timerTxt.Set("...");
		}
	}

	public void Close()
	{
		// The this != null test uses Unity's destroyed-object check, so the delayed close does
		// nothing if the popup was already destroyed.
		if (this != null && this.tweener != null)
		{
			this.tweener.Close();
		}
	}

	public void BuyLife()
	{
		if (WelrinorSingleton<ItemManager>.Instance.TrySpendGems(this.offeredCost, ReasonLabel.LifeBuy))
		{
			WelrinorSingleton<GiftManager>.Instance.AddLife(ItemManager.CapOfLife, ReasonLabel.LifeBuy);
			// Estimated time is set on this call, so the one-second close delay runs on real time
			// and ignores changes to Time.timeScale.
			LeanTween.delayedCall(base.gameObject, 1f, delegate
			{
				this.Close();
			}).setUseEstimatedTime(true);
			this.host.AnimationState.SetAnimation(0, "full lives", true);
		}
		else
		{
			WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, "Life", WelrinorPivot.None);
		}
	}

	private int GetCost()
	{
		// A base price of 40 gems, scaled by the config factor and truncated. For example, a
		// factor of 1.25 gives 50, and a factor of 1.33 gives 53 (53.2 truncated).
		return (int)(this.configAdjustFactor * 40f);
	}
}
