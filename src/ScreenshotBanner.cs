/*
 * On each enable, sets the Image to the plain sprite under the Amazon Underground runtime, or to a
 * random badge otherwise.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ScreenshotBanner : MonoBehaviour
{
    public Sprite plain;
    public Sprite[] badges;
    
    private Image img;

    private void Awake()
    {
        img = GetComponent<Image>();
    }

    private void OnEnable()
    {
        // Any other case, including a null plain sprite on that runtime, falls to a random badge.
        if (WelrinorLibSetting.IsAmazonUndergroundRuntime() && plain != null)
        {
            img.sprite = plain;
        }
        else
        {
            img.sprite = badges.pickRandom();
        }
    }
}
