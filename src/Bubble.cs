using UnityEngine;
using Welrinor;

/// <summary>
/// The view of one bubble: on the board (at Row, Col of its BubbleBoard), in the cannon, in flight
/// or falling. originalId is the bubble id it shows (see BubbleIds).
/// </summary>
public class Bubble : MonoBehaviour
{
	public int originalId;
	public int Row;
	public int Col;
	/// <summary>
	/// The board holding this bubble, or null while it is not on a board.
	/// </summary>
	public BubbleBoard Board;

	SpriteRenderer spriteRenderer;

	SpriteRenderer Renderer
	{
		get
		{
			if (spriteRenderer == null)
			{
				spriteRenderer = GetComponent<SpriteRenderer>();
			}
			if (spriteRenderer == null)
			{
				spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
			}
			return spriteRenderer;
		}
	}

	/// <summary>
	/// Shows bubble id; on a board the map takes the new id too. animate gives it a short bounce.
	/// </summary>
	public void SetBubbleColor(int id, bool animate)
	{
		originalId = id;
		if (Board != null)
		{
			Board.Grid[Row, Col] = id;
		}
		Renderer.sprite = GetSprite(id);
		if (animate)
		{
			transform.localScale = Vector3.one * 1.2f;
			LeanTween.scale(gameObject, Vector3.one, 0.2f);
		}
	}

	/// <summary>
	/// Takes the bubble off its board. With pop it bursts and is gone; otherwise the caller lets it
	/// fall.
	/// </summary>
	public void DisconnectBubble(bool pop)
	{
		if (Board != null)
		{
			if (Board.Grid[Row, Col] == originalId)
			{
				Board.Grid[Row, Col] = BubbleIds.EMPTY;
			}
			Board.getBubbleList().Remove(this);
			Board = null;
		}
		if (pop)
		{
			Destroy(gameObject);
		}
	}

	public void UpdateRenderingOrder(int order)
	{
		Renderer.sortingOrder = order;
	}

	static Sprite GetSprite(int id)
	{
		if (BubbleIds.IsColor(id))
		{
			BubbleHolder holder = WelrinorSingletonSafe<BubbleHolder>.Instance;
			return holder != null && id <= holder.BubbleSprites.Length ? holder.BubbleSprites[id - 1] : null;
		}
		if (id >= (int)BubbleType.THUNDERBALL && id <= (int)BubbleType.SMILEY_BUBBLE)
		{
			SpriteLoader loader = WelrinorSingletonSafe<SpriteLoader>.Instance;
			return loader != null ? loader.GetBubbleSprite((BubbleType)id) : null;
		}
		return null;
	}
}
