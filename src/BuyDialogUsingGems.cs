/*
 * A gem-priced purchase dialog. Show fills the text fields, stores the cost and animates the
 * dialog in. Purchased tries to subtract the stored cost through CoinManager and reports true
 * through Result, or opens the diamond shop when that fails. Closed reports false, animates out,
 * deactivates the object and destroys it after the move-out time.
 */
using System;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[Obsolete("to deprecate")]
public class BuyDialogUsingGems : MonoBehaviour
{
	public Text banner;
	public Text heading;
	public Text description;
	public Text cost;
	private int costValue;

	/// <summary>
	/// Starts as an empty delegate, so Result can be invoked even when no listener has been
	/// attached.
	/// </summary>
	public Action<bool> Result = delegate (bool a)
	{
	};

	private GEAnim myAnim;

	private void Awake()
	{
		this.myAnim = base.GetComponent<GEAnim>();
	}

	public void Show(string banner, string heading, string description, int cost)
	{
		this.banner.text = banner;
		this.heading.text = heading;
		this.description.text = description;
		this.costValue = cost;
		this.cost.text = WelrinorStringLib.getNumberString(cost, true);
		this.myAnim.MoveIn();
	}

	private void OnDestroy()
	{
		LeanTween.cancel(base.gameObject);
	}

	public void Closed()
	{
		this.Result(false);
		this.myAnim.MoveOut();
		// Destruction waits for the move-out duration. The delayed call is tied to this object, so
		// the LeanTween.cancel in OnDestroy also cancels it.
		LeanTween.delayedCall(base.gameObject, this.myAnim.m_MoveOut.Time, delegate
		{
			UnityEngine.Object.Destroy(base.gameObject);
		});
		base.gameObject.SetActive(false);
	}

	public void Purchased()
	{
		if (CoinManager.Instance.Subtract(this.costValue))
		{
			this.Result(true);
		}
		else
		{
			WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.DIAMOND_SHOP, string.Empty, WelrinorPivot.None);
		}
	}
}
