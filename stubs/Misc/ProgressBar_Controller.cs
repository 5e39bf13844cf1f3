// Stand-in for ProgressBar_Controller (asset of unknown owner; no renderer): keeps the bar's range and value.
using UnityEngine;

public class ProgressBar_Controller : MonoBehaviour
{
	public float MaxRange = 1f;
	public float CurValue;
}
