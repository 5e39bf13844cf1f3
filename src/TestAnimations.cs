/*
 * Plays the state named by Anim on every child Animator, inactive ones included, whenever the
 * inspector value changes; preAnim starts null, so the first frame plays it.
 */
using UnityEngine;

public class TestAnimations : MonoBehaviour
{
	public enum AnimationNames
	{
		Normal,
		Walk,
		Throw,
		Win,
		Lose,
		Death
	}

	private Animator[] anims;

	public AnimationNames Anim;

	private string preAnim;

	private void Start()
	{
		anims = GetComponentsInChildren<Animator>(includeInactive: true);
	}

	private void Update()
	{
		if (Anim.ToString() != preAnim)
		{
			preAnim = Anim.ToString();
			Animator[] array = anims;
			foreach (Animator animator in array)
			{
				animator.Play(preAnim);
			}
		}
	}
}
