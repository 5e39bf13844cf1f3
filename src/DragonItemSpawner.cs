/*
 * Loads the enemy prefab for its theme from Resources ("Enemies/<theme>") on the first Spawn,
 * parents it here keeping local coordinates, and caches its DragonItem. Later calls return the
 * cached item. Free destroys it, and once Unity's null check on item turns true, Spawn loads a
 * fresh copy.
 */
using UnityEngine;
using DG.Tweening;

public class DragonItemSpawner : MonoBehaviour
{
    public EnemyTheme me;
    public DragonItem item;
    public Transform[] dragonPath;

    public DragonItem Spawn()
    {
        if (item == null)
        {
            var loaded = GameObject.Instantiate(Resources.Load(GetPath())) as GameObject;
            loaded.transform.SetParent(transform, false);
            item = loaded.GetComponent<DragonItem>();
        }
        return item;
    }

    public void Free()
    {
        if (item != null)
        {
            Destroy(item.gameObject);
        }
    }
    private string GetPath()
    {
        return "Enemies/"+ me.ToString();
    }
}
