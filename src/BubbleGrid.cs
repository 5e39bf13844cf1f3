/*
 * The bubble map of a level as plain data: rows of bubble ids (see BubbleIds) on a hex grid. Row 0
 * hangs from the top wall; every other row is shifted right by half a bubble and holds one bubble
 * less. Positions are in bubble diameters: x from the left wall, y down from the top wall.
 * Resolve applies the rules after a shot attaches: a group of three or more of one colour pops,
 * special bubbles act on their neighbours, and whatever no longer hangs from row 0 drops.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleGrid
{
	/// <summary>
	/// One cell and the id it held when it was listed.
	/// </summary>
	public struct Cell
	{
		public int Row;
		public int Col;
		public int Id;

		public Cell(int row, int col, int id)
		{
			Row = row;
			Col = col;
			Id = id;
		}
	}

	public const int WIDTH = 10;
	public const int MIN_GROUP = 3;
	/// <summary>
	/// A moving bubble touches a bubble whose centre is closer than this (in diameters).
	/// </summary>
	public const float TOUCH_DISTANCE = 0.85f;
	public const float BOMB_RADIUS = 1.6f;
	public const int SNAKE_LENGTH = 8;
	public const int SHAKE_ROWS = 2;
	public static readonly float ROW_HEIGHT = Mathf.Sqrt(3f) / 2f;

	readonly List<int[]> rows = new List<int[]>();
	bool firstRowShifted;

	public int RowCount
	{
		get { return rows.Count; }
	}

	/// <summary>
	/// The id at a cell; EMPTY outside the grid. Setting a cell below the last row adds rows.
	/// </summary>
	public int this[int row, int col]
	{
		get { return InBounds(row, col) && row < rows.Count ? rows[row][col] : BubbleIds.EMPTY; }
		set
		{
			if (!InBounds(row, col))
			{
				return;
			}
			while (rows.Count <= row)
			{
				rows.Add(new int[WIDTH]);
			}
			rows[row][col] = value;
		}
	}

	/// <summary>
	/// Reads rows of ids separated by spaces, tabs or commas; blank lines and lines starting with #
	/// are skipped. A shifted row takes WIDTH - 1 ids.
	/// </summary>
	public void Load(string text)
	{
		rows.Clear();
		firstRowShifted = false;
		foreach (string line in text.Split('\n'))
		{
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("#"))
			{
				continue;
			}
			string[] words = trimmed.Split(new[] { ' ', '\t', ',' }, System.StringSplitOptions.RemoveEmptyEntries);
			int row = rows.Count;
			rows.Add(new int[WIDTH]);
			for (int col = 0; col < Mathf.Min(words.Length, RowLength(row)); col++)
			{
				rows[row][col] = int.Parse(words[col]);
			}
		}
	}

	public bool IsShifted(int row)
	{
		return (row % 2 == 1) != firstRowShifted;
	}

	public int RowLength(int row)
	{
		return IsShifted(row) ? WIDTH - 1 : WIDTH;
	}

	public bool InBounds(int row, int col)
	{
		return row >= 0 && col >= 0 && col < RowLength(row);
	}

	public bool IsEmpty(int row, int col)
	{
		return this[row, col] == BubbleIds.EMPTY;
	}

	public Vector2 Centre(int row, int col)
	{
		return new Vector2(col + (IsShifted(row) ? 1f : 0.5f), 0.5f + row * ROW_HEIGHT);
	}

	/// <summary>
	/// Adds a row above the others (Neverland); everything moves one row down.
	/// </summary>
	public void InsertTopRow(int[] ids)
	{
		firstRowShifted = !firstRowShifted;
		int[] row = new int[WIDTH];
		for (int col = 0; col < Mathf.Min(ids.Length, RowLength(0)); col++)
		{
			row[col] = ids[col];
		}
		rows.Insert(0, row);
	}

	/// <summary>
	/// Every occupied cell, top row first.
	/// </summary>
	public List<Cell> Occupied()
	{
		List<Cell> cells = new List<Cell>();
		for (int row = 0; row < rows.Count; row++)
		{
			for (int col = 0; col < RowLength(row); col++)
			{
				if (rows[row][col] != BubbleIds.EMPTY)
				{
					cells.Add(new Cell(row, col, rows[row][col]));
				}
			}
		}
		return cells;
	}

	public int Count(int id)
	{
		int count = 0;
		foreach (Cell cell in Occupied())
		{
			if (cell.Id == id)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// The bubbles a level must clear: all but black stones, which only fall.
	/// </summary>
	public int ClearableCount()
	{
		return Occupied().Count - Count((int)BubbleType.BLACK_STONE);
	}

	/// <summary>
	/// The plain colours left on the map.
	/// </summary>
	public List<int> Colors()
	{
		List<int> colors = new List<int>();
		foreach (Cell cell in Occupied())
		{
			if (BubbleIds.IsColor(cell.Id) && !colors.Contains(cell.Id))
			{
				colors.Add(cell.Id);
			}
		}
		return colors;
	}

	/// <summary>
	/// The lowest row holding a bubble, or -1 when the map is empty.
	/// </summary>
	public int LowestRow()
	{
		for (int row = rows.Count - 1; row >= 0; row--)
		{
			for (int col = 0; col < RowLength(row); col++)
			{
				if (rows[row][col] != BubbleIds.EMPTY)
				{
					return row;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// The cells around (row, col) inside the grid, the row above first.
	/// </summary>
	public List<Cell> Neighbours(int row, int col)
	{
		int left = IsShifted(row) ? col : col - 1;
		List<Cell> cells = new List<Cell>();
		AddIfInBounds(cells, row - 1, left);
		AddIfInBounds(cells, row - 1, left + 1);
		AddIfInBounds(cells, row, col - 1);
		AddIfInBounds(cells, row, col + 1);
		AddIfInBounds(cells, row + 1, left);
		AddIfInBounds(cells, row + 1, left + 1);
		return cells;
	}

	void AddIfInBounds(List<Cell> cells, int row, int col)
	{
		if (InBounds(row, col))
		{
			cells.Add(new Cell(row, col, this[row, col]));
		}
	}

	/// <summary>
	/// True when a bubble at (x, y) touches the top wall or a bubble of the map.
	/// </summary>
	public bool Touches(float x, float y)
	{
		return y <= 0.5f || TouchedCells(x, y).Count > 0;
	}

	/// <summary>
	/// The bubbles a bubble at (x, y) touches.
	/// </summary>
	public List<Cell> TouchedCells(float x, float y)
	{
		List<Cell> touched = new List<Cell>();
		Vector2 point = new Vector2(x, y);
		foreach (Cell cell in Occupied())
		{
			if ((Centre(cell.Row, cell.Col) - point).sqrMagnitude < TOUCH_DISTANCE * TOUCH_DISTANCE)
			{
				touched.Add(cell);
			}
		}
		return touched;
	}

	/// <summary>
	/// The free cell nearest to (x, y) that a bubble can stick to: in row 0 or next to a bubble.
	/// </summary>
	public Cell NearestFreeCell(float x, float y)
	{
		Cell best = new Cell(0, Mathf.Clamp((int)x, 0, WIDTH - 1), BubbleIds.EMPTY);
		float bestDistance = float.MaxValue;
		Vector2 point = new Vector2(x, y);
		for (int row = 0; row <= rows.Count; row++)
		{
			for (int col = 0; col < RowLength(row); col++)
			{
				if (!IsEmpty(row, col) || !(row == 0 || HasOccupiedNeighbour(row, col)))
				{
					continue;
				}
				float distance = (Centre(row, col) - point).sqrMagnitude;
				if (distance < bestDistance)
				{
					bestDistance = distance;
					best = new Cell(row, col, BubbleIds.EMPTY);
				}
			}
		}
		return best;
	}

	bool HasOccupiedNeighbour(int row, int col)
	{
		foreach (Cell cell in Neighbours(row, col))
		{
			if (cell.Id != BubbleIds.EMPTY)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The cells joined to (row, col) through bubbles of its own plain colour, itself included.
	/// </summary>
	public List<Cell> Group(int row, int col)
	{
		List<Cell> group = new List<Cell>();
		int id = this[row, col];
		if (!BubbleIds.IsColor(id))
		{
			return group;
		}
		HashSet<int> seen = new HashSet<int> { Key(row, col) };
		group.Add(new Cell(row, col, id));
		for (int i = 0; i < group.Count; i++)
		{
			foreach (Cell next in Neighbours(group[i].Row, group[i].Col))
			{
				if (next.Id == id && seen.Add(Key(next.Row, next.Col)))
				{
					group.Add(next);
				}
			}
		}
		return group;
	}

	/// <summary>
	/// The bubbles no longer joined to row 0.
	/// </summary>
	public List<Cell> Floating()
	{
		HashSet<int> held = new HashSet<int>();
		List<Cell> open = new List<Cell>();
		for (int col = 0; col < RowLength(0); col++)
		{
			if (!IsEmpty(0, col))
			{
				held.Add(Key(0, col));
				open.Add(new Cell(0, col, this[0, col]));
			}
		}
		for (int i = 0; i < open.Count; i++)
		{
			foreach (Cell next in Neighbours(open[i].Row, open[i].Col))
			{
				if (next.Id != BubbleIds.EMPTY && held.Add(Key(next.Row, next.Col)))
				{
					open.Add(next);
				}
			}
		}
		List<Cell> floating = new List<Cell>();
		foreach (Cell cell in Occupied())
		{
			if (!held.Contains(Key(cell.Row, cell.Col)))
			{
				floating.Add(cell);
			}
		}
		return floating;
	}

	public void Remove(List<Cell> cells)
	{
		foreach (Cell cell in cells)
		{
			this[cell.Row, cell.Col] = BubbleIds.EMPTY;
		}
	}

	/// <summary>
	/// Sticks a shot bubble in the free cell nearest to (x, y) and returns that cell.
	/// </summary>
	public Cell Attach(int id, float x, float y)
	{
		Cell cell = NearestFreeCell(x, y);
		cell.Id = id;
		this[cell.Row, cell.Col] = id;
		return cell;
	}

	/// <summary>
	/// Applies the rules for the bubble just attached at placed and removes what pops and what drops.
	/// Plain colour: its group pops at MIN_GROUP or more; next to a star bubble, every bubble of that
	/// colour pops too. Bomb: everything within BOMB_RADIUS. Magic: every colour group next to it.
	/// Snake: eats a path of up to SNAKE_LENGTH bubbles, upwards first. Thunderball: its row and the
	/// row above. Shake: the lowest SHAKE_ROWS rows fall. A pop also breaks the stone, skeleton,
	/// smiley and mushroom bubbles and frees the birds next to it (a mushroom also bursts its
	/// neighbours, a thunderball clears its row) and thaws frost bubbles into the popped colour.
	/// Black stones only fall.
	/// </summary>
	public void Resolve(Cell placed, List<Cell> popped, List<Cell> dropped)
	{
		HashSet<int> keys = new HashSet<int>();
		System.Action<Cell> add = cell =>
		{
			if (cell.Id != BubbleIds.EMPTY && keys.Add(Key(cell.Row, cell.Col)))
			{
				popped.Add(cell);
			}
		};
		System.Action<int> addRow = row =>
		{
			for (int col = 0; col < RowLength(row); col++)
			{
				add(new Cell(row, col, this[row, col]));
			}
		};
		if (!BubbleIds.IsColor(placed.Id))
		{
			add(placed);
		}
		switch (placed.Id)
		{
			case (int)BubbleColor.Gold_Bomb:
				Vector2 centre = Centre(placed.Row, placed.Col);
				Occupied().FindAll(c => Vector2.Distance(Centre(c.Row, c.Col), centre) <= BOMB_RADIUS).ForEach(add);
				break;
			case (int)BubbleColor.Gold_Magic:
				foreach (Cell next in Neighbours(placed.Row, placed.Col))
				{
					Group(next.Row, next.Col).ForEach(add);
				}
				break;
			case (int)BubbleColor.Gold_Snake:
				Cell head = placed;
				for (int i = 0; i < SNAKE_LENGTH; i++)
				{
					List<Cell> ahead = Neighbours(head.Row, head.Col).FindAll(c => c.Id != BubbleIds.EMPTY && !keys.Contains(Key(c.Row, c.Col)));
					if (ahead.Count == 0)
					{
						break;
					}
					head = ahead[0];
					add(head);
				}
				break;
			case (int)BubbleType.THUNDERBALL:
				addRow(placed.Row);
				addRow(placed.Row - 1);
				break;
			case (int)BubbleType.Shake:
				int lowest = LowestRow();
				dropped.AddRange(Occupied().FindAll(c => c.Row > lowest - SHAKE_ROWS && !(c.Row == placed.Row && c.Col == placed.Col)));
				break;
			default:
				foreach (Cell next in Neighbours(placed.Row, placed.Col))
				{
					if (next.Id == (int)BubbleType.STAR_BUBBLE)
					{
						add(next);
						Occupied().FindAll(c => c.Id == placed.Id).ForEach(add);
					}
				}
				List<Cell> group = Group(placed.Row, placed.Col);
				if (group.Count >= MIN_GROUP)
				{
					group.ForEach(add);
				}
				break;
		}
		// A pop spreads to the special bubbles next to it; the list grows while it is walked.
		for (int i = 0; i < popped.Count; i++)
		{
			Cell source = popped[i];
			foreach (Cell next in Neighbours(source.Row, source.Col))
			{
				if (source.Id == (int)BubbleType.MUSHROOM && next.Id != (int)BubbleType.BLACK_STONE)
				{
					add(next);
				}
				else if (next.Id == (int)BubbleType.THUNDERBALL)
				{
					add(next);
					addRow(next.Row);
				}
				else if (next.Id == (int)BubbleType.STONE_BUBBLE || next.Id == (int)BubbleType.SKELETON_BUBBLE ||
					next.Id == (int)BubbleType.SMILEY_BUBBLE || next.Id == (int)BubbleType.MUSHROOM || next.Id == BubbleIds.BIRD)
				{
					add(next);
				}
				else if (next.Id == (int)BubbleType.FROST_BUBBLE && BubbleIds.IsColor(source.Id))
				{
					this[next.Row, next.Col] = source.Id;
				}
			}
		}
		Remove(popped);
		Remove(dropped);
		DropFloating(dropped);
	}

	/// <summary>
	/// Removes the bubbles a fireball at (x, y) burns through, adding them to popped.
	/// </summary>
	public void Burn(float x, float y, List<Cell> popped)
	{
		List<Cell> burnt = TouchedCells(x, y);
		Remove(burnt);
		popped.AddRange(burnt);
	}

	/// <summary>
	/// Removes what hangs free after bubbles were taken away, adding it to dropped.
	/// </summary>
	public void DropFloating(List<Cell> dropped)
	{
		List<Cell> floating = Floating();
		Remove(floating);
		dropped.AddRange(floating);
	}

	static int Key(int row, int col)
	{
		return row * 100 + col;
	}
}
