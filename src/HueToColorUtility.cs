/*
 * Builds Unity colors from a Vector3 plus alpha: GetColor2 uses the three components directly as
 * RGB, and GetColor reads them as hue in degrees, saturation and value.
 */
using UnityEngine;

public static class HueToColorUtility
{
	public static Color GetColor2(Vector3 hsv, float a= 1.0f)
	{
		return new Color(hsv.x, hsv.y, hsv.z, a);
	}
 
    /// <summary>
    /// Hue / 60 picks one of six sectors, ff is the position inside it, and p, q, t are the low,
    /// falling and rising channel levels. Example (120, 1, 1): hh = 2, i = 2, ff = 0, p = 0, t = 0,
    /// so the result is pure green. Zero saturation returns a gray at value, and index 5 or higher
    /// falls to default.
    /// </summary>
    public static Color GetColor(Vector3 hsv,float a = 1.0f)
    {
        if (hsv.y == 0)
        {
            return new Color(hsv.z, hsv.z, hsv.z, a);
        }
 
        float hh = (hsv.x)/60f;
        int i = (int)hh;
        float ff = hh - i;
        float p = hsv.z * (1 - hsv.y);
        float q = hsv.z * (1 - (hsv.y * ff));
        float t = hsv.z * (1 - (hsv.y * (1 - ff)));
 
        Color rgb = new Color(0, 0, 0, a);
        switch (i)
        {
            case 0:
                rgb.r = hsv.z;
                rgb.g = t;
                rgb.b = p;
                break;
            case 1:
                rgb.r = q;
                rgb.g = hsv.z;
                rgb.b = p;
                break;
            case 2:
                rgb.r = p;
                rgb.g = hsv.z;
                rgb.b = t;
                break;
            case 3:
                rgb.r = p;
                rgb.g = q;
                rgb.b = hsv.z;
                break;
            case 4:
                rgb.r = t;
                rgb.g = p;
                rgb.b = hsv.z;
                break;
            default:
                rgb.r = hsv.z;
                rgb.g = p;
                rgb.b = q;
                break;
        }
        return rgb;
    }
}
