/*
 * Button that buys a level-up through the buy dialog and, while level-up is active, keeps the
 * player supplied. Update tops remaining shots up to the controller's minimum and keeps a random
 * booster loaded. Game touch is blocked while the purchase dialog is open, and restored one second
 * after it closes.
 */
using UnityEngine;
using Welrinor;

public class LevelUpButton : WelrinorButtonInteractable {
	
	private string levelUpSku = string.Empty;
	private System.Collections.Generic.List<int> ValidBoosters;

	public GameplayController controller {
		get {
			return WelrinorSingletonScene<GameplayController>.Instance;
		}
	}
	
	private int minBalls {
		get {
			return this.controller.levelUpMinBalls;
		}
	}
	
	protected override void OnClick() {
		base.OnClick();
		// The SKU is fetched once, on the first click, and reused afterwards.
		if (string.IsNullOrEmpty(levelUpSku)) {
			levelUpSku = WelrinorSingleton<LevelUpPriceManager>.Instance.GetLevelUpSku();
		}
		if (!LevelSelectController.UsingLevelUp &&
			this.controller.IsGameActive()) {
			// A null dialog means nothing was shown, so touch stays enabled.
			IWelrinorDialog dialog = WelrinorSingleton<BuyDialog>.Instance.BuyItem(levelUpSku, null, null, true, "LevelUpButton");
			if (dialog != null) {
				this.controller.IsGameTouchActive = false;
				this.controller.RefreshLevelUpMinBalls();
				// Touch comes back only through this close callback, after the delay in
				// ActivateScreen.
				dialog.SubscribeClosed((string buttonText) => {
					StartCoroutine(ActivateScreen());
				});
			}
		}
	}

	System.Collections.IEnumerator ActivateScreen() {
		yield return new WaitForSeconds(1f);
		this.controller.IsGameTouchActive = true;
	}

	/// <summary>
	/// Bomb and Shake are always offered. Fireball and Snake are added only if unlocked when Start
	/// runs; later unlocks are not seen.
	/// </summary>
	void Start() {
		ValidBoosters = new System.Collections.Generic.List<int>();
		ValidBoosters.Add((int)BubbleType.Bomb);
		ValidBoosters.Add((int)BubbleType.Shake);
		if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Fireball))
			ValidBoosters.Add((int)BubbleType.Fireball);
		if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(BoostType.Snake))
			ValidBoosters.Add((int)BubbleType.Snake);
	}
	
	void Update() {
		// Runs every frame while level-up is active and the game accepts touch.
		if (LevelSelectController.UsingLevelUp && this.controller.IsGameTouchable()) {
			button.interactable = false;
			if (this.controller.remainBubbleShoot < minBalls) {
				this.controller.remainBubbleShoot = minBalls;
			}
			// Loads a booster only when a bubble is loaded and it is none of the valid boosters,
			// so a valid booster is not replaced.
			if (this.controller.HasLoadedBubble() && !this.controller.HasLoadedBoostBall(ValidBoosters)) {
				int bubbleId = ValidBoosters.pickRandom<int>();
				WelrinorSingletonScene<GameplayController>.Instance.LoadBoostBubble(GetBoostType(bubbleId), 2f);
			}
		}
	}

	private BoostType GetBoostType(int bubbleId) {

		// Any id other than Shake, Bomb or Fireball maps to Snake.
		return bubbleId == (int)BubbleType.Shake? BoostType.Shake : 
				bubbleId == (int)BubbleType.Bomb? BoostType.Bomb : 
				bubbleId == (int)BubbleType.Fireball? BoostType.Fireball : BoostType.Snake;
	}
}
