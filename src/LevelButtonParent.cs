/*
 * A level-map slot that spawns its SelectLevel button on demand and mirrors it when flipMe is set.
 */
using UnityEngine;
using Welrinor;

public class LevelButtonParent : MonoBehaviour {

	const bool POOL_ENABLED = false;

    public SelectLevel child;

    public int ID;

    public bool flipMe = false;

	void Awake () {
		transform.localScale = 0.85f.LerpResolution (1) * Vector3.one;
	}

    public void SetLevel(int id, bool activate)
    {
        ID = id;
        // Spawns only once; later calls while a child exists just update ID.
        if (activate && child == null)
        {
            child = BranchPairSetup.Instance.SpawnLevelButton(id);
            child.transform.parent.SetParent(transform, false);

            child.SetLevel(ID);
            if (flipMe)
                transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            // Keeps the map name label unmirrored after the parent's 180° turn.
            child.MapName.transform.rotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
