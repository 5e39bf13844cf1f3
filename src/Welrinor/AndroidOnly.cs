/*
 * Marker component with no code of its own; it does nothing at runtime.
 */
using UnityEngine;

namespace Welrinor
{
    public class AndroidOnly : MonoBehaviour
    {

    }
}
