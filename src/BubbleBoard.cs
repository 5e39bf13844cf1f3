/*
 * The bubbles of a level in the game scene: a BubbleGrid holds the map and one Bubble view stands
 * on each occupied cell. The board hangs from GameplayController.TopWall between the side walls,
 * DIAMETER world units per bubble. MoveShot moves a shot bubble, bouncing off the side walls, until
 * it touches a bubble or the top wall; Attach then sticks it to the map and applies the rules.
 * After every change Apply brings the views in line with the map: views of emptied cells burst, or
 * are handed back to fall when they dropped, and new cells get a view.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleBoard : MonoBehaviour
{
	public const float DIAMETER = 0.55f;
	/// <summary>
	/// World distance a shot moves between two collision checks.
	/// </summary>
	const float SHOT_STEP = 0.05f;

	public readonly BubbleGrid Grid = new BubbleGrid();

	readonly List<Bubble> bubbles = new List<Bubble>();

	public List<Bubble> getBubbleList()
	{
		return bubbles;
	}

	/// <summary>
	/// Replaces the map with the rows of text (see BubbleGrid.Load).
	/// </summary>
	public void Load(string text)
	{
		foreach (Bubble bubble in bubbles.ToArray())
		{
			bubble.DisconnectBubble(true);
		}
		Grid.Load(text);
		Apply(new List<BubbleGrid.Cell>(), new List<Bubble>());
	}

	public Vector3 CellToWorld(int row, int col)
	{
		Vector2 centre = Grid.Centre(row, col);
		return new Vector3(GameplayController.LeftWall + centre.x * DIAMETER, GameplayController.TopWall - centre.y * DIAMETER, 0f);
	}

	/// <summary>
	/// A world position in map units (diameters from the left and the top wall).
	/// </summary>
	public Vector2 WorldToGrid(Vector3 position)
	{
		return new Vector2((position.x - GameplayController.LeftWall) / DIAMETER, (GameplayController.TopWall - position.y) / DIAMETER);
	}

	/// <summary>
	/// Moves a shot by distance along direction, reflecting it at the side walls. Returns true when
	/// it stops: at the top wall, or on touching a bubble unless it burns. A burning shot (fireball)
	/// removes the bubbles it touches and adds them to burnt.
	/// </summary>
	public bool MoveShot(ref Vector3 position, ref Vector3 direction, float distance, bool burn, List<BubbleGrid.Cell> burnt)
	{
		float left = GameplayController.LeftWall + DIAMETER / 2f;
		float right = GameplayController.RightWall - DIAMETER / 2f;
		for (float moved = 0f; moved < distance; moved += SHOT_STEP)
		{
			position += direction * Mathf.Min(SHOT_STEP, distance - moved);
			if (position.x < left || position.x > right)
			{
				position.x = position.x < left ? 2f * left - position.x : 2f * right - position.x;
				direction.x = -direction.x;
			}
			Vector2 point = WorldToGrid(position);
			if (point.y <= 0.5f)
			{
				return true;
			}
			if (burn)
			{
				int count = burnt.Count;
				Grid.Burn(point.x, point.y, burnt);
				if (burnt.Count > count)
				{
					Apply(new List<BubbleGrid.Cell>(), new List<Bubble>());
				}
			}
			else if (Grid.Touches(point.x, point.y))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sticks bubble id at the free cell nearest to position and applies the rules. The popped cells
	/// are added to popped and the views of the bubbles that dropped to dropped.
	/// </summary>
	public BubbleGrid.Cell Attach(int id, Vector3 position, List<BubbleGrid.Cell> popped, List<Bubble> dropped)
	{
		Vector2 point = WorldToGrid(position);
		BubbleGrid.Cell cell = Grid.Attach(id, point.x, point.y);
		List<BubbleGrid.Cell> droppedCells = new List<BubbleGrid.Cell>();
		Grid.Resolve(cell, popped, droppedCells);
		Apply(droppedCells, dropped);
		return cell;
	}

	/// <summary>
	/// Lets fall whatever no longer hangs from the top, adding the views to dropped.
	/// </summary>
	public void DropFloating(List<Bubble> dropped)
	{
		List<BubbleGrid.Cell> droppedCells = new List<BubbleGrid.Cell>();
		Grid.DropFloating(droppedCells);
		Apply(droppedCells, dropped);
	}

	/// <summary>
	/// Adds a row of ids above the others (Neverland); every bubble moves one row down.
	/// </summary>
	public void InsertTopRow(int[] ids)
	{
		Grid.InsertTopRow(ids);
		foreach (Bubble bubble in bubbles)
		{
			bubble.Row++;
		}
		Apply(new List<BubbleGrid.Cell>(), new List<Bubble>());
	}

	/// <summary>
	/// Brings the views in line with the map. A view whose cell emptied bursts, or joins dropped
	/// when its cell is in droppedCells; a view whose id changed shows the new one; every occupied
	/// cell without a view gets one.
	/// </summary>
	public void Apply(List<BubbleGrid.Cell> droppedCells, List<Bubble> dropped)
	{
		HashSet<int> droppedKeys = new HashSet<int>();
		foreach (BubbleGrid.Cell cell in droppedCells)
		{
			droppedKeys.Add(cell.Row * 100 + cell.Col);
		}
		HashSet<int> viewed = new HashSet<int>();
		foreach (Bubble bubble in bubbles.ToArray())
		{
			int id = Grid[bubble.Row, bubble.Col];
			if (id == BubbleIds.EMPTY)
			{
				bool drops = droppedKeys.Contains(bubble.Row * 100 + bubble.Col);
				bubble.DisconnectBubble(!drops);
				if (drops)
				{
					dropped.Add(bubble);
				}
				continue;
			}
			if (id != bubble.originalId)
			{
				bubble.SetBubbleColor(id, true);
			}
			bubble.transform.position = CellToWorld(bubble.Row, bubble.Col);
			viewed.Add(bubble.Row * 100 + bubble.Col);
		}
		foreach (BubbleGrid.Cell cell in Grid.Occupied())
		{
			if (!viewed.Contains(cell.Row * 100 + cell.Col))
			{
				Bubble bubble = CreateBubble(cell.Id, transform);
				bubble.Board = this;
				bubble.Row = cell.Row;
				bubble.Col = cell.Col;
				bubble.transform.position = CellToWorld(cell.Row, cell.Col);
				bubbles.Add(bubble);
			}
		}
	}

	/// <summary>
	/// A new bubble view showing id, off the board.
	/// </summary>
	public static Bubble CreateBubble(int id, Transform parent)
	{
		GameObject go = new GameObject("Bubble");
		go.transform.SetParent(parent, false);
		Bubble bubble = go.AddComponent<Bubble>();
		bubble.SetBubbleColor(id, false);
		return bubble;
	}
}
