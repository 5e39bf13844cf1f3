/*
 * Computes the viewport rect once and caches it in position and size. Through the sceneLoaded hook
 * registered in Initialize, it applies the rect to Camera.main on every scene load. The black
 * camera is created on the first adjusted load and reused after that.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.SceneManagement;
// shrinks the main camera viewport when the screen height/width ratio is above 2.2 or below 1.3,
// and adds a black camera behind it so the unused area stays black
public class ViewPortRectManager : WelrinorSingleton<ViewPortRectManager>
{
    const float HEIGHT_MAX_RATIO = 2.2f;
    const float WIDTH_MAX_RATIO = 1.3f;

    bool needAdjustment;
    Vector2? position;
    Vector2? size;
    Camera blackCam;

    public void Initialize()
    {
        CalculateViewPortRect();
        // Removing the handler before adding it keeps repeated Initialize calls from registering
        // it twice.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void CalculateViewPortRect(bool forceRefresh = false)
    {
        // A recompute happens when forced or when nothing is cached. If the ratio is in range,
        // both values stay null and needAdjustment stays false, so every later call recomputes.
        if (forceRefresh || !position.HasValue || !size.HasValue)
        {
            needAdjustment = false;

            float ratio = ((float)Screen.height / (float)Screen.width);

            if (ratio > HEIGHT_MAX_RATIO)
            {
                needAdjustment = true;
                CalculateViewPortHeight();
            }
            else if (ratio < WIDTH_MAX_RATIO)
            {
                needAdjustment = true;
                CalculateViewPortWidth();
            }
        }
    }


    void CalculateViewPortHeight()
    {
        float screenAspectRatio = HEIGHT_MAX_RATIO;

        // Example: 1080x2640 has a ratio of about 2.44. The allowed height is 2.2*1080 = 2376, so
        // the excess of 264 is 10% of the height, giving y 0.05 and height 0.9.
        float realWidth = screenAspectRatio * Screen.width;
        float rectValue = Screen.height - realWidth;
        float valuePercentage = rectValue / Screen.height;

        position = new Vector2(0, valuePercentage / 2f);
        size = new Vector2(1, 1 - valuePercentage);
    }

    void CalculateViewPortWidth()
    {
        float screenAspectRatio = 1f / WIDTH_MAX_RATIO;

        // Example: 1200 wide and 1300 tall has a ratio of about 1.08. The allowed width is
        // 1300/1.3 = 1000, so the excess of 200 is about 0.167, giving x ≈ 0.083 and width ≈
        // 0.833.
        float realHeight = screenAspectRatio * Screen.height;
        float rectValue = Screen.width - realHeight;
        float valuePercentage = rectValue / Screen.width;

        position = new Vector2(valuePercentage / 2f, 0);
        size = new Vector2(1 - valuePercentage, 1);
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SetCameraViewport();
    }

    void SetCameraViewport()
    {
        if (needAdjustment)
        {
            if (blackCam == null)
            {
                blackCam = this.gameObject.AddComponent<Camera>();
                blackCam.clearFlags = CameraClearFlags.SolidColor;
                blackCam.backgroundColor = Color.black;
                // The lowest depth and an empty culling mask mean this camera draws nothing but a
                // black clear, behind every other camera.
                blackCam.depth = int.MinValue;
                blackCam.cullingMask = 0;
                blackCam.orthographic = Camera.main.orthographic;
                blackCam.orthographicSize = Camera.main.orthographicSize;
            }

            Camera.main.rect = new Rect(position.Value, size.Value);
        }
    }
}
