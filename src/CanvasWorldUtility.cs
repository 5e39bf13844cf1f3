/*
 * Converts between world and canvas positions for an orthographic camera. It scales by the
 * reference resolution over the camera's full visible height in world units, which is twice
 * orthographicSize. The two methods invert each other on x and y.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CanvasWorldUtility
{
    public static Vector2 WorldToCanvasPoint(Vector3 worldPosition, CanvasScaler canvasScaler, Camera camera)
    {
        float camOrthoSizeCorrection = camera.orthographicSize * 2;
        Vector2 canvasPosition = new Vector2();

        // Example: reference 1080x1920 with orthographicSize 5 maps world x 2 to 2*1920/10 = 384.
        canvasPosition.x = worldPosition.x * canvasScaler.referenceResolution.y / camOrthoSizeCorrection;
        canvasPosition.y = worldPosition.y * canvasScaler.referenceResolution.y / camOrthoSizeCorrection;

        return canvasPosition;
    }

    public static Vector3 CanvasToWorldPoint(Vector2 screenPoint, CanvasScaler canvasScaler, Camera camera)
    {
        float camOrthoSizeCorrection = camera.orthographicSize * 2;
        Vector3 world = new Vector3();

        world.x = screenPoint.x * camOrthoSizeCorrection / canvasScaler.referenceResolution.y;
        world.y = screenPoint.y * camOrthoSizeCorrection / canvasScaler.referenceResolution.y;
        world.z = camera.transform.position.z;

        return world;
    }
}
