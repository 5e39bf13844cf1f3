/*
 * Destroys its own game object when it wakes; the code makes no platform check.
 */
using UnityEngine;

namespace Welrinor
{
    public class NonAndroidOnly : MonoBehaviour
    {
        private void Awake()
        {
            if (gameObject != null)
            {
                Destroy(gameObject);
            }
        }
    }
}
