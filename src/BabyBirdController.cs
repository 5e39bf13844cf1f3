using UnityEngine;

/// <summary>
/// A rescued baby bird walking on the ground of the game scene: it wears the face of the level's
/// bird and, once placed, wanders through its BabyBirdMovementController.
/// </summary>
public class BabyBirdController : MonoBehaviour
{
	public BabyBirdItem face;

	public void InitializeForLevel(BabyBirdItem babyBirdItem, int birdTheme)
	{
		face = babyBirdItem;
		face.me = (RescueBirdTheme)birdTheme;
		face.transform.SetParent(transform, false);
		face.gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs after the spawner has parented and placed the bird.
	/// </summary>
	void Start()
	{
		BabyBirdMovementController mover = GetComponentInChildren<BabyBirdMovementController>(true);
		if (mover != null && mover.transform.parent != null)
		{
			mover.Initialize();
		}
	}
}
