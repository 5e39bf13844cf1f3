using UnityEngine;
using Welrinor;

/// <summary>
/// Sprites of the plain bubble colours, placed in the first scene: BubbleSprites[id - 1] for colour id.
/// </summary>
public class BubbleHolder : WelrinorSingletonSafe<BubbleHolder>
{
	public Sprite[] BubbleSprites = new Sprite[BubbleIds.MAX_COLOR];
}
