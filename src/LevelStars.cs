/*
 * Shows a three-star rating. Awake puts the empty star sprite on all three slots, and SetStars
 * turns on the filled overlay held as the first child of each slot. The stars array needs at least
 * three images.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using Welrinor;

[RequireComponent(typeof(Image))]
public class LevelStars : MonoBehaviour
{
    [SerializeField]
    private Image[] stars = null;

    void Awake()
    {
        stars[0].sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
        stars[1].sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
        stars[2].sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.emptyStar;
    }


    /// <summary>
    /// Fills slots 0 to star - 1 and never clears any, so a lower value after a higher one leaves
    /// the earlier stars lit. The star value must not exceed the array length.
    /// </summary>
    public void SetStars(int star, int level)
    {
        for (int i = 0; i < star; i++)
        {

            Image fillStar = stars[i].transform.GetChild(0).GetComponent<Image>();
            fillStar.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.fillStar;
            fillStar.gameObject.SetActive(true);

        }

    }

    private Sprite GetSprite(int star, int level)
    {
        if (star < 0 || star > 3)
        {
            WelrinorLog.Error("Invalid number of stars: " + star);
            star = Mathf.Clamp(star, 0, 3);
        }

        if (star == 1)
        {
            return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).oneStar;
        }

        if (star == 2)
        {
            return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).twoStar;
        }

        if (star == 3)
        {
            return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).threeStar;
        }

        return WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevel(level).zeroStar;
    }
}
