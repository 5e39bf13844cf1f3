/*
 * Each time this object is enabled, it closes the leaderboard plane on the popup canvas, but only
 * if a PopupCanvas instance exists.
 */
using UnityEngine;
using Welrinor;

public class HideMogasLeaderboard : MonoBehaviour {

	void OnEnable () {
		if (WelrinorSingletonSafe<PopupCanvas>.HasInstance) {
			WelrinorSingletonSafe<PopupCanvas>.Instance.mogasLeaderboardPlane.Close ();
		}
	}
}
