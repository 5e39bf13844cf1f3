/*
 * Sets a layout group's spacing to a fraction of its own width each time it is enabled, using the
 * smaller fraction below 700 pixels wide and the larger one otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicLayoutSpacing : MonoBehaviour
{
    private const float THRESHOLD_WIDTH = 700f;
    private const float THRESHOLD_HEIGHT = 0f;

    [SerializeField]
    private bool isGridLayout;
    [SerializeField]
    private LayoutGroup layoutGroup;
    [SerializeField, Range(-1f, 1f)]
    private float minSpacingPercentage = -0.009f;
    [SerializeField, Range(-1f, 1f)]
    private float maxSpacingPercentage = 0.04f;

    private void OnEnable()
    {
        StartCoroutine(_Check());
    }

    private IEnumerator _Check()
    {
        // Waiting until the end of the frame lets layout compute the rect's width before it is
        // read.
        yield return new WaitForEndOfFrame();
        Check();
    }

    private void Check()
    {
        if (isGridLayout)
        {
            float spacing = layoutGroup.GetComponent<RectTransform>().rect.width;
            // E.g. width 600 gives -0.009 × 600 = -5.4, and width 1000 gives 0.04 × 1000 = 40; a
            // grid layout gets the result as horizontal spacing only, with vertical spacing 0.
            spacing = (spacing < THRESHOLD_WIDTH ? minSpacingPercentage : maxSpacingPercentage) * spacing ;
            Vector2 sp = new Vector2(spacing, 0);
            ((GridLayoutGroup)layoutGroup).spacing = sp;
        }
        else
        {
            float spacing = layoutGroup.GetComponent<RectTransform>().rect.width;
            spacing = (spacing < THRESHOLD_WIDTH ? minSpacingPercentage : maxSpacingPercentage) * spacing;
            ((HorizontalOrVerticalLayoutGroup)layoutGroup).spacing = spacing;
        }
    }
}
