/*
 * Runs on iPhone X, or when the aspect range is MORE_IPHONE and forceCameraUpdate is set. It
 * scales the camera's orthographic size by how much the screen's height-to-width ratio exceeds
 * 16:9.
 */
using Welrinor;
using UnityEngine;

public class CameraOrthoSizeCtrl : MonoBehaviour
{
    const float ERROR_VALUE = 0;

    [SerializeField] bool useMainCamera;
    [SerializeField] new Camera camera;
    [Header("Set true if want to change even if not iPhoneX")]
    [SerializeField] bool forceCameraUpdate;
    [SerializeField] float baseOrthoSize = 4;

    void Awake()
    {
        if (WelrinorUILib.IsIphoneX() || 
            (WelrinorUILib.ScreenAspectRatio == WelrinorUILib.ARRange.MORE_IPHONE && forceCameraUpdate))
        {
            camera = useMainCamera ? Camera.main : camera;
            UpdateOrthoSize();
        }
    }

    void UpdateOrthoSize()
    {
        float baseRatio = (16f / 9f);
        float currentRatio = (float)Screen.height / (float)Screen.width;
        // Example: a base of 4 on 1125x2436 gives 4 * 2.165 / 1.778 ≈ 4.87.
        camera.orthographicSize = baseOrthoSize * currentRatio / baseRatio;
    }
}
