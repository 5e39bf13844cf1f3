/*
 * Stretches the x scale once at start by the screen width divided by the width a 480:800 screen
 * would have at this height.
 */
using UnityEngine;

public class MultiResolution : MonoBehaviour {

    static float BASE_WIDTH = 480f;
    static float BASE_HEIGHT = 800f;

    private Transform m_tranform;
    private float baseRatio;
    private float percentScale;

	// Use this for initialization
	void Start () {
        m_tranform = transform;
        // For a 1080x1920 screen: 0.6 × 1920 = 1152, then 1080 / 1152 = 0.9375 as the x scale
        // factor.
        baseRatio = (BASE_WIDTH / BASE_HEIGHT) * Screen.height;
        percentScale = Screen.width / baseRatio;
        m_tranform.localScale = new Vector3(m_tranform.localScale.x * percentScale, m_tranform.localScale.y, m_tranform.localScale.z);
	}
}
