/*
 * Each time it is enabled, asks UnlockManager whether the configured booster is unlocked. It then
 * shows one set of objects and hides the other, so the two lists always show opposite states.
 */
using UnityEngine;
using Welrinor;

public class BoosterInfoUI : MonoBehaviour
{
	[SerializeField] private BoostType myBoost;
	[SerializeField] private GameObject[] enableWithBoost;
	[SerializeField] private GameObject[] disableWithBoost;

	private void OnEnable()
	{
		var isUnlocked = WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(myBoost);

		for(int i = 0, i_max = enableWithBoost.Length; i < i_max; i++)
			enableWithBoost[i].SetActive(isUnlocked);

		for (int i = 0, i_max = disableWithBoost.Length; i < i_max; i++)
			disableWithBoost[i].SetActive(!isUnlocked);
	}
}
