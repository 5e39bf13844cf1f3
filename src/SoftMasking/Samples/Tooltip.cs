/*
 * Shows the tooltip while the pointer is over this element. Each late update moves it to the
 * mouse, 10 right and 20 down in its parent's local space.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace SoftMasking.Samples
{
    public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public RectTransform tooltip;


        public void LateUpdate()
        {
            Vector2 pos;

            // The null camera treats the canvas as screen-space overlay.
            if (tooltip.gameObject.activeInHierarchy && RectTransformUtility.ScreenPointToLocalPointInRectangle(tooltip.parent.GetComponent<RectTransform>(), Input.mousePosition, null, out pos))
                tooltip.anchoredPosition = pos + new Vector2(10, -20);
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            tooltip.gameObject.SetActive(true);
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            tooltip.gameObject.SetActive(false);
        }
    }
}
