/*
 * Puts the cutout material on the dark background and turns on the overlay button with one of two
 * pointing hands. Reset undoes all of this and clears the click handlers that the previous Show
 * added, so call it between uses.
 */
using System;
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class OverlayButtonController : MonoBehaviour
{
    [SerializeField] private Image overlayBg;
    [SerializeField] private Button darkBGOverlay;
    [SerializeField] private Material cutoutMaterial;
    [SerializeField] private WelrinorButtonInteractable overlayButton;
    [SerializeField] private GameObject pointingHand;
    [SerializeField] private GameObject pointingHand2;
    [SerializeField] private Animation anim;

    private void SetValues(Action onClick, bool reverse)
    {
        overlayButton.AddOnClick(() =>
        {
            // The caller's action runs first, then the dark background's own onClick listeners
            // fire, just as a tap on the background would.
            onClick();
            darkBGOverlay.onClick.Invoke();
        });

        overlayButton.gameObject.SetActive(true);

        pointingHand.SetActive(!reverse);
        pointingHand2.SetActive(reverse);

        // Disabling the Button component keeps the background from reacting to taps until Reset
        // enables it again.
        darkBGOverlay.enabled = false;
        anim.enabled = true;
    }

    public void Reset()
    {
        overlayButton.GetComponent<Button>().onClick.RemoveAllListeners();

        overlayButton.gameObject.SetActive(false);
        pointingHand.gameObject.SetActive(false);
        pointingHand2.gameObject.SetActive(false);

        darkBGOverlay.enabled = true;

        overlayBg.material = null;
    }

    public void Show(Action onClick, bool reverse)
    {
        overlayBg.material = cutoutMaterial;

        SetValues(onClick, reverse);
    }
}
