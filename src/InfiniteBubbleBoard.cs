/*
 * Neverland's endless board, beside the BubbleBoard it drives. It starts from the first chunk map
 * of AppConfig.NEVERLAND_CONFIG_DATA_FROM..TO (Resources MapData/Levels, as the levels) and every
 * ROW_INTERVAL seconds of running play pushes a new row in from the top, taken bottom-up from a
 * random chunk. Freeze and the parachute stop the rows. When a bubble passes DANGER_ROW the game
 * is lost, unless the shield is up: the shield then clears the lowest rows and is used up. The
 * parachute drops the bubbles around the touched point; the super bomb bursts the lowest rows.
 */
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

public class InfiniteBubbleBoard : MonoBehaviour
{
	public const float ROW_INTERVAL = 8f;
	public const int DANGER_ROW = 12;
	public const int CLEAR_ROWS = 3;
	public const float PARACHUTE_RADIUS = 1.6f;

	float rowTimer;
	bool shieldActive;
	readonly List<int[]> nextRows = new List<int[]>();

	BubbleBoard Board
	{
		get { return GetComponent<BubbleBoard>(); }
	}

	GameplayController Controller
	{
		get { return WelrinorSingletonScene<GameplayController>.Instance; }
	}

	NGameplayController Hud
	{
		get { return WelrinorSingletonScene<NGameplayController>.Instance; }
	}

	/// <summary>
	/// Lays out the first chunk.
	/// </summary>
	public void Begin()
	{
		Board.Load(ReadChunk(AppConfig.NEVERLAND_CONFIG_DATA_FROM));
		rowTimer = 0f;
	}

	void Update()
	{
		GameplayController controller = Controller;
		if (controller == null || !controller.IsGameActive() || controller.gamePaused || !controller.allLoadingDone)
		{
			return;
		}
		NGameplayController hud = Hud;
		if (hud != null && (hud.IsBoostActive_Freeze || hud.IsBoostActive_Parachute))
		{
			return;
		}
		rowTimer += Time.deltaTime;
		if (rowTimer >= ROW_INTERVAL || Board.Grid.ClearableCount() == 0)
		{
			rowTimer = 0f;
			PushRow();
		}
	}

	/// <summary>
	/// Pushes the next row in from the top and checks the danger line.
	/// </summary>
	public void PushRow()
	{
		if (nextRows.Count == 0)
		{
			BubbleGrid chunk = new BubbleGrid();
			chunk.Load(ReadChunk(Random.Range(AppConfig.NEVERLAND_CONFIG_DATA_FROM, AppConfig.NEVERLAND_CONFIG_DATA_TO + 1)));
			for (int row = 0; row < chunk.RowCount; row++)
			{
				int[] ids = new int[BubbleGrid.WIDTH];
				for (int col = 0; col < chunk.RowLength(row); col++)
				{
					ids[col] = chunk[row, col];
				}
				nextRows.Insert(0, ids);
			}
		}
		Board.InsertTopRow(nextRows[0]);
		nextRows.RemoveAt(0);
		CheckDanger();
	}

	/// <summary>
	/// Loses the game when the bubbles reach DANGER_ROW, unless the shield takes the hit.
	/// </summary>
	public void CheckDanger()
	{
		if (Board.Grid.LowestRow() < DANGER_ROW)
		{
			return;
		}
		NGameplayController hud = Hud;
		if (shieldActive || (hud != null && hud.IsBoostActive_Sheild))
		{
			shieldActive = false;
			ClearBottom();
			if (hud != null)
			{
				hud.DeactivateBoostEffects(BoostType.Sheild);
			}
			return;
		}
		Controller.BoardReachedBottom();
	}

	/// <summary>
	/// Bursts the lowest CLEAR_ROWS rows (continue, shield, super bomb).
	/// </summary>
	public void ClearBottom()
	{
		int lowest = Board.Grid.LowestRow();
		List<BubbleGrid.Cell> popped = Board.Grid.Occupied().FindAll(c => c.Row > lowest - CLEAR_ROWS);
		Remove(popped);
	}

	public void ActivateSheild(bool active)
	{
		shieldActive = active;
	}

	/// <summary>
	/// Drops the bubbles around the touched world point; false when there were none.
	/// </summary>
	public bool ActivateParachute(Vector3 touchPosition)
	{
		Vector2 point = Board.WorldToGrid(touchPosition);
		List<BubbleGrid.Cell> cells = Board.Grid.Occupied().FindAll(c => Vector2.Distance(Board.Grid.Centre(c.Row, c.Col), point) <= PARACHUTE_RADIUS);
		if (cells.Count == 0)
		{
			return false;
		}
		Remove(cells);
		if (Hud != null)
		{
			Hud.DeactivateBoostEffects(BoostType.Parachute);
		}
		return true;
	}

	public void ActivateSuperBomb()
	{
		ClearBottom();
		if (Hud != null)
		{
			Hud.DeactivateBoostEffects(BoostType.SuperBomb);
		}
	}

	/// <summary>
	/// Takes cells off the map as a pop, lets the rest fall, and scores it.
	/// </summary>
	void Remove(List<BubbleGrid.Cell> popped)
	{
		Board.Grid.Remove(popped);
		List<Bubble> dropped = new List<Bubble>();
		Board.Apply(new List<BubbleGrid.Cell>(), dropped);
		Board.DropFloating(dropped);
		Controller.BubblesRemoved(popped, dropped);
	}

	static string ReadChunk(int id)
	{
		TextAsset asset = (TextAsset)Resources.Load(GameplayController.LEVEL_PATH + id, typeof(TextAsset));
		return asset.text;
	}
}
