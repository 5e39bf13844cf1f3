/*
 * Drives the level-up boost button during play. It stays locked and hidden until the player has
 * used half of the shots counted a second after start, then unlocks with sound, animation and
 * delayed particles, and locks again when the game stops being active. Whether it may appear at
 * all comes from LevelUpMonitor's play-count check for the current level. On early, non-pay-wall
 * levels, the first showing also opens a tutorial that blocks touch until it calls back.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;


public class LevelUpBoostVisibility : WelrinorUpdater
{
    [SerializeField]
    private Image levelUpIconImage = null;

    [SerializeField]
    private Image levelUpButtonBase = null;

    [SerializeField]
    private Material matLocked = null;

    [SerializeField]
    private Material matUnlocked = null;

    [SerializeField]
    private Animator levelupUnlocked = null;

    [SerializeField]
    private GameObject particlesLevelup = null;

    public TweenMe content;

    [SerializeField]
    private WelrinorAudioSource audioSource = null;

    [SerializeField]
    private LevelUpTutorial LevelHelpScreen = null;

    [SerializeField]
    private WelrinorButtonInteractable levelUpBtn;

    private bool canShowLevelUp;

    //This is enfored by backend. Any change here also should be changed in backend.
    private const float MAX_ADD_PERCENT = 0.75f;

    bool ishiding = false;

    int origBubble = 50;

    public GameplayController controller { get { return WelrinorSingletonScene<GameplayController>.Instance; } }

    void Awake()
    {
        content.gameObject.SetActive(false);
        // The whole object is disabled on an invalid level, so neither Start nor the update loop
        // runs there.
        gameObject.SetActive(GlobalData.IsValidLevel());

        levelUpIconImage.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetLevelUpIcon();
    }

    private void Start()
    {
        // canShowLevelUp stays false until this delayed call runs, so the button cannot appear in
        // the first second. If the controller is missing, origBubble keeps its default of 50.
        LeanTween.delayedCall(gameObject, 1f, () =>
        {
            if (GlobalData.IsValidLevel())
            {
                canShowLevelUp = WelrinorSingleton<LevelUpMonitor>.Instance.CheckLevelUpPopup(GlobalData.GetCurrentLevel());

                if (controller != null)
                {
                    origBubble = controller.remainBubbleShoot;
                }
            }
        });

        Hide();
    }

    void Hide()
    {
        ishiding = false;
        audioSource.Stop();

        // Locked look: a smaller icon, the button click turned off and the locked material on both
        // images.
        levelUpIconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(178.3f, 176.8f);
        levelUpIconImage.GetComponent<Button>().enabled = false;

        levelUpIconImage.material = matLocked;
        levelUpButtonBase.material = matLocked;

        levelUpIconImage.transform.localScale = Vector3.one;
        levelupUnlocked.enabled = false;
        particlesLevelup.gameObject.SetActive(false);

        content.gameObject.SetActive(false);
    }

    public void Show()
    {
        audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxBoosts.levelUpActive);
        levelUpIconImage.GetComponent<RectTransform>().sizeDelta = new Vector2(224f, 224f);

        levelUpIconImage.GetComponent<Button>().enabled = true;


        levelUpButtonBase.material = matUnlocked;
        levelUpIconImage.material = matUnlocked;
        levelupUnlocked.enabled = true;

        // The particles appear a second later, and only if the button is still shown by then.
        LeanTween.delayedCall(gameObject, 1f, () =>
        {
            if (content.gameObject.activeSelf)
            {
                particlesLevelup.gameObject.SetActive(true);
            }
        });

        content.gameObject.SetActive(true);


        // The tutorial runs on non-pay-wall levels up to 160 while the unlock manager reports
        // level-up status false. Touch and the button stay off until the tutorial's callback
        // restores them.
        if (!GlobalData.IsPayWallLevel() && GlobalData.GetCurrentLevel() <= 160 && WelrinorSingleton<UnlockManager>.Instance.GetLevelUpStatus() == false)
        {
            controller.IsGameTouchActive = false;
            levelUpBtn.IsInteractable = false;
            LevelHelpScreen.gameObject.SetActive(true);
            LevelHelpScreen.GetLevelUpData(() =>
            {
                controller.IsGameTouchActive = true;
                levelUpBtn.IsInteractable = true;

            }, levelUpIconImage.sprite);
        }
    }

    void OnDestroy()
    {
        // Cancels pending LeanTween delayed calls tied to this object so they cannot run after it
        // is destroyed.
        LeanTween.cancel(gameObject);
    }


    protected override void WelrinorUpdate()
    {
        base.WelrinorUpdate();

        // Shows once remaining shots fall to half the starting count; with 30 starting shots, that
        // is at 15 or fewer. The active check keeps Show from repeating every frame.
        if (canShowLevelUp && !content.gameObject.activeSelf && controller.IsGameTouchable() && controller.remainBubbleShoot <= origBubble / 2f)
        {
            Show();
        }
        else if (content.gameObject.activeSelf && !controller.IsGameActive() && !ishiding)
        {
            Hide();

            if (LevelHelpScreen != null && LevelHelpScreen.gameObject.activeSelf)
            {
                LevelHelpScreen.gameObject.SetActive(false);
            }
        }


        if (LevelSelectController.UsingLevelUp && levelupUnlocked.enabled )
        {
            levelupUnlocked.enabled = false;
        }
    }
}
