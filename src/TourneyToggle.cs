/*
 * On start, shows exactly one of the two panels, depending on whether DalmelixTourneyManager
 * reports tourneys enabled; later changes are not reflected.
 */
using Welrinor;
using Welrinor.Dalmelix.API;
using UnityEngine;

public class TourneyToggle : MonoBehaviour
{
    public GameObject PanelWithTourney;
    public GameObject PanelWithOutTourney;

    private void Start()
    {
        PanelWithTourney.gameObject.SetActive(WelrinorSingleton<DalmelixTourneyManager>.Instance.IsTourneyEnable);
        PanelWithOutTourney.gameObject.SetActive(!WelrinorSingleton<DalmelixTourneyManager>.Instance.IsTourneyEnable);
    }
}
