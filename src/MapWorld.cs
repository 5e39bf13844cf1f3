using UnityEngine;

/// <summary>
/// Root of one map section scene (MapWorld001..025): 20 level buttons, laid out upwards in hierarchy
/// order. The manager gives it its world id, which numbers the buttons and places the section.
/// </summary>
public class MapWorld : MonoBehaviour
{
	public int WorldId { get; private set; }

	LevelButtonParent[] buttons = new LevelButtonParent[0];

	int FirstLevel
	{
		get { return (WorldId - 1) * UnlockManager.WORLD_SIZE + 1; }
	}

	public void SetWorldId(int worldId, Transform parent)
	{
		WorldId = worldId;
		transform.SetParent(parent, false);
		transform.localPosition = new Vector3(0f, (worldId - 1) * MapWorldManager.WORLD_Y_SIZE, 0f);
		buttons = GetComponentsInChildren<LevelButtonParent>(true);
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].SetLevel(FirstLevel + i, true);
		}
	}

	public bool Contains(int level)
	{
		return WorldId > 0 && level >= FirstLevel && level < FirstLevel + UnlockManager.WORLD_SIZE;
	}

	/// <summary>
	/// The button of level, or null when this section does not hold it.
	/// </summary>
	public SelectLevel GetLevel(int level)
	{
		foreach (LevelButtonParent button in buttons)
		{
			if (button.ID == level)
			{
				return button.child;
			}
		}
		return null;
	}

	/// <summary>
	/// Hides the section's content while it is off screen; the root stays active.
	/// </summary>
	public void SetVisibility(bool visible)
	{
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeSelf != visible)
			{
				child.gameObject.SetActive(visible);
			}
		}
	}
}
