/*
 * Manages the level map. It keeps a static Instance set in Awake, looks up the MapWorld that owns
 * a level number, and hands out level buttons. Buttons come from a pool matched by theme, and a
 * new one is spawned when no idle button of that theme exists. Achievement boxes are spawned by a
 * coroutine that waits until a button with the target level ID exists, then places a box at that
 * button and records it per level. Disabling the object stops those pending coroutines.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using Welrinor;
using UnityEngine;

/// <summary>
/// Awake therefore also runs in the editor, which sets Instance and hides the box prefab there too.
/// </summary>
[ExecuteInEditMode]
public class BranchPairSetup : MonoBehaviour
{
	public GameObject MapAchievementBoxPrefab;
	public MapWorld[] worlds;

	private Dictionary<int, MapAchievementBox> spawnedBoxes = new Dictionary<int, MapAchievementBox>();

	public static BranchPairSetup Instance;
    public List<SelectLevel> spawnedButtons = new List<SelectLevel>();
	public const int MAXLEVEL = 6000;
	public const int MAXLEVEL_LOCAL = 6000;

	private void Awake()
	{
        Instance = this;
		// The prefab is deactivated so it is never visible itself. Spawned copies are activated
		// one by one.
		MapAchievementBoxPrefab.SetActive(false);

		AppConfig.MapScreenLoaded();
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	public SelectLevel GetLevelButton(int id = 1)
	{
		LevelButtonTheme type = SpriteLoader.Instance.GetLevel(id).theme;
		foreach (SelectLevel button in spawnedButtons) {
			// A button is reused only if it is inactive and has the same theme as the requested
			// level. Taking it marks it active again.
			if (!button.IsActive && button.theme == type)
            {
                button.IsActive = true;
                return button;
			}
		}


		return SpawnLevelButton(id);
	}

    public SelectLevel SpawnLevelButton(int id = 1)
	{
		LevelButtonTheme type = SpriteLoader.Instance.GetLevel(id).theme;
		// Spawned buttons are not parented here. Every button is tracked in spawnedButtons so it
		// can be pooled and found by ID.
		GameObject instance = Instantiate(SpriteLoader.Instance.GetLevel(id).buttonPrefab) as GameObject;
        SelectLevel comp = instance.GetComponentInChildren<SelectLevel>();

        comp.theme = type;
        comp.IsActive = true;

		spawnedButtons.Add(comp);

		return comp;
	}

    private SelectLevel FindSpawnedLevelButton(int levelId)
    {
        foreach (SelectLevel span in spawnedButtons)
        {
            if (span.ID == levelId)
            {
                return span;
            }
        }

        return null;
    }

	public void SpawnAchievmentBox(int level)
	{
		// Levels that already have a recorded box are skipped. The box is recorded only when the
		// coroutine finishes.
		if (!spawnedBoxes.ContainsKey(level))
		{
			StartCoroutine(SpawnGiftBox(level));
		}
	}

    private IEnumerator SpawnGiftBox(int level)
    {
        // Polls every frame until some spawned button has this level's ID, so the box waits for
        // the map to create that button.
        yield return new WaitUntil(() => { return FindSpawnedLevelButton(level) != null; });

        if (spawnedBoxes.ContainsKey(level))
        {
            yield break;
        }

        GameObject myBox = GameObject.Instantiate(MapAchievementBoxPrefab) as GameObject;
        myBox.transform.SetParent(this.transform, true);
        myBox.transform.position = FindSpawnedLevelButton(level).transform.position + new Vector3(0.0f, 0.0f, 0.0f);
        myBox.SetActive(true);

        MapAchievementBox box = myBox.GetComponentInChildren<MapAchievementBox>();
        box.Initialize(level);
        spawnedBoxes.Add (level, box);
    }

	public MapWorld GetWorld(int number)
	{
		// Out-of-range numbers are clamped first, so 0 looks up level 1 and 7000 looks up level
		// 6000.
		number = Mathf.Clamp(number, 1, MAXLEVEL);
		foreach (var item in worlds) {
			if (item.Contains(number)) {
                return item;
			}
		}
		WelrinorLog.Error("Cannot find MapWorld for level: " + number, null);
		return null;
	}

	public SelectLevel GetLevel(int number)
	{
		return GetWorld(number).GetLevel(number);
	}
    
	/// <summary>
	/// Clears the static LevelSelectController flags so that the next map setup starts from their
	/// defaults.
	/// </summary>
	public static void ResetAllValue()
	{
		LevelSelectController.FinishedSetup = false;
        LevelSelectController.UsingLevelUp = false;
        LevelSelectController.IsSecondWitchAttack = false;
    }
}
