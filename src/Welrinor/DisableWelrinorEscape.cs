/*
 * Registers with WelrinorEscape while enabled and handles Escaped by doing nothing. On disable it
 * unregisters only if the WelrinorEscape instance still exists.
 */
using UnityEngine;

namespace Welrinor
{
    public class DisableWelrinorEscape : MonoBehaviour, IEscape
    {
        void IEscape.Escaped()
        {
            //blank implementation
        }

        void OnEnable()
        {
            WelrinorSingleton<WelrinorEscape>.Instance.Add(this);
        }

        void OnDisable()
        {
            if (WelrinorSingleton<WelrinorEscape>.HasInstance)
            {
                WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
            }
        }
    }
}
