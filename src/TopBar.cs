/*
 * Lifts this canvas above other UI and blocks its clicks while gifts are shown, using a counter so
 * nested ShowGift calls need as many Reset calls.
 */
using UnityEngine;
using DG.Tweening;
using GUIAnimator;
using Spine.Unity;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
    Canvas myCanvas;
    GraphicRaycaster rayCaster;
    [SerializeField]
    string sortingLayerName = "UI";
    [SerializeField]
    int sortingOrder = 103;
    int counter;
    private void Awake()
    {
        myCanvas = GetComponent<Canvas>();
        rayCaster = GetComponent<GraphicRaycaster>();
        Reset();
    }
    public void ShowGift()
    {
        counter++;
        myCanvas.overrideSorting = true;
        myCanvas.sortingLayerName = sortingLayerName;
        myCanvas.sortingOrder = sortingOrder;
        rayCaster.enabled = false;
    }
    public void Reset()
    {
        // The counter never drops below zero, and Awake's call leaves it at zero with the default
        // state restored. Example: two ShowGift calls, then one Reset, keep the override.
        counter = Mathf.Max(0,counter-=1);
        if(counter <= 0)
        {
            myCanvas.overrideSorting = false;
            rayCaster.enabled = true;
        }
    }

}
