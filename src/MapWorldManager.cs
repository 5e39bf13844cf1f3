/*
 * Loads map sections on demand as additive scenes and hands out their level buttons. A level maps
 * to a world id at 20 levels per world. GetLevelAsync calls back at once when that world is
 * already in the worlds dictionary. Otherwise a coroutine loads the world's scene, finds its
 * MapWorld, gives it the id and this manager's transform, registers it and then unloads the scene.
 * loadingWorlds is shared by all running load coroutines, so a world is never loaded twice at the
 * same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapWorldManager : Welrinor.WelrinorSingletonScene<MapWorldManager>
{
    public const float WORLD_Y_SIZE = 15.36004f;

    /// <summary>
    /// Holds only worlds whose load finished; every "is loaded" check here is a key lookup in this
    /// dictionary.
    /// </summary>
    public Dictionary<int, MapWorld> worlds = new Dictionary<int, MapWorld>();

    private List<int> loadingWorlds = new List<int>();

    /// <summary>
    /// Stopping the coroutines drops any world load still in progress, and its callback never runs.
    /// </summary>
    private void OnDisable() {
        StopAllCoroutines();
        loadingWorlds.Clear();
        return;
    }
    
    public bool IsLevelLoaded(int level) {
        return IsWorldLoaded(GetWorldIdFromLevel(level));
    }

    /// <summary>
    /// The callback runs synchronously when the world is already loaded; otherwise it runs frames
    /// later, once the coroutine finishes.
    /// </summary>
    public void GetLevelAsync(int level, System.Action<SelectLevel> onLoaded = null) {
        int worldId = GetWorldIdFromLevel(level);
        if(IsWorldLoaded(worldId)) {
            if(onLoaded != null) {
                onLoaded(GetWorldFromId(worldId).GetLevel(level));
            }
        }
        else {
            GetWorldAsync(worldId, (world) => {
                if(onLoaded != null) {
                    onLoaded(world.GetLevel(level));
                }
                return;
            });
        }
        return;
    }

    private void GetWorldAsync(int world, System.Action<MapWorld> onWorldLoaded = null) {
        StartCoroutine(LoadWorldCor(world, onWorldLoaded));
        return;
    }

    private IEnumerator LoadWorldCor(int worldId, System.Action<MapWorld> onWorldLoaded) {
        // A second request for a world that is already loading waits here, then finds it in worlds
        // and goes straight to the callback.
        while(loadingWorlds.Contains(worldId)) {
            yield return null;
        }
        if(IsWorldLoaded(worldId)) {
            ///Skip loading
        }
        else {
            loadingWorlds.Add(worldId);
            string sceneName = GetSceneNameFromWorld(worldId);
            var worldLoader = Welrinor.WelrinorSceneManager.LoadSceneAsyncAdditive(sceneName);
            yield return new WaitUntil(() => {
return worldLoader.isDone;});
            ////Find the map world component in new scene without depending on root object index
            yield return null;
            Scene newlySpawnedScene = SceneManager.GetSceneByName(sceneName);
            GameObject[] rootObjectsInNewlySpawnedScene = newlySpawnedScene.GetRootGameObjects();
            MapWorld newlySpawnedMapWorld = null;
            for(int i = 0; i < rootObjectsInNewlySpawnedScene.Length; i++) {
                newlySpawnedMapWorld = rootObjectsInNewlySpawnedScene[i].GetComponentInChildren<MapWorld>(true);
                if(newlySpawnedMapWorld != null) {
                    break;
                }
            }
            if(newlySpawnedMapWorld == null) {
                Debug.LogError("Cannot find map world in newly spawned scene");
                yield break;
            }
            ///Set values in newly spawned world
            newlySpawnedMapWorld.SetWorldId(worldId, this.transform);
            // Registering here is what lets waiting coroutines and later calls skip the scene
            // load.
            worlds.Add(worldId, newlySpawnedMapWorld);
            loadingWorlds.Remove(worldId);
            SceneManager.UnloadSceneAsync(sceneName);
        }
        if(onWorldLoaded != null) {
            onWorldLoaded(GetWorldFromId(worldId));
        }
        yield break;
    }

    /// <summary>
    /// Returns null and logs an error for a world id that is not in worlds.
    /// </summary>
    private MapWorld GetWorldFromId(int worldId) {
        if(IsWorldLoaded(worldId)) {
            return worlds[worldId];
        }
        else {
            Debug.LogError("Returning null world:" + worldId);
            return null;
        }
    }

    private bool IsWorldLoaded(int worldId) {
        return worlds.ContainsKey(worldId);
    }

    private string GetSceneNameFromWorld(int world) {
        // World ids wrap onto 25 scenes, for example world 26 gives ((26-1)%25)+1 = 1, so
        // "MapWorld001", and world 25 stays "MapWorld025".
        world = ((world - 1) % 25) + 1;
        ///number of map worlds
        return string.Format("MapWorld" + world.ToString("D3"));
    }

    ///20 levels per map
    private int GetWorldIdFromLevel(int level) {
        // Integer division gives levels 1–20 world 1, level 21 world 2 and level 40 world 2; level
        // 0 also gives world 1, because (0-1)/20 truncates to 0.
        return 1 + (level-1)/20;
    }

    public SelectLevel GetLevelButton(int level)
    {
        // Unlike GetLevelAsync, this never starts a load and returns null while the level's world
        // is not loaded.
        int worldId = GetWorldIdFromLevel(level);
        if (worlds.Keys.Contains(worldId))
        {
            return worlds[worldId].GetLevel(level);
        }
        return null;
    }
}
