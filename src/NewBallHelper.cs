/*
 * Shows the one piece of help a level needs when it starts. ShowLevelHelp stores a callback for
 * when this object is destroyed. Check then picks, in a fixed order, a tutorial by level number,
 * one for the boost unlocked at this level, or a new-bubble card from UnlockManager.newBalls, and
 * pauses gameplay for most of them. Tutorials are loaded from Resources and animated through their
 * PlaneTweener and Animator. Every close path ends in UnPauseGame, which resumes time and destroys
 * this object, so the stored callback fires then. With nothing to show, the object destroys itself
 * at once.
 */
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Pairs a level with the bubble type first met there; Check compares Level with the current level.
/// </summary>
[Serializable]
public class NewBall
{
    public int Level;
    public BubbleType bubbleType;

    public NewBall()
    {
    }

    public NewBall(int level, BubbleType bubble)
    {
        this.Level = level;
        this.bubbleType = bubble;
    }
}

public class NewBallHelper : MonoBehaviour
{
    /// <summary>
    /// Resources paths of the tutorial prefabs. SpawnTutorial matches the powerup ones by their
    /// literal text, so both places must change together.
    /// </summary>
    public class PrefabNames
    {
        private const string PATH = "Tutorials/";
        public const string AIM = "Tutorials/Tutorial-Aim";
        public const string BIRDS = "Tutorials/Tutorial-Rescue-Birds";
        public const string SWAP = "Tutorials/Tutorial-Swap";
        public const string MAGIC = "Tutorials/Tutorial-Powerup-Rainbow";
        public const string BOMB = "Tutorials/Tutorial-Powerup-Bomb";
        public const string PEEK = "Tutorials/Tutorial-Powerup-Peek";
        public const string FIREBALL = "Tutorials/Tutorial-Powerup-Fireball";
        public const string SNAKE = "Tutorials/Tutorial-Powerup-Snake";
        public const string REBOUND = "Tutorials/Tutorial-Rebound-Shot";
        public const string SPLASH = "Tutorials/Tutorial-Splash";
    }

    /// <summary>
    /// Parameter names set on the tutorial Animators.
    /// </summary>
    private const string AnimPlayBool = "Play_Tutorial";
    private const string AnimTutorialIndex = "Tutorial_Index";

    private Animator animController;
    public PlaneTweener content;

    public Image icon;
    public WelrinorText title;
    public WelrinorText description;
    public GameObject tutorialParent;
    /// <summary>
    /// Default duration passed with CloseTutorial to ButtonEventBinder.BindEvent; the boost
    /// tutorials pass 0 instead.
    /// </summary>
    const float MIN_TUTORIAL_TIME = 2.5f;

    public NewBall[] newBalls;
    /// <summary>
    /// Set by ShowLevelHelp and run from OnDestroy, or earlier for the splash tutorial.
    /// </summary>
    System.Action callbackOnDestroy;

    GameplayController gamePlayController { get { return GameplayController.Instance; } }

    /// <summary>
    /// Maps a bubble type to its localized help text. Types without a row log an error and return
    /// an empty string.
    /// </summary>
    public static string GetBubbleHelp(BubbleType bubbleType)
    {
        switch (bubbleType)
        {
            case BubbleType.THUNDERBALL:
                return TextStrings.Get(rowIds.ID_THUNDER_BALL);
            case BubbleType.BLACK_STONE:
                return TextStrings.Get(rowIds.ID_BLACK_STONE);
            case BubbleType.FROST_BUBBLE:
                return TextStrings.Get(rowIds.ID_FROST_BUBBLE);
            case BubbleType.STAR_BUBBLE:
                return TextStrings.Get(rowIds.ID_STAR_BUBBLE);
            case BubbleType.SKELETON_BUBBLE:
                return TextStrings.Get(rowIds.ID_SKELETON_BUBBLE);
            case BubbleType.STONE_BUBBLE:
                return TextStrings.Get(rowIds.ID_STONE_BUBBLE);
            case BubbleType.MUSHROOM:
                return TextStrings.Get(rowIds.ID_MUSHROOM);
            case BubbleType.SMILEY_BUBBLE:
                return TextStrings.Get(rowIds.ID_SMILEY_BUBBLE);
            default:
                WelrinorLog.Error("Unknown bubble type: " + bubbleType);
                return string.Empty;
        }
    }

    /// <summary>
    /// Same mapping for the display name; Set joins the two as name, colon, help.
    /// </summary>
    public static string GetBubbleName(BubbleType bubbleType)
    {
        switch (bubbleType)
        {
            case BubbleType.THUNDERBALL:
                return TextStrings.Get(rowIds.ID_THUNDER_BUBBLE_NAME);
            case BubbleType.BLACK_STONE:
                return TextStrings.Get(rowIds.ID_BLACK_STONE_NAME);
            case BubbleType.FROST_BUBBLE:
                return TextStrings.Get(rowIds.ID_FROST_BUBBLE_NAME);
            case BubbleType.STAR_BUBBLE:
                return TextStrings.Get(rowIds.ID_STAR_BUBBLE_NAME);
            case BubbleType.SKELETON_BUBBLE:
                return TextStrings.Get(rowIds.ID_SKELETON_BUBBLE_NAME);
            case BubbleType.STONE_BUBBLE:
                return TextStrings.Get(rowIds.ID_STONE_BUBBLE_NAME);
            case BubbleType.MUSHROOM:
                return TextStrings.Get(rowIds.ID_MUSHROOM_NAME);
            case BubbleType.SMILEY_BUBBLE:
                return TextStrings.Get(rowIds.ID_SMILEY_BUBBLE_NAME);
            default:
                WelrinorLog.Error("Unknown bubble type: " + bubbleType);
                return string.Empty;
        }
    }

    void Awake()
    {
        // Both start hidden so nothing shows before Check chooses what to display.
        this.content.gameObject.SetActive(false);
        tutorialParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs the level-start callback once this helper is gone, whichever close path destroyed it.
    /// </summary>
    void OnDestroy()
    {
        if (callbackOnDestroy != null)
            callbackOnDestroy();
    }
    public void ShowLevelHelp(System.Action callback = null)
    {
        callbackOnDestroy = callback;
        Check();
    }

    /// <summary>
    /// Finds the Animator under tutorialParent on first use and keeps it. It does nothing until a
    /// tutorial with an Animator exists there.
    /// </summary>
    public void ShowLevelHelp_Stage(int stage)
    {
        if (animController == null && tutorialParent != null)
            animController = tutorialParent.GetComponentInChildren<Animator>();

        if (animController != null)
            animController.SetInteger("Tutorial_Stage", stage);
    }

    /// <summary>
    /// Instantiates the prefab under tutorialParent. For the bomb, rainbow, fireball and snake
    /// tutorials, it moves the first child to that booster's on-screen position with z set to 0;
    /// peek keeps its prefab layout. A ButtonEventBinder, if present, is bound to CloseTutorial.
    /// </summary>
    GameObject SpawnTutorial(string toSpawn, float tutorialDuration)
    {
        GameObject ToShowTutorial = Instantiate(WelrinorSingleton<ResourceLoader>.Instance.GetObj(toSpawn)) as GameObject;

        ToShowTutorial.transform.SetParent(tutorialParent.transform, false);
        tutorialParent.SetActive(true);

        BoostType bType = BoostType.None;
        switch (toSpawn)
        {
            case "Tutorials/Tutorial-Powerup-Bomb":
                bType = BoostType.Bomb;
                break;
            case "Tutorials/Tutorial-Powerup-Rainbow":
                bType = BoostType.Magic;
                break;
            case "Tutorials/Tutorial-Powerup-Fireball":
                bType = BoostType.Fireball;
                break;
            case "Tutorials/Tutorial-Powerup-Snake":
                bType = BoostType.Snake;
                break;
        }
        if (bType != BoostType.None)
        {
            var pos = GameSceneController.Instance.UnlockedBoosterPosition(bType, ToShowTutorial.transform);
            ToShowTutorial.transform.GetChild(0).transform.position = new Vector3(pos.x, pos.y, 0f);
        }
        var tutorialViewer = ToShowTutorial.GetComponent<ButtonEventBinder>();
        if (tutorialViewer != null)
        {
            tutorialViewer.BindEvent(this.CloseTutorial, tutorialDuration);
        }
        return ToShowTutorial;
    }

    /// <summary>
    /// Hands the spawned root's Animator to the overload below, which also uses a PlaneTweener on
    /// that same root.
    /// </summary>
    void PlayTutorialAnimation(string preafabName, int animTutorialIndex, bool play, float tutorialDuration = MIN_TUTORIAL_TIME)
    {
        var go = this.SpawnTutorial(preafabName, tutorialDuration);
        var animator = go.GetComponent<Animator>();

        this.PlayTutorialAnimation(animator, animTutorialIndex, play);
    }

    void PlayTutorialAnimation(Animator animController, int animTutorialIndex, bool play)
    {
        var tweener = animController.GetComponent<PlaneTweener>();
        animController.gameObject.SetActive(true);

        // The Animator parameters are set and the Animator enabled inside the callback given to
        // PlaneTweener.Show, not at once.
        tweener.Show(delegate ()
        {
            if (animController != null)
            {
                animController.SetInteger(AnimTutorialIndex, animTutorialIndex);
                animController.SetBool(AnimPlayBool, play);

                animController.enabled = true;
            }

            // Index 5 is the swap tutorial, whose first child is placed at the loaded bubble's
            // position.
            if (animTutorialIndex == 5)
            {
                var childRectTransform = animController.transform.GetChild(0).GetComponent<RectTransform>();
                childRectTransform.position = gamePlayController.GetLoadedBubblePos();
            }
        });
    }

    public void ChangeBubbleColorforLevels()
    {
    }

    
    public void Check()
    {

        if (content == null)
        {

            return;
        }
        // The new-bubble card stays hidden unless the last branch finds a match.
        content.gameObject.SetActive(false);

        // Branch order decides precedence. Levels 1, 2 and 4 win over any boost unlock, and level
        // 5 shows the rebound tutorial only if no earlier branch matched.
        if (GlobalData.GetCurrentLevel() == 1) //aim
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.AIM, 0, true, MIN_TUTORIAL_TIME);
        }
        else if (GlobalData.GetCurrentLevel() == 2) //birds
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.BIRDS, 1, true, MIN_TUTORIAL_TIME);
        }
        else if (GlobalData.GetCurrentLevel() == 4) //swap
        {
            gamePlayController.gamePaused = true;
            // The swap tutorial is parented to this object rather than tutorialParent and gets no
            // close binding; Update ends it when the player swaps.
            var tutorial = Instantiate(
                WelrinorSingleton<ResourceLoader>.Instance.GetObj(PrefabNames.SWAP)
            ) as GameObject;
            tutorial.transform.SetParent(this.transform, false);
            this.PlayTutorialAnimation(tutorial.GetComponent<Animator>(), 5, true);
        }
        else if (WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel()) == BoostType.Magic)
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.MAGIC, 3, true, 0);
        }
        else if (WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel()) == BoostType.Bomb)
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.BOMB, 2, true, 0);
        }
        else if (WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel()) == BoostType.PeekUp)
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.PEEK, 4, true, 0);
        }
        else if (WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel()) == BoostType.Fireball)
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.FIREBALL, 7, true, 0);
        }
        else if (WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel()) == BoostType.Snake)
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.SNAKE, 8, true, 0);
        }
        else if (WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel()) == BoostType.Splash && WelrinorSingleton<BoostManager>.Instance.IsPreLevelBoostActivated(BoostType.Splash))
        {
            // The game should not paused for the tutorial of splash. 
            gamePlayController.gamePaused = false;
            // Since play keeps running, the level-start callback runs now. It is cleared so
            // OnDestroy does not run it a second time.
            if (this.callbackOnDestroy != null)
            {
                this.callbackOnDestroy();
                this.callbackOnDestroy = null;
            }
            
            this.PlayTutorialAnimation(PrefabNames.SPLASH, 9, true, MIN_TUTORIAL_TIME);
        }
        else if (GlobalData.GetCurrentLevel() == 5)
        {
            gamePlayController.gamePaused = true;
            this.PlayTutorialAnimation(PrefabNames.REBOUND, 6, true, MIN_TUTORIAL_TIME);
        }
        else
        {
            // Uses the first entry in newBalls for this level. With none, the helper destroys
            // itself, which also fires the stored callback.
            foreach (NewBall ball in WelrinorSingleton<UnlockManager>.Instance.newBalls)
            {
                if (ball.Level == GlobalData.GetCurrentLevel())
                {
                    Set(ball);
                    Show();
                    return;
                }
            }
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Only sets the pause flag; time is left running.
    /// </summary>
    void PauseGame()
    {
        gamePlayController.gamePaused = true;
    }

    public void UnPauseGame()
    {
        // The Unity null check covers tween callbacks that arrive after destruction. Otherwise it
        // clears the pause, restarts time, resets the aim arrow and destroys this helper.
        if (this != null)
        {
            gamePlayController.gamePaused = false;
            TimeScalor.Instance.StartTime();

            GameplayController.Instance.ResetArrow();
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Fills the card for a new bubble type, for example a star bubble's sprite, the new-ball
    /// title, and "name: help" as the description.
    /// </summary>
    void Set(NewBall newBall)
    {
        icon.sprite = SpriteLoader.Instance.GetBubbleSprite(newBall.bubbleType);
        description.Set(GetBubbleName(newBall.bubbleType) + ": " + GetBubbleHelp(newBall.bubbleType));
        title.Set(TextStrings.Get(rowIds.ID_NEW_BALL));
    }

    /// <summary>
    /// Fills the card for a dragon: its icon, the new-dragon title, and the help text followed by
    /// the dragon's name.
    /// </summary>
    void Set(EnemyTheme dragon)
    {
        icon.sprite = SpriteLoader.Instance.GetDragonIcon(dragon);
        title.Set(TextStrings.Get(rowIds.ID_NEW_DRAGON));
        description.Set(TextStrings.Get(rowIds.ID_DRAGON_LEVEL_HELP) + dragon.GetName());
    }

    /// <summary>
    /// Pauses gameplay before the card's show animation plays.
    /// </summary>
    void Show()
    {
        PauseGame();
        content.Show();
    }


    public void CloseTutorial()
    {
        // Closes the spawned tutorial's panel first if it has a PlaneTweener, and unpauses once
        // that finishes; otherwise it unpauses at once.
        var animController = tutorialParent.GetComponentInChildren<PlaneTweener>();
        if (animController != null)
        {
            animController.Close(() =>
            {
                UnPauseGame();
            });
        }
        else
        {
            UnPauseGame();
        }
    }
    public void Close()
    {
        // Closes the new-bubble card. With no content nothing happens and the game stays paused.
        if (this != null && content != null)
        {
            content.Close(() =>
            {
                UnPauseGame();
            });
        }
    }

    void Update()
    {
        // On level 4 only, each mouse release tests the collider under the pointer. When
        // GameplayController.CheckSwap accepts it, the swap tutorial ends and play resumes.
        if (Input.GetMouseButtonUp(0) && GlobalData.GetCurrentLevel() == 4)
        {
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D collider = Physics2D.OverlapPoint(worldPosition);
            if (GameplayController.Instance.CheckSwap(collider))
            {
                this.UnPauseGame();
            }
        }
    }
}
