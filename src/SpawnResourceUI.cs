/*
 * Instantiates the prefab at resourcePath under parent on the first click and only reactivates
 * that same instance on later clicks; destruction unloads unused assets.
 */
using Welrinor;
using UnityEngine;

public class SpawnResourceUI : WelrinorButtonInteractable
{
    public Transform parent;
    public string resourcePath;

    GameObject spawnedObj;

    protected override void OnClick()
    {
        base.OnClick();

        if(spawnedObj == null)
        {
            spawnedObj = Object.Instantiate(Resources.Load(resourcePath)) as GameObject;
            spawnedObj.transform.SetParent(parent, false);
        }

        spawnedObj.SetActive(true);
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}
