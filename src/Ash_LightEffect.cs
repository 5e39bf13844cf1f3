/*
 * Every delay seconds, switches which children are active: even-indexed children take the alter
 * flag and odd-indexed children take its opposite, then the flag flips.
 */
using UnityEngine;

public class Ash_LightEffect : MonoBehaviour {
    float timer = 0;
    [SerializeField]
    float delay = 1f;
    bool alter = true;

    void Update() {
        timer += Time.deltaTime;
        if (timer >= delay) BlinkLights();
    }

    private void BlinkLights() {
        // Resetting to zero drops any overshoot past delay, so a long frame causes one blink and
        // no catch-up blinks.
        timer = 0;
        for (int i = 0; i < transform.childCount; i++) {
            transform.GetChild(i).gameObject.SetActive(i % 2 == 0 ? alter : !alter);
        }
        alter = !alter;
    }
}
