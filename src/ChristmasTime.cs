/*
 * Outside Christmas, Start destroys this object. During Christmas, it enables the snow effects.
 */
using Welrinor;
using UnityEngine;

public class ChristmasTime : MonoBehaviour
{
	public GameObject snowEffects;

	private void Start()
	{
		if (!WelrinorSingleton<SeasonalPackManager>.Instance.IsChristmas)
		{
			Object.Destroy(base.gameObject);
		}
		else
		{
			this.snowEffects.SetActive(true);
		}
	}
}
