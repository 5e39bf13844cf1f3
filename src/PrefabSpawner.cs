/*
 * Spawns effect prefabs under a set of spawn points, or under this object's own transform when
 * none are given, and gives each instance a SelfDestroy lifetime and kill type plus particle
 * sorting. Spawn either creates new instances or, under DEACTIVATE, reactivates the ones cached
 * from the last run. Stop destroys or hides them according to the same kill type. With
 * autoSpawnStopWithEnable set, enabling and disabling the object drives Spawn and Stop. With
 * destroyFromSetting set and the user setting animationOn off, the whole object is destroyed in
 * Awake.
 */
using Welrinor;
using UnityEngine;

[RequireComponent(typeof(Transform))]

public class PrefabSpawner : MonoBehaviour
{
    public enum SpawnType
    {
        ALL,
        ANY
    }

    public SpawnType spawnType; // If all then all spawns else one random object
    public GameObject[] prefabToSpawn;
    public SelfDestroy.KillType killType;
    public bool autoSpawnStopWithEnable;
    public Transform[] spawnPositions;

    public float maxLife = 5.0f;
    public bool destroyFromSetting;


    /// <summary>
    /// Instances from the last spawn, kept so that Spawn can reuse them and Stop and Clear can
    /// reach them.
    /// </summary>
    GameObject[] myObjs;

    private void Awake()
    {
        if (destroyFromSetting)
        {
            if (!WelrinorSingleton<Welrinor.WelrinorSetting>.Instance.userSetting.animationOn)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnEnable()
    {
        if (autoSpawnStopWithEnable)
        {
            Spawn();
        }
    }

    private void OnDisable()
    {
        if (autoSpawnStopWithEnable)
        {
            Stop();
        }
    }

    public void Spawn()
    {
        bool prefabsNotPresent = false;

        // Fresh instances are made when nothing is cached yet, and always under DESTROY, since the
        // previous ones may already be gone.
        if (myObjs == null || myObjs.Length == 0)
        {
            prefabsNotPresent = true;
        }
        else if (killType == SelfDestroy.KillType.DESTROY)
        {
            prefabsNotPresent = true;
        }
        else if (killType == SelfDestroy.KillType.DEACTIVATE)
        {
            foreach (var item in myObjs)
            {
                // Unity's null check also matches destroyed objects, so a single missing instance
                // causes the survivors to be destroyed and the whole set to be respawned.
                if (item == null)
                {
                    Clear();
                    prefabsNotPresent = true;
                    break;
                }
            }
        }

        if (prefabsNotPresent)
        {
            // ALL spawns every prefab at every position; ANY picks one prefab at random and spawns
            // it at every position.
            if (spawnType == SpawnType.ALL)
            {
                if (spawnPositions == null || spawnPositions.Length == 0)
                {
                    myObjs = SpawnPrefabs(prefabToSpawn,
                                            new Transform[1] { transform },
                                            killType,
                                            maxLife);
                }
                else
                {
                    myObjs = SpawnPrefabs(prefabToSpawn,
                                            spawnPositions,
                                            killType,
                                            maxLife);
                }
            }
            else if (spawnType == SpawnType.ANY)
            {
                if (spawnPositions == null || spawnPositions.Length == 0)
                {
                    myObjs = SpawnPrefabs(new GameObject[1] { WelrinorRandom.pickRandom<GameObject>(prefabToSpawn) },
                                            new Transform[1] { transform }, killType,
                                            maxLife);
                }
                else
                {
                    myObjs = SpawnPrefabs(new GameObject[1] { WelrinorRandom.pickRandom<GameObject>(prefabToSpawn) },
                                            spawnPositions,
                                            killType,
                                            maxLife);
                }

            }
        }
        else
        {
            // On the reuse path, each cached instance gets a full lifetime again before it is
            // shown.
            foreach (var item in myObjs)
            {
                if (item != null)
                {
                    // Relies on the SelfDestroy component that SpawnPrefab attached.
                    item.GetComponent<SelfDestroy>().life = maxLife;
                    item.SetActive(true);
                }
            }
        }
    }

    public void Stop()
    {
        if (myObjs == null)
        {
            return;
        }

        // The array is not cleared here; Spawn always makes new instances under DESTROY, so the
        // stale entries are not reused.
        if (killType == SelfDestroy.KillType.DESTROY)
        {
            foreach (var item in myObjs)
            {
                if (item != null)
                {
                    Destroy(item);
                }
            }
        }
        else if (killType == SelfDestroy.KillType.DEACTIVATE)
        {
            foreach (var item in myObjs)
            {
                if (item != null)
                {
                    item.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// Destroys every live instance but leaves myObjs holding the references; Spawn replaces the
    /// array right after calling this.
    /// </summary>
    public void Clear()
    {
        foreach (var item in myObjs)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
    }

    public static GameObject SpawnPrefab(GameObject prefabToSpawn, Transform parent, SelfDestroy.KillType killType = SelfDestroy.KillType.DESTROY, float maxLife = 5.0f)
    {
        // Instantiated at the world origin, then parented with worldPositionStays false so it ends
        // up at the parent's local origin.
        GameObject gob = Instantiate<GameObject>(prefabToSpawn, Vector3.zero, Quaternion.identity);
        gob.transform.SetParent(parent, false);
        SelfDestroy killMe = gob.AddComponent<SelfDestroy>();
        killMe.life = maxLife;
        gob.AddComponent<SetParticleSortingLayer>();
        // Activated explicitly so the instance shows even if the prefab asset was saved inactive.
        gob.SetActive(true);
        killMe.killType = killType;
        return gob;
    }

    public static GameObject[] SpawnPrefabs(GameObject[] prefabsToSpawn, Transform[] parents, SelfDestroy.KillType killType = SelfDestroy.KillType.DESTROY, float maxLife = 5.0f)
    {
        // One slot per prefab and parent pair, filled prefab by prefab: with 2 prefabs and 3
        // parents, indices 0 to 2 hold the first prefab and 3 to 5 the second.
        GameObject[] gobs = new GameObject[prefabsToSpawn.Length * parents.Length];
        int idx = 0;

        foreach (var prefab in prefabsToSpawn)
        {
            foreach (var parent in parents)
            {
                gobs[idx++] = SpawnPrefab(prefab, parent, killType, maxLife);
            }
        }

        return gobs;
    }
}
