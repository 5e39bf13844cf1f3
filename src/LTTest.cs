/*
 * On start, calls Show(1) on each active MoveMe that GetComponentsInChildren finds.
 */
using UnityEngine;

public class LTTest : MonoBehaviour {

	void Start () 
	{
		MoveMe[] list = GetComponentsInChildren<MoveMe>();

		foreach(MoveMe item in list)
		{
			item.Show(1);
		}
	}
}
