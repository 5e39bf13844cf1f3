/*
 * Switches environment effect objects by name. ShowEffect activates every entry whose name matches
 * and deactivates the rest, skipping null entries and entries without an object.
 */
using UnityEngine;

public class EnvironmentEffects : MonoBehaviour {

    [SerializeField]
    public Effect[] effects;

    public enum EffectName {
        NONE,
        RAIN,
        RAIN_STORM,
        SNOW,
        SNOW_STORM,
        AMBER,
        AURA,
        BUBBLES
    }

    [System.Serializable]
    public class Effect {
        public EffectName name;
        public GameObject obj;
    }

    public void ShowEffect(EffectName name) {
        foreach (var eff in effects) {
            if (eff == null || eff.obj == null)
                continue;
            // NONE matches no entry unless one is tagged NONE, so it turns all effects off.
            eff.obj.SetActive(eff.name == name);
        }
    }
}
