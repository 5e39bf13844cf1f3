/*
 * A Christmas-only map decoration. Outside Christmas, Awake deactivates the object and leaves
 * initialize false, so Start, OnEnable and OnDisable do nothing. During Christmas, Start wires
 * every gift button to open the ChristmasPack purchase and loads the current character's skeleton.
 * While the object is enabled, the skeleton is reloaded on every theme change.
 */
using System.Collections;
using Welrinor;
using Spine.Unity;
using UnityEngine;

public class ChristmasSpecial : MonoBehaviour
{
	private bool initialize;

	[SerializeField]
	private WelrinorButtonInteractable[] giftButtons;

	[SerializeField]
	private SkeletonAnimation skeletonAnimation;

	private void Awake()
	{
		if (!WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			this.initialize = true;
		}
	}

	private void Start()
	{
		if (!this.initialize)
		{
			return;
		}
		for (int i = 0; i < this.giftButtons.Length; i++)
		{
			this.giftButtons[i].AddOnClick(new System.Action(this.BtnEvent_Gift));
		}
		this.UpdateCharacterSpine();
	}

	private void OnEnable()
	{
		if (!this.initialize)
		{
			return;
		}
		BubbleThemeManager.ThemeChanged -= this.UpdateCharacterSpine;
		BubbleThemeManager.ThemeChanged += this.UpdateCharacterSpine;
	}

	private void OnDisable()
	{
		if (!this.initialize)
		{
			return;
		}
		BubbleThemeManager.ThemeChanged -= this.UpdateCharacterSpine;
	}

	private void UpdateCharacterSpine()
	{
		if (this.skeletonAnimation != null)
		{
			CharacterTheme charTheme = WelrinorSingleton<BubbleThemeManager>.Instance.charTheme;
			if (charTheme == CharacterTheme.Random)
			{
				// The Random theme picks a character with Random.Range(1, 8), which for integers
				// yields 1 through 7.
				charTheme = (CharacterTheme)Random.Range(1, 8);
			}
			this.skeletonAnimation.skeletonDataAsset = WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(charTheme);
			this.skeletonAnimation.Initialize(true);
			// After the skeleton data is swapped, one randomly chosen win animation is set to loop
			// once the animation state exists.
			base.StartCoroutine(this.UpdateAnimation(WelrinorRandom.pickRandom<string>(AnimName.PlayerAnimation.Win)));
		}
	}

	private IEnumerator UpdateAnimation(string animName)
	{
		// Polls once a second until reinitialization has produced an animation state.
		while (this.skeletonAnimation.AnimationState == null)
		{
			yield return new WaitForSeconds(1f);
		}
		this.skeletonAnimation.AnimationState.SetAnimation(0, animName, true);
		yield break;
	}

	private void BtnEvent_Gift()
	{
		WelrinorSingleton<BuyDialog>.Instance.BuyItem("ChristmasPack", null, null, false, "MapAdPopup", WelrinorPivot.None, false);
	}
}
