/*
 * Gives the Image on this object one color picked from a fixed ten-color palette at Start.
 * ExecuteInEditMode makes it also run in the editor.
 */
using UnityEngine;
using Welrinor;

[ExecuteInEditMode]
public class RandomColor : MonoBehaviour
{
    public Color[] colors;
    private UnityEngine.UI.Image img;

    void Awake()
    {
        // Awake rebuilds the palette, so any colors set in the inspector are overwritten.
        colors = new Color[10];
        colors[0] = newColor(0, 66, 255);
        colors[1] = newColor(30, 82, 245);
        colors[2] = newColor(247, 104, 100);
        colors[3] = newColor(231, 44, 247);
        colors[4] = newColor(124, 116, 53);
        colors[5] = newColor(80, 80, 80);
        colors[6] = newColor(169, 46, 183);
        colors[7] = newColor(25, 25, 25);
        colors[8] = newColor(242, 124, 81);
        colors[9] = newColor(84, 170, 241);
        img = GetComponent<UnityEngine.UI.Image>();
    }

    void Start()
    {
        img.color = WelrinorRandom.pickRandom(colors);
    }

    private Color newColor(float r, float g, float b)
    {
        // Converts 0–255 channels to 0–1 with float division, so 255 gives 1 and 66 gives about
        // 0.26.
        return new Color(r / 255, g / 255, b / 255);
    }
}
