/*
 * Runs the Neverland mode's in-play state and HUD on top of the scene's GameplayController. While
 * a game is running, each frame refreshes the score, timer and key counters, advances the play
 * clock and ends the freeze boost once it times out. Boosts are switched on by ActivateBoost and
 * off by DeactivateBoostEffects, and other code reads their flags through the public getters. A
 * collected key flies to its HUD counter as a reward sprite, and SilverKey or GoldKey only goes up
 * when that flight lands. StartdVictorySequence is a coroutine that hides the board and HUD,
 * submits the results, stores the high score and fills the win menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Google2u;
using Welrinor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Controls status/UI for Neverland
public class NGameplayController : WelrinorSingletonScene<NGameplayController>
{
    /// <summary>
    /// Per-run key counts shown on the HUD. Only the fly-in completion callbacks raise them, so
    /// they trail the stored count added in OnCollectKey until each animation arrives.
    /// </summary>
    public int SilverKey { get; private set; }
    public int GoldKey { get; private set; }


    public bool IsBoostActive_Parachute { get; private set; }
    public bool IsBoostActive_Sheild { get; private set; }
    public bool IsBoostActive_DoubleKey { get; private set; }
    public bool IsBoostActive_Freeze { get; private set; }
    /// <summary>
    /// Unlike the other boost flags this one has a public setter; ActivateBoost does not set it and
    /// DeactivateBoostEffects clears it.
    /// </summary>
    public bool IsBoostActive_SuperBomb { get; set; }

    /// <summary>
    /// Seconds of play; Update advances it except while the parachute boost is active or the game
    /// is paused.
    /// </summary>
    public float GameplayDuration { get; private set; }
    /// <summary>
    /// Fetched from the scene singleton on every access instead of being cached.
    /// </summary>
    GameplayController GPlayCtrl
    {
        get { return WelrinorSingletonScene<GameplayController>.Instance; }
    }
    /// <summary>
    /// Runs GetComponent on each access, reading the board object held by GameplayController.
    /// </summary>
    InfiniteBubbleBoard bubbleBoard
    {
        get { return GPlayCtrl._bubbleBoard.GetComponent<InfiniteBubbleBoard>(); }
    }

    [Header("TopBar{Score, Keys, Duration}")]
    [SerializeField]
    WelrinorText scoreTxt;

    [SerializeField]
    WelrinorText gameDurationTxt;

    [SerializeField]
    WelrinorText silverKeyTxt;

    [SerializeField]
    WelrinorText goldKeyTxt;

    //Win Menu
    [Header("Win Menu")]
    [SerializeField]
    WelrinorText winScoreTxt;
    [SerializeField]
    WelrinorText winHighScoreTxt;
    [SerializeField]
    WelrinorText winSilverKeyTxt;
    [SerializeField]
    WelrinorText winGoldKeyTxt;
    [SerializeField]
    WelrinorText winTimerTxt;

    //Parachute
    [Header("Parachute Effect")]
    [SerializeField]
    TweenMe pOverlay;
    [SerializeField]
    TweenMe pDescription;
    [SerializeField]
    CanvasGroup eventGroup;

    //Freeze
    [Header("Freeze Effect")]
    [SerializeField]
    TweenMe fOverlay;

    /// <summary>
    /// Seconds since freeze began; Update ends the freeze once this passes 10 and resets it to 0.
    /// </summary>
    float freezeTime;

    //Shield
    [Header("Sheild Effect")]
    [SerializeField]
    CanonSheild canonSheild;

    [Header("Moving Objects")]
    [SerializeField]
    GameObject rewardPrefab;
    [SerializeField]
    Transform rewardParent;

    [SerializeField]
    TweenScale silverKeyTween;

    [SerializeField]
    TweenScale goldKeyTween;

    [SerializeField]
    CustomTextEffect customTextEffect;

    bool isPositionPicked = false;

    public void Initialize()
    {
        scoreTxt.Set("0");
        silverKeyTxt.Set("0");
        goldKeyTxt.Set("0");
        gameDurationTxt.Set("00:00");
    }

    private void OnEnable()
    {
        WelrinorSingletonSafe<BgMusicManager>.Instance.PlayNeverlandClip();
    }
    private void Update()
    {
        // Nothing runs before the game starts or after it ends; while paused the HUD still
        // refreshes but no timer advances.
        if (!GPlayCtrl.gameStarted || GPlayCtrl.gameEnded)
            return;
        UpdateHud();
        if (GPlayCtrl.gamePaused)
            return;

        // The play clock stops while the player is placing a parachute.
        if (!IsBoostActive_Parachute)
        {
            GameplayDuration += Time.deltaTime;
        }

        if (IsBoostActive_Freeze)
        {
            freezeTime += Time.deltaTime;
            // The test is strictly greater than 10, so the freeze ends on the first frame whose
            // accumulated delta passes 10.0.
            if (freezeTime > 10.0f)
            {
                freezeTime = 0.0f;
                DeactivateBoostEffects(BoostType.Freeze);
            }
        }

    }

    void UpdateHud()
    {
        scoreTxt.Set(GPlayCtrl.currentScore.ToString());
        // Example: GameplayDuration 125.7 truncates to 125, so 125 / 60 = 2 and 125 % 60 = 5,
        // giving "02 : 05".
        gameDurationTxt.Set(string.Format("{0:00} : {1:00}", (int)GameplayDuration / 60, (int)GameplayDuration % 60));
        silverKeyTxt.Set(SilverKey.ToString());
        goldKeyTxt.Set(GoldKey.ToString());
    }

    public void EnableShieldEffect()
    {
        bubbleBoard.ActivateSheild(true);
    }

    /// <summary>
    /// Only acts during the parachute boost. The screen point becomes a world point with z fixed at
    /// -0.5. Once the board reports a parachute was placed, the event group stops blocking
    /// raycasts, so later touches pass through.
    /// </summary>
    public void Event_OnTouch(BaseEventData e)
    {
        if (!IsBoostActive_Parachute)
            return;

        Vector3 touchPos = (e as PointerEventData).position;
        touchPos = Camera.main.ScreenToWorldPoint(touchPos);
        touchPos.z = -0.5f;

        bool parachuteCreated = bubbleBoard.ActivateParachute(touchPos);
        eventGroup.blocksRaycasts = !parachuteCreated;
    }

    /// <summary>
    /// Each case sets its flag and shows its visual. SuperBomb acts on the board at once and sets
    /// no flag. Any other type is only logged as an error.
    /// </summary>
    public void ActivateBoost(BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.Freeze:
                fOverlay.Show();
                IsBoostActive_Freeze = true;
                break;
            case BoostType.Parachute:
                // Game touches are turned off so the next tap reaches Event_OnTouch, and the event
                // group starts blocking raycasts only after the overlay has finished showing.
                GPlayCtrl.IsGameTouchActive = false;
                pOverlay.Show(() =>
                {
                    eventGroup.blocksRaycasts = true;
                    pDescription.Show();
                });
                IsBoostActive_Parachute = true;
                break;
            case BoostType.SuperBomb:
                if (bubbleBoard != null)
                    bubbleBoard.ActivateSuperBomb();
                break;
            case BoostType.Sheild:
                IsBoostActive_Sheild = true;
                canonSheild.Show();
                break;
            case BoostType.DoubleCollectiable:
                IsBoostActive_DoubleKey = true;
                break;
            default:
                WelrinorLog.Error("Activating Boost not part of Neverland : " + boostType);
                break;
        }
    }

    /// <summary>
    /// Undoes ActivateBoost. Freeze closes every TweenMe under the overlay before disabling it. The
    /// parachute flag, and with it the stopped play clock, only clears once the description has
    /// closed and 2 more seconds have passed.
    /// </summary>
    public void DeactivateBoostEffects(BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.Freeze:
                var tweenComponents = fOverlay.GetComponentsInChildren<TweenMe>();
                for (int i = 0; i < tweenComponents.Length; i++)
                {
                    tweenComponents[i].Close();
                }
                fOverlay.CloseDisable();
                IsBoostActive_Freeze = false;
                break;
            case BoostType.Parachute:
                pDescription.Close(() =>
                {
                    LeanTween.delayedCall(gameObject, 2, () =>
                    {
                        GPlayCtrl.IsGameTouchActive = true;
                        pOverlay.CloseDisable();
                        IsBoostActive_Parachute = false;
                    });
                });
                break;
            case BoostType.Sheild:
                IsBoostActive_Sheild = false;
                canonSheild.Hide();
                break;
            case BoostType.SuperBomb:
                IsBoostActive_SuperBomb = false;
                break;
        }
    }

    GameObject GetRewardObj()
    {
        GameObject go = Instantiate(rewardPrefab, rewardParent);
        return go;
    }

    /// <summary>
    /// Spawns a new reward object at startPosition and puts the sprite on the Image of its second
    /// child. Its MoveMe then carries it to endPoint in 0.75 s and calls onMoveComplete when it
    /// arrives.
    /// </summary>
    public void ShowRewardRecieveEffect(Sprite sprite, Vector3 startPosition, Transform endPoint, Action onMoveComplete)
    {
        GameObject go = GetRewardObj();
        go.transform.position = startPosition;
        go.transform.rotation = Quaternion.identity;
        go.transform.GetChild(1).GetComponent<Image>().sprite = sprite;

        MoveMe mm = go.GetComponent<MoveMe>();
        mm.travelTime = 0.75f;
        mm.destination = endPoint;
        mm.transform.localScale = Vector3.one;
        mm.Show(1, onMoveComplete, false);
    }

    /// <summary>
    /// Adds the keys to the item store at once and raises the NeverlandManager count, capped at 10
    /// (8 plus 3 stores 10). The fly-in it then starts updates the HUD counter later.
    /// </summary>
    public void OnCollectKey(int count, Vector3 position, bool isSilver)
    {
        WelrinorSingleton<NItemManager>.Instance.AddKeys(count, isSilver);

        if (isSilver)
        {
            WelrinorSingleton<NeverlandManager>.Instance.SilverKeyCollected = Mathf.Min(WelrinorSingleton<NeverlandManager>.Instance.SilverKeyCollected + count, 10);
            OnCollectSilverKey(count, position);
        }
        else
        {
            WelrinorSingleton<NeverlandManager>.Instance.GoldKeyCollected = Mathf.Min(WelrinorSingleton<NeverlandManager>.Instance.GoldKeyCollected + count, 10);
            OnCollectGoldKey(count, position);
        }
    }

    void OnCollectSilverKey(int count, Vector3 position)
    {
        ShowRewardRecieveEffect(WelrinorSingletonSafe<SpriteLoader>.Instance.others.collectiableKeySilver, position, silverKeyTween.transform, ()=> 
        {
            SilverKey += count;
            silverKeyTween.StartTween();
        });
    }

    void OnCollectGoldKey(int count, Vector3 position)
    {
        ShowRewardRecieveEffect(WelrinorSingletonSafe<SpriteLoader>.Instance.others.collectiableKeyGold, position, goldKeyTween.transform, () =>
        {
            GoldKey += count;
            goldKeyTween.StartTween();
        });
    }

    /// <summary>
    /// Returns the larger of the saved score for the current level and this run's score; it saves
    /// nothing itself.
    /// </summary>
    int GetHighScore()
    {
        int oldHigh = LevelPlayerPrefs.GetScore(GlobalData.GetCurrentLevel());
        if (GPlayCtrl.currentScore > oldHigh)
            oldHigh = GPlayCtrl.currentScore;
        return oldHigh;
    }
    /// <summary>
    /// Waits one frame, resets the canon and hides the board and HUD panels, then plays the win
    /// audio and animation. After 1 s it shows a random praise text for 2.5 s, then submits results
    /// and opens the win menu.
    /// </summary>
    public IEnumerator StartdVictorySequence()
    {
        yield return null;
        GPlayCtrl.canon.ResetCanon();

        //Hide the board
        bubbleBoard.gameObject.SetActive(false);
        //Hud switch off
        WelrinorSingletonScene<GameSceneController>.Instance.ShowBottomPanel(false, true);
        WelrinorSingletonScene<GameSceneController>.Instance.ShowTopPanel(false, true);
        WelrinorSingletonSafe<BgMusicManager>.Instance.PlayWinClip();
        WelrinorSingletonScene<GameplayAnimReporter>.Instance.Win();

        yield return new WaitForSeconds(1.0f);
        var randomRow = WelrinorRandom.pickRandom<Localization.rowIds>(Localization.rowIds.ID_GOOD,
                                                            Localization.rowIds.ID_WONDERFUL,
                                                            Localization.rowIds.ID_GREAT,
                                                            Localization.rowIds.ID_AWESOME);
        var text = TextStrings.Get(randomRow);

        customTextEffect.Show(text, 2.5f, ()=> { });
        yield return new WaitForSeconds(2.5f);

        // Computed before SetScore so the win menu shows the larger of the old and new score.
        int highScore = GetHighScore();
        int level = GlobalData.GetCurrentLevel();

        // Score and time are only stored when they beat the saved best, while the gold keys are
        // added to a running total.
        WelrinorSingleton<NScoreManager>.Instance.SubmitScore(GPlayCtrl.currentScore);
        WelrinorSingleton<NScoreManager>.Instance.SubmitTime((int)GameplayDuration);
        WelrinorSingleton<NScoreManager>.Instance.SubmitKey(GoldKey);

        LevelPlayerPrefs.SetScore(level, highScore);

        //win Menu
        winTimerTxt.Set(string.Format("{0:00} : {1:00}", (int)GameplayDuration / 60, (int)GameplayDuration % 60));
        winSilverKeyTxt.Set("x" + SilverKey);
        winGoldKeyTxt.Set("x" + GoldKey);

        winScoreTxt.Set(GPlayCtrl.currentScore.ToString());
        winHighScoreTxt.Set(highScore.ToString());

        WelrinorSingletonScene<GameSceneController>.Instance.ShowWinMenu(true);
        WelrinorSingletonScene<GameplayAnimReporter>.Instance.WinOver();
        GPlayCtrl.canPlayNextLevel = false;
    }
}
