/*
 * Pre-level dialog that shows the queued level's number, best score, stars and free boosts. Show
 * fills the view, then opens the tween and runs the boost tutorial check when it finishes.
 * PlayGame turns on the play-button layover and starts a coroutine. The coroutine spends a life
 * and flies a heart icon before the level-loading effect starts, or opens the life shop when no
 * lives are left. It clears the layover at the end in both cases.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using Welrinor;
using UnityEngine.Events;

public class PreLevelPopUp : MonoBehaviour
{
    [SerializeField] PlaneTweener tween;
    [SerializeField] GameObject highscoreObj;
    [SerializeField] GameObject[] highestStars;
    [SerializeField] GameObject pfxHeartPlaced;
    [SerializeField] GameObject playButtonLayover;
    [SerializeField] TextMeshProUGUI highscoreTxt;
    [SerializeField] TextMeshProUGUI levelTxt;
    [SerializeField] TextMeshProUGUI CrownRushLevelText;
    [SerializeField] MoveMeManipulated lifeSpawnerIcon;
    [SerializeField] Transform lifeSpawnerIconParent;
    [SerializeField] TweenMe lifeInfo;
    [SerializeField] Animation toPlayClick;
    [SerializeField] CrownRushView CrownRushView;
    [Header("Free Boost")]
    [SerializeField] BoostButton[] preLevelBoostsBtn;
    [SerializeField] FreePreLevelBoostButton freeBoostButton;

    /// <summary>
    /// The level and star values are read fresh from LevelSelectController's static queue on every
    /// access.
    /// </summary>
    private int QueuedLevel
    {
        get
        {
            return LevelSelectController.QueuedLevel;
        }
    }

    private int QueuedStar
    {
        get
        {
            return LevelSelectController.QueuedStar;
        }
    }

    public void Show()
    {
        Initialize();
        tween.Show(CheckForTutorial);
    }

    public void Clean()
    {
        if (lifeSpawnerIcon != null)
        {
            lifeSpawnerIcon.gameObject.SetActive(false);
        }

        if (playButtonLayover != null)
		{
            playButtonLayover.SetActive(false);
		}

        if (this != null)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scales the waits in the play sequence. It returns 1.8 when the runtime check is true, which
    /// turns the first 0.1 s wait into 0.18 s.
    /// </summary>
    public float DelayMulti()
    {
        if (WelrinorLibSetting.IsAmazonUndergroundRuntime())
        {
            return 1.8f;
        }

        return 1f;
    }

    private void Initialize()
    {
        // The "00" format pads the number, so level 7 shows "07".
        levelTxt.text = QueuedLevel.ToString("00");
        if (CrownRushLevelText != null)
        {
            CrownRushLevelText.text = levelTxt.text;
        }
        highscoreTxt.text = LevelPlayerPrefs.GetScore(QueuedLevel).ToString();
        // The best-score block is hidden when the saved score text is "0".
        highscoreObj.SetActive(highscoreTxt.text != "0");

        // Needs at least three star objects. Star i shows when i < QueuedStar, so 2 stars lights
        // indices 0 and 1.
        for (int i = 0; i < 3; i++)
        {
            highestStars[i].SetActive(i < QueuedStar);
        }

        // Moves the dialog to the main camera's height, keeping its x and z.
        transform.position = new Vector3(transform.position.x, Camera.main.transform.position.y, transform.position.z);
        lifeInfo.gameObject.SetActive(true);


        // The callback gets the randomly chosen boost, revalidates boosts, then marks every button
        // holding that boost as active.
        freeBoostButton.Show((BoostType randomBoost) =>
        {
            WelrinorSingleton<BoostManager>.Instance.CheckForValidBoost(false);
            for (int i = 0; i < preLevelBoostsBtn.Length; i++)
            {
                if (preLevelBoostsBtn[i].myBoost == randomBoost)
                {
                    preLevelBoostsBtn[i].MarkBoostActive();
                }
            }
        });

        // Buttons whose boost is already free are marked active on every Show.
        for (int i = 0; i < preLevelBoostsBtn.Length; i++)
        {
            if (WelrinorSingleton<BoostManager>.Instance.IsFreeBoost(preLevelBoostsBtn[i].myBoost))
            {
                preLevelBoostsBtn[i].MarkBoostActive();
            }
        }
    }

    private void CheckForTutorial()
    {
        // Only the first button that matches the boost to unlock and is not yet activated gets the
        // tutorial overlay.
        BoostType toUnlockBoost = WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(QueuedLevel, true);

        if (toUnlockBoost != BoostType.None)
        {
            for (int i = 0; i < preLevelBoostsBtn.Length; i++)
            {
                if (preLevelBoostsBtn[i].myBoost == toUnlockBoost &&
                    !WelrinorSingleton<BoostManager>.Instance.IsPreLevelBoostActivated(preLevelBoostsBtn[i].myBoost))
                {
                    TutorialOverlay.Instance.Show(preLevelBoostsBtn[i].transform.position, preLevelBoostsBtn[i]);
                    break; //only show 1 boost unlocked
                }
            }
        }
    }

    IEnumerator PlayGameCorountine()
    {
        yield return new WaitForSeconds(0.1f * DelayMulti());

        GlobalData.SetCurrentLevel(QueuedLevel);

        // With a life: spend it, clone the heart icon at the original's position under the spawner
        // parent, close the leaderboard and fly the clone. On arrival, LoadLevel runs only if this
        // dialog still exists.
        if (ItemManager.Lifes > 0)
        {
            WelrinorSingleton<ItemManager>.Instance.SpendLife(1);
            MoveMeManipulated lifeIconMover = Instantiate(lifeSpawnerIcon);
            lifeIconMover.transform.SetParent(lifeSpawnerIconParent, false);
            lifeIconMover.transform.position = lifeSpawnerIcon.transform.position;
            WelrinorSingletonSafe<PopupCanvas>.Instance.mogasLeaderboardPlane.Close();
            lifeIconMover.Show(() =>
            {
                if (this != null)
                {
                    StartCoroutine(LoadLevel(lifeIconMover.transform.GetChild(0).gameObject));
                }
            });

            // With travel time 1 s and multiplier 1, this waits 4.75 s; the 0.3 s wait below
            // follows before the layover clears.
            yield return new WaitForSeconds(2.75f + lifeIconMover.travelTime + DelayMulti());
        }
        else
        {
            WelrinorSingletonSafe<PopupCanvas>.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP);
        }

        yield return new WaitForSeconds(0.3f * DelayMulti());
        if (playButtonLayover != null)
        {
            playButtonLayover.SetActive(false);
        }
    }

    IEnumerator LoadLevel(GameObject enableObj)
    {
        // Reveals the heart effect and the flown icon's first child. After 0.75 s times the
        // multiplier, it starts the level-loading effect.
        pfxHeartPlaced.SetActive(true);
        enableObj.SetActive(true);
        yield return new WaitForSeconds(0.75f * DelayMulti());
        WelrinorSingletonSafe<WelrinorLoading>.Instance.ShowLevelLoadingEffect(4);
    }

    public void PlayGame()
    {
        // Boosts are revalidated before the play sequence starts.
        WelrinorSingleton<BoostManager>.Instance.CheckForValidBoost(false);
        if (playButtonLayover != null)
        {
            playButtonLayover.SetActive(true);
        }
        toPlayClick.Play();
        StartCoroutine(PlayGameCorountine());
    }

    public void ClosePlayDialog(System.Action callback)
    {
        TutorialOverlay.Instance.Hide();
        this.lifeInfo.CloseDisable();
        // The callback runs before the dialog is deactivated; the this != null check skips
        // deactivation if the object was destroyed meanwhile.
        tween.Close(()=> 
        {
            if (callback != null)
            {
                callback();
            }

            if (this != null)
            {
                this.gameObject.SetActive(false);
            }
        });
    }

    public void ClosePlayDialog()
    {
        ClosePlayDialog(null);
    }
}
