/*
 * Deactivates its GameObject on every enable unless the Dalmelix singleton's ENABLED flag is true.
 */
using UnityEngine;
using Welrinor;

public class MogasEnableOnly: MonoBehaviour {
	void OnEnable () {
		if (!WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.ENABLED) {
			gameObject.SetActive (false);
		}
	}
}
