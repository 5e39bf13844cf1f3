/*
 * Holds the tier, frame and check objects that CrownRushHelp resizes and toggles.
 */
using UnityEngine;

public class HelpTier : MonoBehaviour
{
    public GameObject Tier;
    public GameObject Frame;
    public GameObject Check;
}
