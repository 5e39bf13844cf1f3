/*
 * Every frame, sets the camera's vertical field of view to horizontalFov divided by its aspect, so
 * a wider aspect gives a smaller vertical angle.
 */
using UnityEngine;
namespace SoftMasking.Samples
{
    [RequireComponent(typeof(Camera))]
    public class HorizontalFovSetter : MonoBehaviour
    {
        public float horizontalFov;

        public void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        public void Update()
        {
            _camera.fieldOfView = horizontalFov / _camera.aspect;
        }

        private Camera _camera;
    }
}
