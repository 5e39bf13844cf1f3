/*
 * A scroll rect nested in a Parent scroll rect. For the whole gesture it hands drags along its
 * locked axis to the parent, so both can be dragged from the same area.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WelrinorScrollRect : ScrollRect
{
    private bool routeToParent = false;
    public ScrollRect Parent;

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // The parent is prepared too, since it may take over when the drag begins.
        Parent.OnInitializePotentialDrag(eventData);
        base.OnInitializePotentialDrag(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (routeToParent)
        {
            Parent.OnDrag(eventData);
        }
        else
        {
            base.OnDrag(eventData);
        }
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        // The first drag delta decides: for example, a mostly horizontal drag in a rect that does
        // not scroll horizontally goes to the parent. Equal components stay here.
        if ((!horizontal) && (Mathf.Abs(eventData.delta.x) > (Mathf.Abs(eventData.delta.y))))
            routeToParent = true;
        else if ((!vertical) && (Mathf.Abs(eventData.delta.x) < (Mathf.Abs(eventData.delta.y))))
            routeToParent = true;
        else
            routeToParent = false;

        if (routeToParent)
        {
            Parent.OnBeginDrag(eventData);
        }
        else
        {
            base.OnBeginDrag(eventData);
        }
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        if (routeToParent)
        {
            Parent.OnEndDrag(eventData);
        }
        else
        {
            base.OnEndDrag(eventData);
        }
        // Cleared so the next gesture decides afresh.
        routeToParent = false;
    }
}
