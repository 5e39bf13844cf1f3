/*
 * Star progress button: shows total earned stars against a star cap derived from the unlocked
 * level, opens a dialog with the same count when clicked, and can animate the cap rising from one
 * level region to the next. Every cap comes from GetStarCountForRegion.
 */
using DG.Tweening;
using GUIAnimator;
using Welrinor;
using System;
using UnityEngine;
using UnityEngine.UI;

public class TotalStarButton : WelrinorButtonInteractable
{
    public TotalStarsCounter counter;

    [SerializeField]
    ProgressBar_Controller progressBar;
    [SerializeField]
    TweenMe tweenMe;
    [SerializeField]
    WelrinorText starTxt;

    int totalStars;
    /// <summary>
    /// Cap for the highest level unlocked according to UnlockManager.
    /// </summary>
    int TotalLevels
    {
        get
        {
            int val = UnlockManager.Instance.MaxLevelUnlocked;
            return GetStarCountForRegion(val);
        }
    }
    private void Start()
    {
        totalStars = LevelPlayerPrefs.GetTotalStars();
    }

    public void ShowMap()
    {
        int maxLevel = LevelPlayerPrefs.GetMaxUnlockedLevel();
        int min = GetStarCountForRegion(maxLevel - 1);
        string coloredStringForStar = string.Format("<color=#FACF00FF>{0}</color>", totalStars);
        string tmp = coloredStringForStar + "/" + min;
        starTxt.Set(tmp);
    }

    public void StartStarCounterUpdate()
    {
        int totalLevels = LevelPlayerPrefs.GetMaxUnlockedLevel();
        // Caps for the previous level and the current one; they differ only when the current level
        // starts a new 20-level block.
        int min = GetStarCountForRegion(totalLevels - 1); 
        int max = GetStarCountForRegion(totalLevels);

        tweenMe.Show(() => {

        // Once the tween has shown, the denominator counts from min to max over progressFillRate
        // seconds, and the tween closes one second after that.
        LeanTween.value(min,max,progressFillRate).setOnUpdate((float res) => {
            string coloredStringForStar = string.Format("<color=#FACF00FF>{0}</color>", totalStars) + "/" + (int)res;
            starTxt.Set(coloredStringForStar);
        }).setOnComplete(() => {
           
            LeanTween.delayedCall(this.gameObject, 1, () =>
            {
                tweenMe.CloseDisable();
            });
        });
        });
    }

    float progressFillRate = 2;

    public void Show()
    {
        totalStars = LevelPlayerPrefs.GetTotalStars();
        string coloredStringForStar = string.Format("<color=#FACF00FF>{0}</color>", totalStars);
        string tmp = coloredStringForStar + "/" + TotalLevels;
        starTxt.Set(tmp);
        tweenMe.Show();
    }

    /// <summary>
    /// The callback runs only after the close tween finishes and its object is deactivated.
    /// </summary>
    public void Close(Action callback)
    {
        tweenMe.Close(()=> {
            tweenMe.gameObject.SetActive(false);
            callback.Invoke();
        });
    }
    protected override void OnClick()
    {
        base.OnClick();
        WelrinorGoogleAnalytics.Instance.SendEventHit("Button", "MapButtonClicked", "MapStar");

        totalStars = LevelPlayerPrefs.GetTotalStars();

        string tmp = totalStars + "/" + TotalLevels;

        // For right-to-left text the count is reversed both before and after being wrapped in size
        // and color tags.
        if (TextStrings.IsRTL)
        {
            tmp = tmp.Reverse();
        }

        string coloredStringForStar = string.Format("\n<size=60><color=#FACF00FF>{0}</color></size>\n", tmp);

        if (TextStrings.IsRTL)
        {
            coloredStringForStar = coloredStringForStar.Reverse();
        }
        var dialog = WelrinorSingletonSafe<WelrinorDialog>.Instance.Show(string.Format(TextStrings.Get(Google2u.Localization.rowIds.ID_EARNED_STARS_TEXT), coloredStringForStar)+TextStrings.Get(Google2u.Localization.rowIds.ID_EARNED_STARS_TEXT_NEW), TextStrings.Get(Google2u.Localization.rowIds.ID_EARNED_STARS), null, true, WelrinorSingletonSafe<SpriteLoader>.Instance.iconStarPopUp, TweenMe.ShowEffect.Scale0to1, WelrinorPivot.None, "earn star2");
        dialog.Closed += (s) =>
        {
        };
    }
    /// <summary>
    /// Each block of 20 levels adds 60 stars, three per level. With integer division, level 20
    /// gives (19 / 20 + 1) * 60 = 60, level 21 gives 120, and level 0 also gives 60.
    /// </summary>
    int GetStarCountForRegion(int level)
    {
        return (((level - 1) / 20) + 1) * 60;
    }
}
