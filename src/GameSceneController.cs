using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using System;
using rowIds = Google2u.Localization.rowIds;

public class GameSceneController : WelrinorSingletonScene<GameSceneController> {

    #region UI references

    public Sprite exitDialogSprite;

    public GameObject PauseMenu;
    public GameObject WinMenu;
    public GameObject ContinueMenu;
    public GameObject LoseMenu;

    public Button settingButton;

    [SerializeField]
    private GameObject scoreObj;

    [SerializeField]
    private GameObject birdCountObj;

    [SerializeField]
    private CanvasGroup boostCanvasGroup;

    [SerializeField]
    private Canvas hudCanvas;

    [SerializeField]
    private Canvas levelUpButton;

    [SerializeField]
    private CanvasGroup bottomBG;

    [SerializeField]
    private CanvasGroup topHeaderCG;

    [SerializeField]
    private FreeBoostButton freeBoostButton;

    [SerializeField]
    private TweenMe topPanel;

    [SerializeField]
    private TweenMe bottomPanel;

    [SerializeField]
    private TweenMe CrownRushPanel;

    [SerializeField]
    GameObject[] CRBoostChecks;

    [SerializeField]
    Image[] CRBoostHighlights;

    [SerializeField]
    Sprite[] CRCrowns;

    [SerializeField]
    Image CrownrushCrown;

    [SerializeField]
    LayoutGroup boosterBar;
    #endregion

    private ContinueUI continueUI;

    private bool isBottomPanelActive;
    private bool isTopPanelActive;
    private bool isCrownRushExitWarningActive;
    public bool isCrownRushPanelActive;

    private bool IsFastLevel {
        get {
            Debug.Log("current level : " + GlobalData.GetCurrentLevel());
            for (int i = 0; i < AppConfig.FastLevels.Length; i++) {
                if (AppConfig.FastLevels[i] == GlobalData.GetCurrentLevel() && GlobalData.GetCurrentLevel() + 1 == UnlockManager.Instance.MaxLevelUnlocked) {
                    return true;
                }
            }
            return false;
        }
    }

    void Start() {

        ShowTopPanel(false, false);
        ShowBottomPanel(false, false);
        if (GameplayController.Instance.GameType == GameType.Crown)
            ShowCrownRushPanel(false, false);
    }

    void OnEnable() {
        continueUI = ContinueMenu.GetComponent<ContinueUI>();
        continueUI.LevelStarted();
        BoostManager.CrownRushPowerupAwarded -= OnPowerUpAwarded;
        BoostManager.CrownRushPowerupAwarded += OnPowerUpAwarded;
        
    }
    private void OnDisable()
    {
        BoostManager.CrownRushPowerupAwarded -= OnPowerUpAwarded;
    }

    void OnPowerUpAwarded(BoostType boostType)
    {
        CheckCrownRushPowerups(boostType);
    }

    public GameObject ScoreObj {
        get {
            return this.scoreObj;
        }
    }

    public bool EnableBottomPanelRaycast {
        set {
            this.bottomBG.blocksRaycasts = value;
        }
    }

    public bool EnableBottomPanel {
        set {
            this.settingButton.interactable = value;
            this.EnableBoostButtons = value;
        }
    }

    public bool EnableBoostButtons {
        set {
            if (this.boostCanvasGroup != null) {
                this.boostCanvasGroup.interactable = value;
            }
        }
    }

    public void PauseGame(bool isGamePased) {
        if (isGamePased == false) {

            GameplayController.Instance.OnGamePause(false);
            settingButton.interactable = true;
        } else {

            GameplayController.Instance.OnGamePause(true);
            settingButton.interactable = false;
        }
    }

    bool IsCrownRushActive
    {
        get {
            return

        GameplayController.Instance.GameType == GameType.Crown
                 && CrownRushManager.HasInstance
                && CrownRushManager.Instance.IsCrownRushLive()
                 && CrownRushManager.Instance.GetCurrentLevel() > 0;
        }
    }

    #region public Methods

    public void RestartLevelForBabyWitch() {
        WelrinorSceneManager.LoadSceneAsync(SceneType.GAME);
    }

    public void QuitAndRestartGameUsingLife() {
        ShowRestartDialog(RestartGameUsingLife);
    }

    public void QuitAndGoHome() {
        ShowQuitDialog(GoToHomeScene);
    }

    public void RestartGameUsingLife() {
        if (ItemManager.Lifes > 0) {
            ItemManager.Instance.SpendLife(1);
            LevelSelectController.UsingLevelUp = false;
            LevelSelectController.IsSecondWitchAttack = false;
            WelrinorLoading.Instance.ShowLevelLoadingEffect(SceneType.GAME);
        } else {
            PopupCanvas.Instance.Show(PopupCanvas.PopupType.LIFE_SHOP);
        }
    }

    public void CloseWinMenu() {
        GoToHomeScene();
    }

    public void NextLevel() {
        if (IsFastLevel) {
            GoToNextLevel();
        } else {
            SetNextLevel();
            GoToHomeScene();
        }
    }
    public void SetNextLevel() {
        if (GameplayController.HasInstance && GameplayController.Instance.canPlayNextLevel) {
            LevelSelectController.ShowPlayDialog(GlobalData.GetCurrentLevel() + 1);
        }
    }

    public void GoToHomeScene() {
        BranchPairSetup.ResetAllValue();
        BoostManager.Instance.ClearSelectedBooster();
        WelrinorLoading.Instance.ShowLevelLoadingEffect(SceneType.HOME);
    }
    public void GoToNextLevel() {
        BranchPairSetup.ResetAllValue();
        int nextLevel = GlobalData.GetCurrentLevel() + 1;
        LevelSelectController.LastVisit = nextLevel;

        BoostManager.Instance.ClearSelectedBooster();
        GlobalData.SetCurrentLevel(nextLevel);
        
        WelrinorLoading.Instance.ShowLevelLoadingEffect(SceneType.GAME);
    }
    #endregion

    override protected void OnDestroy() {
        base.OnDestroy();
        if (WelrinorIosRecorder.HasInstance) {
            WelrinorIosRecorder.Instance.StopRec();
        }
    }

    private void ShowQuitDialog(Action onQuit) {
        if (ItemManager.Instance.HasInfiniteLife) {
            onQuit();
            return;
        }
        string yes = TextStrings.Get(rowIds.ID_YES);
        WelrinorDialog.Instance.ShowExitDialog(
            TextStrings.Get(GlobalData.IsNeverlandLevel() ? rowIds.ID_NEVERLAND_FAILED_TO_GET_TICKET : rowIds.ID_OT_426), /* Are you sure you want to leave the game? */
            TextStrings.Get(GlobalData.IsNeverlandLevel() ? rowIds.ID_DIALOGUES_54 : rowIds.ID_OT_527), /* Leave the game */
            yes,
            TextStrings.Get(rowIds.ID_NO),
            false,
            GlobalData.IsNeverlandLevel() ? WelrinorSingletonSafe<SpriteLoader>.Instance.others.neverlandTornTicketIcon : exitDialogSprite,
            TweenMe.ShowEffect.Scale0to1,
            WelrinorPivot.None,
            true,
            false,
            true,
            GlobalData.IsNeverlandLevel() ? 4f : 8f,
            yes,
            IsCrownRushActive)
            .Closed += (buttonText) => {
                if (buttonText == yes) {
                    onQuit();
                    ResetCrownRush();
                }

            };
    }
    private void ShowRestartDialog(Action onRestart) {
        if (ItemManager.Instance.HasInfiniteLife) {
            onRestart();
            return;
        }
        string yes = TextStrings.Get(rowIds.ID_YES);
        WelrinorDialog.Instance.ShowExitDialog(
           TextStrings.Get(rowIds.ID_LEVEL_RESTART_DESC), /*Are you sure you want to \nrestart the game?*/
           TextStrings.Get(rowIds.ID_RESTART), /*Restart*/
           yes,
           TextStrings.Get(rowIds.ID_NO),
           false,
          exitDialogSprite,
           TweenMe.ShowEffect.Scale0to1,
           WelrinorPivot.None,
           true,
           false,
           false,
           0f,
           yes,
           IsCrownRushActive)
           .Closed += (buttonText) => {
               if (buttonText == yes) {
                   onRestart();
                   ResetCrownRush();
               }

           };
    }

    void ResetCrownRush()
    {
        if (IsCrownRushActive)
        {
           CrownRushManager.Instance.CrownRushReset();
   
        }
    }
    public void EnableBirdCounter(bool enable) {
        birdCountObj.SetActive(enable);
    }

    public void EnableScoreBoard(bool enable) {
        scoreObj.SetActive(enable);
        birdCountObj.SetActive(enable);
    }

    public void SetHudCanvasLayer(string sortingLayerName = "Default", int sortingOrder = 25) {
        hudCanvas.sortingLayerName = sortingLayerName;
        hudCanvas.sortingOrder = sortingOrder;
        levelUpButton.sortingLayerName = sortingLayerName;
        levelUpButton.sortingOrder = sortingOrder + (sortingOrder == 25 ? 2 : 1);
    }

    public void ShowBottomPanel(bool show, bool tween) {
        if (tween) {
            this.ShowPanel(show, this.bottomPanel, ref this.isBottomPanelActive);
        } else {
            this.bottomPanel.gameObject.SetActive(show);
        }
    }

    public void ShowCrownRushPanel(bool show, bool tween)
    {
        var level = CrownRushManager.Instance.GetCurrentLevel();
        if (level > 0)
            CrownrushCrown.sprite = CRCrowns[level - 1];
        if (tween)
        {
            ShowPanel(show, CrownRushPanel, ref isCrownRushPanelActive);
        }
        else
        {
            CrownRushPanel.gameObject.SetActive(show);
        }
    }

    void CheckCrownRushPowerups(BoostType boostType)
    {
        switch (boostType)
        {
            case BoostType.ThunderBubble:
                CheckPowerupAt(0);
                break;
            case BoostType.Magic:
                CheckPowerupAt(1);
                break;
            case BoostType.Splash:
                CheckPowerupAt(2);
                break;
            case BoostType.Bomb:
                CheckPowerupAt(3);
                break;
            case BoostType.Arrow:
                CheckPowerupAt(4);
                    break;
        }
    }

    void CheckPowerupAt( int index)
    {
        CRBoostHighlights[index].enabled = true;
        CRBoostChecks[index].SetActive(true);
    }

    public void ShowTopPanel(bool show, bool tween) {

        if (tween) {
            this.ShowPanel(show, this.topPanel, ref this.isTopPanelActive);
        } else {
            this.topPanel.gameObject.SetActive(show);
        }
    }

    public void ShowContinueMenu(bool show) {

        continueUI.ShowUI(show);
        if (GlobalData.IsNeverlandLevel()) {
            this.ManageHud(!show, true, true, !show);
        } else {
            this.ManageHud(!show, true, !show);
        }
    }

    public void ShowLoseMenu(bool show) {
        LoseMenu.SetActive(show);
        this.ManageHud(false, true, false);
    }

    public void ShowWinMenu(bool show) {
        WinMenu.SetActive(show);
        this.ManageHud(false, false, true);
    }

    public void ManageHud(bool showBottomPanel, bool showTopPanel, bool showScoreElements) {

        this.ShowPanel(showBottomPanel, this.bottomPanel, ref this.isBottomPanelActive);
        this.ShowPanel(showTopPanel, this.topPanel, ref this.isTopPanelActive);
        this.scoreObj.SetActive(showScoreElements);
        this.birdCountObj.SetActive(showScoreElements);
    }

    public void ManageHud(bool showBottomPanel, bool showTopPanel, bool showScore, bool showTask) {
        this.ShowPanel(showBottomPanel, this.bottomPanel, ref this.isBottomPanelActive);
        this.ShowPanel(showTopPanel, this.topPanel, ref this.isTopPanelActive);
        this.scoreObj.SetActive(showScore);
        this.birdCountObj.SetActive(showTask);
    }

    public void ShowPanel(bool show, TweenMe panel, ref bool isActive) {
        if (show) {
            if (isActive == false) {
                isActive = true;
                panel.Show(null);
            }
        } else {
            if (isActive) {
                isActive = false;
                panel.Close();
            }
        }
    }

    public Vector2 UnlockedBoosterPosition(BoostType boostType, Transform darkBGParent) {
        var buttonPos = GetBoostButtonRectTransform(boostType);
        boosterBar.enabled = false;
        var targetTrans = boosterBar.transform.GetChild(buttonPos + 1).transform;
        var targetPos = new Vector2(targetTrans.position.x, targetTrans.position.y);        
        return targetPos;
    }

    public int GetBoostButtonRectTransform(BoostType boostType) {

        var buttonPos = boostType == BoostType.Bomb ? 0 :
            boostType == BoostType.Magic ? 1 :
            boostType == BoostType.Fireball ? 2 :
            3;
        return buttonPos;
    }

    public void CheckForNeverlandBoost() {
        if (GameplayController.Instance.GameType != GameType.Infinte) { return; }

        for (int i = 0; i < boosterBar.transform.childCount; i++) {
            var boostButton = boosterBar.transform.GetChild(i).GetComponentInChildren<BoostButton>();

            //if cannot activate in infinite mode, lock booster
            boostButton.forcedLockBoost = !BoostManager.Instance.IsPreLevelBoostActivated(boostButton.myBoost);
        }
    }

    public void SetTopHeaderAlpha(float alpha = 1f) {
        if (topHeaderCG == null) { return; }
        LeanTween.value(gameObject, topHeaderCG.alpha, alpha, 0.2f)
            .setOnUpdate((float res) => { topHeaderCG.alpha = res; })
            .setOnComplete(() => { topHeaderCG.alpha = alpha; })
            .setIgnoreTimeScale(true);
    }

    public void ShowFreeBoostButton() {
        if (freeBoostButton == null) { return; }
        freeBoostButton.Show();
    }
}
