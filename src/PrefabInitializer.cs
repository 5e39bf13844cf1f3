/*
 * On Awake, instantiates every prefab in prefabsToInit as a child of this object, logging an error
 * for each null entry instead of spawning it. The static SpawnPrefab it uses can also be called on
 * its own.
 */
using UnityEngine;

public class PrefabInitializer : MonoBehaviour
{
    public GameObject[] prefabsToInit;

    void Awake()
    {
        if (prefabsToInit == null)
        {
            Debug.LogError(gameObject.name + " : " + transform.parent.name + "  null Reference...");
            return;
        }

        foreach (var item in prefabsToInit)
        {
            GameObject instance = SpawnPrefab(item, transform);
            if (instance == null)
            {
                Debug.LogError(gameObject.name + " : " + transform.parent.name + " Spawning null");
            }
        }

    }

    public static GameObject SpawnPrefab(GameObject prefabToSpawn, Transform parent)
    {
        if (prefabToSpawn == null)
        {
            Debug.LogError(" Spawning null");
            return null;
        }

        GameObject instance = Instantiate<GameObject>(prefabToSpawn, Vector3.zero, Quaternion.identity);
        if (instance == null)
        {
            return null;
        }

        // Passing false keeps the zero position and identity rotation as local values, so the
        // instance sits at the parent's origin.
        instance.transform.SetParent(parent, false);
		// GetComponentsInChildren includes the root itself, so the root's layer is set too;
		// inactive children are left out by default.
		var transforms = instance.GetComponentsInChildren<Transform>();
		
		// Set Instance's layer to it's parents layer
		foreach (var t in transforms)
		{
			t.gameObject.layer = parent.gameObject.layer;
		}

        return instance;
    }

}
