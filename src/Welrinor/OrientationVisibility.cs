/*
 * Shows its game object only when the device orientation matches visibleOrientation or is still
 * unknown, and rechecks on every orientation change event.
 */
using Welrinor;
using UnityEngine;

namespace Welrinor
{
    public class OrientationVisibility : MonoBehaviour
    {
        public DeviceOrientationMonitor.Orientation visibleOrientation;

        private void Start()
        {
            // Subscribing in both Awake and Start, each time removing the handler first, leaves
            // exactly one subscription; Start also applies the current state.
            WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged -= Refresh;
            WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged += Refresh;

            Refresh();
        }

        private void Awake()
        {
            WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged -= Refresh;
            WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged += Refresh;
        }

        /// <summary>
        /// The handler stays attached while the object is inactive, so a later orientation change
        /// can show it again; it is removed only on destroy, and only if the monitor still exists.
        /// </summary>
        private void OnDestroy()
        {
            if (WelrinorSingleton<DeviceOrientationMonitor>.HasInstance)
            {
                WelrinorSingleton<DeviceOrientationMonitor>.Instance.OrientationChanged -= Refresh;
            }   
        }

        private void Refresh()
        {
            bool activeSelf = false;

            if (DeviceOrientationMonitor.Orientation.Unknown == WelrinorSingleton<DeviceOrientationMonitor>.Instance.orientation)
            {
                activeSelf = true;
            } else
            {
                if (WelrinorSingleton<DeviceOrientationMonitor>.Instance.orientation == visibleOrientation)
                {
                    activeSelf = true;
                }
            }
            gameObject.SetActive(activeSelf);            
        }
    }
}
