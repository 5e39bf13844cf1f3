/*
 * Insets a RectTransform from its parent by border on each side, or only from the top when
 * setHeaderOnly is set. Enabling, size changes and SetNewBorder only raise a flag, and the next
 * Update applies it once.
 */
using UnityEngine;

/// <summary>
/// Use this to adjust width and height of a Rect transform.
/// </summary>
[RequireComponent (typeof (RectTransform))]
[ExecuteInEditMode]
public class SetBorder : MonoBehaviour
{

    private RectTransform rt;

    public float border = 100;

    public bool setHeaderOnly;

    private bool triggerRefresh;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
    }

    void OnRectTransformDimensionsChange()
    {
        QueueRefresh();
    }

    void OnEnable()
    {
        QueueRefresh();
    }

    public void SetNewBorder(float val)
    {
        border = val;
        QueueRefresh();
    }

    public void QueueRefresh()
    {
        triggerRefresh = true;
    }

    void Update()
    {
        if (triggerRefresh)
        {
            // With border 100, header-only gives offsetMax (0,-100) and offsetMin (0,0). Otherwise
            // offsetMin is (100,100) and offsetMax is (-100,-100).
            if (setHeaderOnly)
            {
                rt.offsetMax = new Vector2(0, -border);
                rt.offsetMin = new Vector2(0, 0);
            }
            else
            {
                rt.offsetMax = new Vector2(-border, -border);
                rt.offsetMin = new Vector2(border, border);
            }
            triggerRefresh = false;
        }
    }
}
