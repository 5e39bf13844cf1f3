/*
 * Sets the sprite of the bubble and of the item inside it together.
 */
using UnityEngine;

public class RewardBubble : MonoBehaviour
{
    [SerializeField] SpriteRenderer bubbleSpriteRenderer;
    [SerializeField] SpriteRenderer itemSpriteRenderer;

    public void SetSprites(Sprite bubbleSprite, Sprite itemSprite)
    {
        bubbleSpriteRenderer.sprite = bubbleSprite;
        itemSpriteRenderer.sprite = itemSprite;
    }
}
