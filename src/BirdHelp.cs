/*
 * Empty component carrying an Obsolete attribute.
 */
using UnityEngine;

[System.Obsolete("is this being used?")]
public class BirdHelp : MonoBehaviour
{
}
