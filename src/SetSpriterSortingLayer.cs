/*
 * Setting updateNow makes the next Update, in the editor or at runtime, move each active
 * SpriteRenderer on this object and its children to sortingLayer, then clear the flag.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetSpriterSortingLayer : MonoBehaviour
{
	public bool updateNow=false;
	public string sortingLayer="Animals";
	
	void Set()
	{
		var sprites=GetComponentsInChildren<SpriteRenderer>();
		foreach(var sr in sprites)
		{
			Debug.Log("Sr enabled = "+sr.enabled);
			sr.sortingLayerName=sortingLayer;
			Debug.Log("Sr enabled = "+sr.enabled);
		}
		updateNow=false;
	}

	void Update()
	{
		if(updateNow)
			Set();
	}
}
