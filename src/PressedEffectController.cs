/*
 * Gives a Selectable a sprite-swap pressed look and hides extra objects while it is held. Start
 * sets the sprites and adds an EventTrigger: its pointer down and click entries hide
 * disableObjects, and its pointer up entry shows them again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PressedEffectController : MonoBehaviour
{
    /// <summary>
    /// Every entry must be assigned, because ForEach calls SetActive on each one.
    /// </summary>
    [Header("All the objects that gonna disable when pressed")]
    [SerializeField] private List<GameObject> disableObjects;
    [SerializeField] private Sprite normalSprite;
    [SerializeField] private Sprite pressedSprite;
    [SerializeField] private Selectable selectable;

    private void OnPointerClickDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(false));
    }

    private void OnPointerDownDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(false));
    }

    private void OnPointerEnterDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(false));
    }

    private void OnPointerUpDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(true));
    }

    private void OnPointerExitDelegate(PointerEventData data)
    {
        disableObjects.ForEach(x => x.SetActive(true));
    }

    void Start()
    {
        // Without a Selectable nothing is set up: no sprite swap and no pointer handlers.
        if(selectable == null)
        {
            Debug.Log("Error not able to intract with it");
            return;
        }
        selectable.transition =  Selectable.Transition.SpriteSwap;
        // The disabled and highlighted states reuse normalSprite, and pressedSprite shows while
        // the button is held.
        selectable.spriteState = new SpriteState {
            disabledSprite = normalSprite,
            pressedSprite = pressedSprite,
            highlightedSprite = normalSprite
        };
        

        // Added at runtime when Start runs, which Unity does once per component instance.
        EventTrigger eventTrigger = this.gameObject.AddComponent<EventTrigger>();

        EventTrigger.Entry PointerClick = new EventTrigger.Entry();
        PointerClick.eventID = EventTriggerType.PointerClick;
        // The callback receives BaseEventData, and the cast holds because pointer triggers pass
        // PointerEventData.
        PointerClick.callback.AddListener((data) => { OnPointerClickDelegate((PointerEventData)data); });
        eventTrigger.triggers.Add(PointerClick);

        EventTrigger.Entry PointerDown = new EventTrigger.Entry();
        PointerDown.eventID = EventTriggerType.PointerDown;
        PointerDown.callback.AddListener((data) => { OnPointerDownDelegate((PointerEventData)data); });
        eventTrigger.triggers.Add(PointerDown);

        EventTrigger.Entry PointerUp = new EventTrigger.Entry();
        PointerUp.eventID = EventTriggerType.PointerUp;
        // Unity's standard input modules send pointer up before click, so after a completed tap
        // the click entry hides the objects again.
        PointerUp.callback.AddListener((data) => { OnPointerUpDelegate((PointerEventData)data); });
        eventTrigger.triggers.Add(PointerUp);
    }
}
