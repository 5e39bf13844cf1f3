/*
 * Shows one popup for an unlockable item. Each public Unlock method asks the UnlockManager
 * singleton whether the item's unlock level has been reached and fills the title and description
 * to match. For every kind except boosts it then loads a Spine skeleton through SetSpineObject,
 * and it ends by calling Show. Show switches between the boost view and the Spine view, plays the
 * tweener's show animation and can schedule an automatic Close after MAX_LIFE seconds. It plays
 * the unlock sound only for items already unlocked. Close and OnDisable both cancel LeanTween
 * calls on this object, so a pending auto-hide cannot fire later.
 */
using UnityEngine;
using Welrinor;

public class UnlockUI : WelrinorSingletonSafe<UnlockUI> {
    public const float CHARACTER_UI_OPEN_TWEEN_DELAY_MULTI = 0.6f;

    public PlaneTweener myTweener;
    public G2UText titleText;
    public WelrinorText descriptionText;

    public BoostItem boostItem;

    [SerializeField]
    private GameObject spineParentObject;
    [SerializeField]
    private Spine.Unity.SkeletonGraphic graphicsSpineAnim;
    [SerializeField]
    private GameObject shadowObj;
    [SerializeField]
    private WelrinorAudioSource welrinorAudioSource;

    RectTransform myRect;

    /// <summary>
    /// Local scales for the Spine preview, one for each kind of item; the dragon callers also
    /// mirror their scale horizontally.
    /// </summary>
    private float playableCharacterScale = 0.8f;
    private float bossScale = 0.25f;
    private float minibossScale = 0.25f;
    private float minionScale = 1.4f;
    private float bgAnimalScale = 0.65f;
    private float rescuedAnimalScale = 2.5f;

    /// <summary>
    /// Seconds before a popup shown with autoHide closes itself.
    /// </summary>
    private const float MAX_LIFE = 10f;

    void Awake() {
        base.Awake();

        // Passing true finds the BoostItem even while its object is inactive, which happens
        // because Show switches it off for every non-boost item.
        this.boostItem = this.GetComponentInChildren<BoostItem>(true);
        // Keeps the popup body hidden until Show runs the tweener.
        this.myTweener.gameObject.SetActive(false);
        this.myRect = this.GetComponent<RectTransform>();

    }

    public void UnlockAnimal(Animals toUnlock, WelrinorPivot pivot = WelrinorPivot.None, bool autoHide = false) {
        bool playUnlockClip = false;
        this.titleText.autoSetText = false;
        // Locked case: the description formats ID_MEET_AT_LEVEL with the level from
        // animalUnlockMap; for example Bg_Creature_4 reads 78 while MaxLevelUnlocked is still 40.
        if(!WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(toUnlock)) {
            this.titleText.Set(toUnlock.GetName());
            this.descriptionText.Set(TextStrings.GetFmt(
                        Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
                        WelrinorSingleton<UnlockManager>.Instance.animalUnlockMap[toUnlock]));
        } else {
            // Unlocked case: autoSetText lets the title component fill itself on Refresh, the
            // item's name moves into the description and the unlock clip is requested.
            playUnlockClip = true;
            this.titleText.autoSetText = true;
            this.titleText.Refresh();
            this.descriptionText.Set(toUnlock.GetName());
        }
        this.SetSpineObject(bgAnimalScale * Vector3.one, WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(toUnlock));

        this.Show(null, WelrinorPivot.None, false, autoHide, playUnlockClip);
    }

    /// <summary>
    /// Boosts use the BoostItem view instead of Spine, so no skeleton is loaded and Show receives
    /// isBoost true.
    /// </summary>
    public void UnlockBoost(BoostType toUnlock, WelrinorPivot pivot = WelrinorPivot.None, bool autoHide = false) {
        bool playUnlockClip = false;
        this.titleText.autoSetText = false;
        this.boostItem.me = toUnlock;
        this.titleText.Set(toUnlock.GetName());
        // Because of the ContainsKey test, a boost missing from boostUnlockMap falls into the else
        // branch and is shown with its description and the unlock clip, the same as an unlocked
        // one.
        if(!WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(toUnlock) && WelrinorSingleton<UnlockManager>.Instance.boostUnlockMap.ContainsKey(toUnlock)) {
            this.descriptionText.Set(TextStrings.GetFmt(
                        Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
                        WelrinorSingleton<UnlockManager>.Instance.boostUnlockMap[toUnlock]));
        } else {
            playUnlockClip = true;
            this.descriptionText.Set(toUnlock.GetDescription());
        }

        this.Show(null, pivot, true, autoHide, playUnlockClip);
    }

    public void UnlockCharacterTheme(CharacterTheme toUnlock, WelrinorPivot pivot = WelrinorPivot.None, bool autoHide = false) {
        bool playUnlockClip = false;
        this.titleText.autoSetText = false;
        // Example: PlrCharacter_2 maps to 45, so at MaxLevelUnlocked 30 the text names level 45;
        // from level 45 on, the else branch runs instead.
        if(!WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(toUnlock) && WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap.ContainsKey(toUnlock)) {
            this.titleText.Set(toUnlock.GetName());
            this.descriptionText.Set(TextStrings.GetFmt(
                        Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
                        WelrinorSingleton<UnlockManager>.Instance.characterThemeUnlockMap[toUnlock]));
        } else {
            playUnlockClip = true;
            this.titleText.autoSetText = true;
            this.titleText.Refresh();
            this.descriptionText.Set(toUnlock.GetName());
        }
        // Playable characters are shown without the shadow object.
        this.SetSpineObject(playableCharacterScale * Vector3.one, WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(toUnlock), false);

        this.Show(null, pivot, false, autoHide, playUnlockClip);
    }

    /// <summary>
    /// Unlike the Unlock methods, the title and description come from the caller, and no unlock
    /// clip plays because playUnlockClip keeps its default of false.
    /// </summary>
    public void ShowDragonMeet(EnemyTheme toShow, string title, string desc, WelrinorPivot pivot = WelrinorPivot.None, bool autoHide = false) {
        this.titleText.autoSetText = false;
        this.titleText.Set(title);
        this.descriptionText.Set(desc);

        bool isBoss = toShow == EnemyTheme.Boss;
        bool isMiniBoss = toShow == EnemyTheme.MiniBoss;

        // Multiplying by (-1, 1, 0) mirrors the skeleton on x; a minion gets (-1.4, 1.4, 0) and a
        // boss gets (-0.25, 0.25, 0).
        Vector3 scale = (isBoss ? this.bossScale:
                         isMiniBoss ? this.minibossScale:
                         this.minionScale) * (Vector3.right * -1f + Vector3.up);
        this.SetSpineObject(scale, WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(toShow), false);

        this.Show(null, pivot, false, autoHide);
    }

    public void UnlockDragonTheme(EnemyTheme toUnlock, WelrinorPivot pivot = WelrinorPivot.None, bool autoHide = false) {
        bool playUnlockClip = false;
        this.titleText.autoSetText = false;
        if(!WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(toUnlock) && WelrinorSingleton<UnlockManager>.Instance.dragonThemeUnlockMap.ContainsKey(toUnlock)) {
            this.titleText.Set(toUnlock.GetName());
            this.descriptionText.Set(TextStrings.GetFmt(
                        Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
                        WelrinorSingleton<UnlockManager>.Instance.dragonThemeUnlockMap[toUnlock]));
        } else {
            playUnlockClip = true;
            this.titleText.autoSetText = true;
            this.titleText.Refresh();
            this.descriptionText.Set(toUnlock.GetName());
        }

        bool isBoss = toUnlock == EnemyTheme.Boss;
        bool isMiniBoss = toUnlock == EnemyTheme.MiniBoss;

        Vector3 scale = (isBoss ? this.bossScale :
                         isMiniBoss ? this.minibossScale :
                         this.minionScale) * (Vector3.right * -1f + Vector3.up);
        this.SetSpineObject(scale, WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(toUnlock), false);

        this.Show(null, WelrinorPivot.None, false, autoHide, playUnlockClip);
    }

    public void UnlockBabyBirdTheme(RescueBirdTheme toUnlock, WelrinorPivot pivot = WelrinorPivot.None, bool autoHide = false) {
        bool playUnlockClip = false;
        this.titleText.autoSetText = false;
        if(!WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(toUnlock) && WelrinorSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap.ContainsKey(toUnlock)) {
            this.titleText.Set(toUnlock.GetName());
            this.descriptionText.Set(TextStrings.GetFmt(
                        Google2u.Localization.rowIds.ID_MEET_AT_LEVEL,
                        WelrinorSingleton<UnlockManager>.Instance.babyBirdThemeUnlockMap[toUnlock]));
        } else {
            playUnlockClip = true;
            this.titleText.autoSetText = true;
            this.titleText.Refresh();
            this.descriptionText.Set(toUnlock.GetName());
        }

        this.SetSpineObject(rescuedAnimalScale * Vector3.one, WelrinorSingletonSafe<SpineLoader>.Instance.GetSkeletonData(toUnlock));

        this.Show(null, WelrinorPivot.None, false, autoHide, playUnlockClip);
    }

    /// <summary>
    /// onShow is passed to the tweener as its callback; the this != null test skips it if the popup
    /// has been destroyed by the time it runs.
    /// </summary>
    private void Show(System.Action onShow, WelrinorPivot pivot = WelrinorPivot.None, bool isBoost = false, bool autoHide = false, bool playUnlockClip = false) {
        // Exactly one of the boost view and the Spine view is active after these two lines.
        this.boostItem.gameObject.SetActive(isBoost);
        this.spineParentObject.SetActive(!isBoost);

        this.gameObject.SetActive(true);

        // With pivot None, the RectTransform keeps whatever pivot an earlier call set.
        if (pivot.IsNone() == false)
            this.myRect.pivot = pivot.ToVector2();

        this.myTweener.Show(() => {
            if (this != null)
                if (onShow != null)
                    onShow();
        });

        if(autoHide) {
            // The delayed Close is tied to this gameObject so that LeanTween.cancel in OnDisable
            // can remove it; setUseEstimatedTime counts the delay in real time rather than scaled
            // game time.
            LeanTween.delayedCall(this.gameObject, MAX_LIFE, () => {
                this.Close();
            }).setUseEstimatedTime(true);
        }

        if(playUnlockClip) {
            this.welrinorAudioSource.Play();
        }
    }

    /// <summary>
    /// Initialize(true) rebuilds the graphic from the newly assigned asset, so the AnimationState
    /// used next belongs to the new skeleton; Idle then loops on track 0.
    /// </summary>
    private void SetSpineObject(Vector3 scale, Spine.Unity.SkeletonDataAsset skeletonDataAsset, bool showShadow = true) {
        this.shadowObj.SetActive(showShadow);
        this.graphicsSpineAnim.transform.localScale = scale;

        this.graphicsSpineAnim.skeletonDataAsset = skeletonDataAsset;
        this.graphicsSpineAnim.Initialize(true);

        this.graphicsSpineAnim.AnimationState.SetAnimation(0, "Idle", true);
    }

    public void Close() {
        //  Fix for null reference just in case the singleton goes away.
        if (this == null)
            return;

        // Calling OnDisable here cancels any pending auto-hide call, so Close cannot run a second
        // time from the timer.
        this.OnDisable();

        // CharactersUI is closed together with this popup, but only when an instance exists.
        if (WelrinorSingletonSafe<CharactersUI>.HasInstance) {
            WelrinorSingletonSafe<CharactersUI>.Instance.CloseAll();
        }

        if (this.myTweener != null) {
            // The Spine view is hidden in the tweener's close callback rather than at once.
            this.myTweener.Close(() => {
                this.spineParentObject.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Unity also calls this when the object is disabled, which drops the autoHide call and any
    /// other LeanTween work tied to this gameObject.
    /// </summary>
    void OnDisable() {
        LeanTween.cancel(this.gameObject);
    }
}
