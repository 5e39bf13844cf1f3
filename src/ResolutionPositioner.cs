/*
 * Places this RectTransform between an iPad and an iPhone anchored position each time it is
 * enabled, also in edit mode, blending by the value WelrinorUILib.GetMyLerpResolution returns.
 */
using UnityEngine;
using Welrinor;

[ExecuteInEditMode]
public class ResolutionPositioner : MonoBehaviour
{
    [SerializeField]
    private Vector2 iphonePos;
    [SerializeField]
    private Vector2 ipadPos;
    private RectTransform element;

    private void Awake()
    {
        if(element == null)
        {
            element = GetComponent<RectTransform>();
        }
    }

    private void OnEnable()
    {
        Check();
    }

    private void Check()
    {
        // A lerp value of 0 gives ipadPos and 1 gives iphonePos.
        element.anchoredPosition = Vector2.Lerp(ipadPos, iphonePos, WelrinorUILib.GetMyLerpResolution(false));
    }
}
