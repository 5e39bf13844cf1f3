/*
 * Only stores a public scale value, which defaults to 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetScale: MonoBehaviour {

	public float scale = 1f;
}
