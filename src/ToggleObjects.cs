/*
 * Mirrors this object's active state onto two lists: enabling it activates toEnable and hides
 * toDisable, and disabling it reverses both. Null arrays and null entries are skipped.
 */
using UnityEngine;

public class ToggleObjects : MonoBehaviour
{
    public GameObject[] toEnable;
    public GameObject[] toDisable;
    private void OnEnable()
    {
        Set(true);
    }
    private void OnDisable()
    {
        Set(false);
    }

    private void Set(bool value)
    {
        if (toEnable != null)
        {
            foreach (var item in toEnable)
            {
                if (item != null)
                {
                    item.SetActive(value);
                }
            }
        }
        if (toDisable != null)
        {
            foreach (var item in toDisable)
            {
                if (item != null)
                {
                    // Objects with a TweenMe animate instead of switching at once; the close path
                    // deactivates only after its tween finishes, checking again that the object
                    // still exists.
                    if (value && item.GetComponent<TweenMe>() != null)
                    {
                        item.GetComponent<TweenMe>().Close(() =>
                        {
                            if (item != null)
                            {
                                item.SetActive(false);
                            }
                        });
                    }
                    else if (!value && item.GetComponent<TweenMe>() != null)
                    {
                        item.GetComponent<TweenMe>().Show();
                    }
                    else
                    {

                        // Without a TweenMe the object is simply set to the opposite of value.
                        item.SetActive(!value);
                    }
                }
            }
        }
    }
}
