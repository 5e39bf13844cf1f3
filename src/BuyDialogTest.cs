/*
 * Clicking opens BuyDialog for the current itemId, then picks a new id at random from a fixed
 * list. Update shows the current id every frame.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class BuyDialogTest : WelrinorButtonInteractable
{
	public Text mytext;
	public string itemId = "GemLarge";
	protected override void OnClick()
	{
		base.OnClick();
		WelrinorSingleton<BuyDialog>.Instance.BuyItem(itemId);
		itemId = WelrinorRandom.pickRandom(new string[]{"GemSmall","WelcomePack","PremiumPack","LevelUp1", "GemLarge"});
	}

	void Update()
	{
		mytext.text = itemId;
	}
}
