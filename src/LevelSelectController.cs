using UnityEngine;
using System.Collections;
using DG.Tweening;
using Welrinor;
using Welrinor.Dalmelix.API;

public class LevelSelectController : WelrinorSingletonScene<LevelSelectController> {

    #region const value
    public const int MAXLEVEL = 6000;
    private const float LEVEL_INDICATOR_SPEED = 1.7f;
    private const float GATE_GAP_MAX = 7.5f;
    private const float GATE_GAP_MIN = 4.0f;
    private const float CAM_Y_OFFSET = 1f;
    private const float IPAD_GAP = 0f;
    private const float IPHONE_GAP = -1.1f;
    private const float COMING_SOON_GAP = 1.8f;

    private const float MIN_MOVE_VISIBILITY_CHECK = 0.5f;
    private const float MAX_CAM_MOVE_PER_FRAME = 0.9f;
    #endregion

    #region internal public variable
    public static int LastVisit = -1;
    public static int QueuedLevel, QueuedStar, QueuedHighScore;
    public static int NewUnlockedLevel = -1;
    public static float MinCam, MaxCam = 500;
    public static bool FinishedSetup = false;
    public static bool IsAchivement = false;
    public static bool HasAnyExtraWorldToLoad = true;
    public static bool NeedShowPlayDialog = false;
    public static bool NeedShowLevelsComplete = false;
    public static bool NeedUpdateMoveSquirrelIcon = false;
    public static bool FinishedMoveSquirrelIcon = true;
    public static bool NewLevelRewardRecieved = true;
    public static bool UsingLevelUp = false;
    public static bool IsSecondWitchAttack = false;

    #endregion

    #region instance var ref
    public BranchPairSetup branchPairSetup;
    public MapWorldManager worldManager;
    public Transform MapCanvas;
    public WhatsNextButton whatsNextButton;
    public GameObject squirrelIcon;
    public PreLevelPopUp preLevelPopup;
    public static bool FinishedShowingTrophies;

    #endregion

    #region public var

    private bool finishedPositioning;
    private bool setCamPosOnlyOnce = false;
    private bool isAutoScrolling = false;
    private float maxCamDelta = -0.4f;

    private TouchScroller myScroller;
    private float lastCheckPosY;
    private float visibilityDelta;

    float prevY = float.MinValue;
    #endregion
    void Awake() {
        base.Awake();
        myScroller = GetComponent<TouchScroller>();
        if (UnlockManager.Instance.MaxLevelUnlocked == 1) {
            LastVisit = NewUnlockedLevel == -1 ? 1 : LastVisit;
        }
        HasAnyExtraWorldToLoad = true;
        WelrinorSingletonSafe<BgMusicManager>.Instance.PlayMapClip();
    }

    void OnEnable()
    {
        myScroller.enabled = true;
        preLevelPopup.Clean();
        SetScaling();
        finishedPositioning = false;
        setCamPosOnlyOnce = false;
        if (!FinishedMoveSquirrelIcon)
        {
            NeedUpdateMoveSquirrelIcon = true;
        }
        
        if (Application.isPlaying)
        {
            FinishedSetup = true;
        }
        SetMaxCam(UnlockManager.Instance.GetCamLockLevel());
        WelrinorSingletonSafe<WelrinorLoading>.Instance.Hide();


        if (DalmelixTourneyManager.Instance.CanShowTourneyUI())
        {
            FinishedShowingTrophies = false; //stop new squirrel movement until tourney trophies have been shown
        }
        else
        {
            FinishedShowingTrophies = true;
        }
    }

    public void SetIconAtLevel() {
        StartCoroutine("UpdatePlayerIcon");
    }

    IEnumerator UpdatePlayerIcon() {

        SelectLevel level = null;

        while (level == null) {
            level = MapWorldManager.Instance.GetLevelButton(UnlockManager.Instance.MaxLevelUnlocked);
            yield return new WaitForEndOfFrame();
        }

        squirrelIcon.transform.position = level.transform.position;
    }

    void Update() {

        if (FinishedSetup) {

            if (NeedUpdateMoveSquirrelIcon) {
                StartCoroutine(UnlockingAnimations());
            }

            if (!finishedPositioning) {
                if (NewUnlockedLevel == -1) {

                    worldManager.GetLevelAsync(UnlockManager.Instance.MaxLevelUnlocked, (lbp) => {
                        squirrelIcon.transform.position = lbp.transform.position;
                        if (!setCamPosOnlyOnce) {
                            setCamPosOnlyOnce = true;
                            MoveCam(squirrelIcon.transform.position.y + 1);
                        }

                        if (whatsNextButton != null) {
                            whatsNextButton.SetWhatsNextPosition();
                        }

                        finishedPositioning = true;       
                    });
                } else {
                    if (!setCamPosOnlyOnce) {
                        setCamPosOnlyOnce = true;
                        if (NewUnlockedLevel % 20 == 1) {
                            setCamPosOnlyOnce = false;
                            MoveCam(squirrelIcon.transform.position.y + 1);
                            
                        } else {
                            worldManager.GetLevelAsync(NewUnlockedLevel, (lbp) => {
                                MoveCam(lbp.transform.position.y + 1);
                            });
                        }
                    }

                    finishedPositioning = FinishedMoveSquirrelIcon;
                    if (finishedPositioning) {
                        LastVisit = NewUnlockedLevel;
                        NewUnlockedLevel = -1;
                    }
                }
            } 
                if (NeedShowPlayDialog && FinishedSetup && FinishedMoveSquirrelIcon && FinishedShowingTrophies && TouchScroller.IsEnabled())
                {
                    NeedShowPlayDialog = false;
                    preLevelPopup.Show();
                }


          
        }
    }
    void LateUpdate() {

        if (!finishedPositioning) { return; }

        if (myScroller.scrollPosition.y != prevY) {
            float t = Mathf.Clamp(myScroller.scrollPosition.y, MinCam * 100, MaxCam * 100);
            if (prevY != float.MinValue) {
                t = Mathf.Clamp(t, prevY - 90, prevY + 90);
            }
            myScroller.scrollPosition = new Vector2(0, t);

            TouchScroller.EnableFlip = true;

            if (NeedAnyWorldIdToLoad() == false) {
                MoveCam(myScroller.scrollPosition.y / 100, false);
                prevY = myScroller.scrollPosition.y;
            } else {
                TouchScroller.EnableFlip = false;
                myScroller.scrollPosition.y = Mathf.Clamp(Camera.main.transform.position.y * 100, MinCam * 100, MaxCam * 100);
            }
        }        
    }

    private void OnDisable() {
        StopAllCoroutines();
        preLevelPopup.Clean();
        NeedShowPlayDialog = false;
    }

    void SetScaling() {
        float correction = 1.333333f * Screen.width / Screen.height;
        MapCanvas.localScale = new Vector3(correction, correction, 1);
        MinCam = (Camera.main.orthographicSize * 1) - (7.68002f * correction) - (WelrinorUILib.MAP_OFFSET);
        maxCamDelta = WelrinorUILib.LerpResolution(0f, IPHONE_GAP);
        visibilityDelta = (7.68002f) * (MapCanvas.localScale.y) + Camera.main.orthographicSize + Mathf.Max(MAX_CAM_MOVE_PER_FRAME, MIN_MOVE_VISIBILITY_CHECK);
    }

    void SetMaxCam(int level) {
        worldManager.GetLevelAsync(Mathf.Min(MAXLEVEL, level), (lbp) => {
            SetMaxCamByLevel(lbp, true);
        });
    }

    public void SetMaxCamByLevel(SelectLevel level, bool setMaxCamByWorld = false) {

        if (level == null) { return; }

        if (!setMaxCamByWorld) {
            MaxCam = level.transform.position.y + maxCamDelta + CAM_Y_OFFSET;

            if (level.ID == MAXLEVEL) {
                MaxCam += COMING_SOON_GAP;
            }
        } else {
            Transform myWorld = level.transform.parent.parent.parent;
            MaxCam = myWorld.transform.position.y + Mathf.Lerp(GATE_GAP_MAX, GATE_GAP_MIN, WelrinorUILib.GetMyLerpResolution(false));
        }
    }

    void MoveCam(float newposy, bool checkLoading = true) {     
        myScroller.scrollPosition.y = newposy * 100;
        newposy = Mathf.Clamp(newposy, MinCam, MaxCam);
        Camera.main.transform.position = new Vector3(
            Camera.main.transform.position.x,
            newposy,
            Camera.main.transform.position.z);

        if (checkLoading == true) {
            HasAnyExtraWorldToLoad = NeedAnyWorldIdToLoad();
        }

        float residual = Mathf.Abs(lastCheckPosY - newposy);
        if (residual > MIN_MOVE_VISIBILITY_CHECK) {
            lastCheckPosY = newposy;
            CheckWorldVisibility();
        }
    }

    void CheckWorldVisibility() {
        foreach (MapWorld world in MapWorldManager.Instance.worlds.Values) {
            world.SetVisibility(IsWorldPositionVisible(world.transform.position.y));
        }
    }

    float GetWorldPosition(int worldId) {
        return ((worldId - 1) * 15.36004f * MapCanvas.localScale.y) + MapWorldManager.Instance.transform.position.y;
    }

    bool IsWorldIdVisible(int worldId) {
        return IsWorldPositionVisible(GetWorldPosition(worldId));
    }

    bool IsWorldPositionVisible(float worldPosY, float addDelta = 0f) {
        return Mathf.Abs(worldPosY - Camera.main.transform.position.y) < (visibilityDelta + addDelta);
    }

    IEnumerator UnlockingAnimations() {
        NeedUpdateMoveSquirrelIcon = false;
        FinishedMoveSquirrelIcon = false;
        if (squirrelIcon != null) {
            LastVisit = Mathf.Clamp(LastVisit, 1, MAXLEVEL);

            SelectLevel LastButton = null;
            worldManager.GetLevelAsync(LastVisit, (lbp) => {
                LastButton = lbp;
            });
            while (!worldManager.IsLevelLoaded(LastVisit)) { yield return null; } 

            if (squirrelIcon != null && LastButton != null) {
                squirrelIcon.transform.position = LastButton.transform.position;
            }
            if (whatsNextButton != null) {
                whatsNextButton.SetWhatsNextPosition();
            }

            if (!IsAchivement) {
                yield return new WaitUntil(ShowAdPopup.Instance.CanMoveLevelIndicator);
            }
            StartCoroutine(MovingIcon());           
        }
    }

    IEnumerator MovingIcon() {
        yield return new WaitForSeconds(0.2f);
        yield return new WaitUntil(TouchScroller.IsEnabled);
        MoveMeToTourney.Beginanim = true;
        WelrinorLog.Info("MovingIcon on map to: "+ NewUnlockedLevel);

        if (NewUnlockedLevel >= 1 && NewUnlockedLevel <= MAXLEVEL) {

            SelectLevel NewButton = null;
            worldManager.GetLevelAsync(NewUnlockedLevel, (lbp) => {
                NewButton = lbp;
            });
            while (!worldManager.IsLevelLoaded(NewUnlockedLevel)) { yield return null; }

            var distance = Vector2.Distance(NewButton.transform.position, squirrelIcon.transform.position);
            var moveTime = Mathf.Clamp(distance / LEVEL_INDICATOR_SPEED, 0.4f, 4.0f) * preLevelPopup.DelayMulti();

            MoveMeToTourney.TravelTime = moveTime + 0.25f;

            if (IsAchivement) { moveTime /= 3; }
            MovingQueue mq = squirrelIcon.GetComponent<MovingQueue>();
            mq.moveTo(NewButton.transform.position, moveTime);
            yield return new WaitForSeconds(moveTime + 0.3f);
        }
        yield return new WaitUntil(TouchScroller.IsEnabled);
        IsAchivement = false;

        FinishedMoveSquirrelIcon = true;
    }

    public static void ShowPlayDialog(int level) {
        int checkedLevel = Mathf.Clamp(level, 1, MAXLEVEL);
        NeedShowPlayDialog = true;

        QueuedLevel = checkedLevel;

        QueuedStar = LevelPlayerPrefs.GetStar(QueuedLevel);
        QueuedHighScore = LevelPlayerPrefs.GetScore(QueuedLevel);
    }

    bool NeedAnyWorldIdToLoad() {

        int normalizedPos = (int)((myScroller.scrollPosition.y / 100 / (15.36004f)) / MapCanvas.localScale.y + 0.5f);

        bool hasWorldInView = false;
        for (int i = 0; i < 2; i++) {
            int worldId = Mathf.Max(1, (normalizedPos + i) * 20);
            if (!worldManager.IsLevelLoaded(worldId)) {
                if (IsWorldIdVisible(normalizedPos + i)) {
                    hasWorldInView = true;
                }
                worldManager.GetLevelAsync(worldId);
            }
        }
        return hasWorldInView;
    }

    public void MoveCameraToIndicator() {
        if (isAutoScrolling) { return; }
        isAutoScrolling = true;
        StartCoroutine(AutoScroll());
    }

    IEnumerator AutoScroll() {
        TouchScroller.Enabled = false;
        float targetY = (squirrelIcon.transform.position.y + 1) * 100;
        float diff = targetY - myScroller.scrollPosition.y;
        int steps = Mathf.Abs(5 * (int)(diff / 400));
        float stepsVal = Mathf.Abs(diff / steps);
        int dir = diff > 0 ? 1 : -1;

        int stepCount = 1;
        while (stepCount <= steps) {
            myScroller.scrollPosition.y += stepsVal * dir;
            stepCount++;
            yield return null;
        }
        myScroller.scrollPosition.y = targetY;
        isAutoScrolling = false;
        TouchScroller.Enabled = true;
    }
}
