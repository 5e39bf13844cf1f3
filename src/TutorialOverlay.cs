using UnityEngine;
using Welrinor;

/// <summary>
/// Dark overlay that points at one button (a boost to try) during a tutorial. Placed in the first
/// scene.
/// </summary>
public class TutorialOverlay : WelrinorSingletonSafe<TutorialOverlay>
{
	[SerializeField]
	GameObject content;
	[SerializeField]
	Transform focus;
	[SerializeField]
	GameObject hand;
	[SerializeField]
	GameObject text;
	[SerializeField]
	GameObject touchBlocker;

	/// <summary>
	/// The button the overlay points at, while shown.
	/// </summary>
	public Component Target { get; private set; }

	public void Show(Vector3 position, BuyBoostItemUI item, bool showHand, bool showText, bool blockTouches)
	{
		Show(position, (Component)item, showHand, showText, blockTouches);
	}

	public void Show(Vector3 position, BoostButton button)
	{
		Show(position, button, true, false, false);
	}

	void Show(Vector3 position, Component target, bool showHand, bool showText, bool blockTouches)
	{
		Target = target;
		focus.position = position;
		hand.SetActive(showHand);
		text.SetActive(showText);
		touchBlocker.SetActive(blockTouches);
		content.SetActive(true);
	}

	public void Hide()
	{
		Target = null;
		content.SetActive(false);
	}
}
