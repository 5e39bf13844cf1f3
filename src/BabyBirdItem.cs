/*
 * Data-only component holding a bird theme, a facing direction and a fly-away flag.
 */
using UnityEngine;
using Welrinor;

public class BabyBirdItem : MonoBehaviour 
{
	public RescueBirdTheme me;
	public FaceDirection faceFlyDirection;
	public bool flyAwayBird = false;
}
