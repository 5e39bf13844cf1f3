/*
 * Destroys its own game object as soon as it wakes during play, logging the object's name first.
 */
using UnityEngine;

namespace Welrinor
{
    public class IosOnly : MonoBehaviour
    {
        private void Awake()
        {
            if (Application.isPlaying && gameObject != null)
            {
                WelrinorLog.Dbg("Destroying: " + gameObject.name);
                Destroy(gameObject);
            }
        }
    }
}
