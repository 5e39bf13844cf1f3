/*
 * On enable, sets local Y between IPAD_DES and IPHONE_DES by where the screen's height-to-width
 * ratio falls between the two reference ratios.
 */
using UnityEngine;

public class SetSquirrelPositionOffset : MonoBehaviour
{
    public const float ipad = 1.333333f;  // landscape
    public const float iphone = 1.666667f; // landscape

    public float IPAD_DES = -0.28f;
    public float IPHONE_DES = -0.5f;

    private void OnEnable()
    {
        float ar = (float)Screen.height / (float)Screen.width;
        ar = Mathf.Clamp(ar, ipad, iphone);
        // Example: a ratio of 1.5 gives t ≈ 0.5, so Y ≈ -0.39. Ratios outside the range are
        // clamped to the nearer end.
        float t = (ar - ipad) / (iphone - ipad);

        float yVal = Mathf.Lerp(IPAD_DES, IPHONE_DES, t);
        transform.localPosition = new Vector3(transform.localPosition.x, yVal, transform.localPosition.z);
    }
}
