/*
 * Places a highlight overlay and sets the tiling and offset of the "_BlendTex" texture on its
 * material, all from one factor returned by WelrinorUILib.GetMyLerpResolution. Vector2.Lerp clamps
 * that factor to 0..1: at 0 each value takes its max end and at 1 its min end.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconHighlightController : MonoBehaviour
{

    [SerializeField] private Vector2 minOffset;
    [SerializeField] private Vector2 maxOffset;
    [SerializeField] private Vector2 minOverlayAnchor;
    [SerializeField] private Vector2 maxOverlayAnchor;
    private readonly Vector2 minTiling = new Vector2(-5.58f, 10.25f);
    private readonly Vector2 maxTiling = new Vector2(-6.3f, 8.75f);


    private void OnEnable()
    {
        Image targetimage = this.GetComponent<Image>();
        // Needs a UI Image on the same object; without one it logs an error and changes nothing.
        if (targetimage == null)
        {
            Debug.LogError("Only work for ui image");
            return;
        }

        GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(maxOverlayAnchor, minOverlayAnchor, Welrinor.WelrinorUILib.GetMyLerpResolution(false));

        targetimage.material.SetTextureScale("_BlendTex", Vector2.Lerp(maxTiling, minTiling, Welrinor.WelrinorUILib.GetMyLerpResolution(false)));
        targetimage.material.SetTextureOffset("_BlendTex", Vector2.Lerp(maxOffset, minOffset, Welrinor.WelrinorUILib.GetMyLerpResolution(false)));
    }
}
