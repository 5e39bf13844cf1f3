/*
 * Whenever this component is enabled it turns each listed object on and schedules it to turn off
 * after delay seconds via LeanTween; disabling the component cancels all LeanTween tweens on those
 * objects.
 */
using UnityEngine;

public class DelayedDisable : MonoBehaviour {

    public float delay = 0;
    public GameObject[] toDisable;
    private void OnEnable()
    {
        if(toDisable != null)
        {
            foreach(GameObject obj in toDisable)
            {
                if(obj != null)
                {
                    obj.SetActive(true);
                    Schedule(obj);
                }
            }
        }
    }

    private void Schedule(GameObject obj)
    {
        // setUseEstimatedTime runs the delay on real time, so a paused time scale does not hold
        // objects on.
        LeanTween.delayedCall(obj, delay, () =>
        {
            obj.SetActive(false);
        }).setUseEstimatedTime(true);
    }
    private void OnDisable()
    {
        if (toDisable != null)
        {
            foreach (GameObject obj in toDisable)
            {
                if (obj != null)
                {
                    LeanTween.cancel(obj);
                }
            }
        }
    }
}
