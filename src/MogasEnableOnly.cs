using UnityEngine;
using Welrinor;

public class MogasEnableOnly: MonoBehaviour {
	void OnEnable () {
		if (!WelrinorSingleton<Welrinor.Dalmelix.Mogas>.Instance.ENABLED) {
			gameObject.SetActive (false);
		}
	}
}
