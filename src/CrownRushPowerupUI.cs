/*
 * Holds the pipe, fill and check objects that CrownRushView toggles for each boost slot.
 */
using UnityEngine;

public class CrownRushPowerupUI : MonoBehaviour
{
    public GameObject LeftPipe;
    public GameObject RightPipe;
    public GameObject CentreFill;
    public GameObject Check;
}
