/*
 * Moves and spaces a layout group between two serialized extremes using the factor from
 * WelrinorUILib.GetMyLerpResolution(false). It runs each time the component is enabled, including
 * in edit mode.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Use this script when you want to change layout position depending on resolution.
/// </summary>
[ExecuteInEditMode]
public class ResolutionLayout : MonoBehaviour
{
    [SerializeField]
    private bool isGridLayout;

    [SerializeField]
    private Vector3 minPosition;

    [SerializeField]
    private Vector3 maxPosition;

    [SerializeField]
    private Vector2 minSpacing;

    [SerializeField]
    private Vector2 maxSpacing;

    [SerializeField]
    private LayoutGroup layoutGroup;

    void OnEnable()
    {
        Check();
    }

    void Check()
    {
        // isGridLayout picks the cast. A grid uses both spacing axes, while a horizontal or
        // vertical group uses only the x of minSpacing and maxSpacing.
        if (isGridLayout)
        {
            ((GridLayoutGroup)layoutGroup).spacing = Vector2.Lerp(minSpacing, maxSpacing, WelrinorUILib.GetMyLerpResolution(false));
        }
        else
        {
            ((HorizontalOrVerticalLayoutGroup)layoutGroup).spacing = Mathf.Lerp(minSpacing.x, maxSpacing.x, WelrinorUILib.GetMyLerpResolution(false));
        }

        // The Vector3 positions are turned into Vector2 here, so their z is dropped.
        layoutGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(minPosition, maxPosition, WelrinorUILib.GetMyLerpResolution(false));
    }
}
