/*
 * Marker component with no code of its own; it adds no behavior.
 */
using UnityEngine;

namespace Welrinor
{
    public class NonIosOnly : MonoBehaviour
    {
    }
}
