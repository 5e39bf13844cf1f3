/*
 * Moves a UI element with the pointer by adding each drag delta to its anchored position. The
 * RectTransform is cached once in Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace SoftMasking.Samples
{
    [RequireComponent(typeof(RectTransform))]
    public class Draggable : UIBehaviour, IDragHandler
    {
        protected override void Awake()
        {
            base.Awake();
            _rectTransform = GetComponent<RectTransform>();
        }

        public void OnDrag(PointerEventData eventData)
        {
            _rectTransform.anchoredPosition += eventData.delta;
        }


        private RectTransform _rectTransform;
    }
}
