/*
 * On Start, if the current language is not English, puts the nonEnglish sprite into the
 * SpriteRenderer, the UI Image, or both, on the same object. English keeps the sprite set in the
 * scene, and the check runs only once, so a later language change is not applied.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class ImageLocalization : MonoBehaviour
{
    public Sprite nonEnglish;

    void Start()
    {
        if (!WelrinorSingleton<TextStrings>.Instance.IsEnglish())
        {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                renderer.sprite = nonEnglish;
            }

            Image image = GetComponent<Image>();
            if (image != null)
            {
                image.sprite = nonEnglish;
            }
        }
    }
}
