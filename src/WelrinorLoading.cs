/*
 * Runs the animated transition between scenes as a singleton. ShowLevelLoadingEffect blocks input,
 * marks the snowflakes visible and plays "Trans-Begins". The animation event with index 0 then
 * starts an async load of the stored build index. When a listed scene finishes loading,
 * WaitForSceneLoading waits its delay and, for index 3, the map worlds, then plays "Trans-End".
 * The animation event with any other index re-enables input and clears the state.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Second loading screen, shown with animations when a new level is being loaded.
/// </summary>
public class WelrinorLoading : WelrinorSingletonSafe<WelrinorLoading>
{
    //
    //    --SERIALIZED FIELDS--
    //
    public GameObject content;

    [SerializeField]
    private Animator animCtrl;
    /// <summary>
    /// Relays animation events as an index: 0 ends the intro, and any other value ends the exit.
    /// </summary>
    [SerializeField]
    private AnimationEventListener animEventList;

    //True if the snowflake are visible
    [SerializeField]
    private bool isSnowflakeVisible;

    /// <summary>
    /// Active only from ShowLevelLoadingEffect until the exit animation's event, so input is
    /// blocked for the whole transition.
    /// </summary>
    [SerializeField]
    private GameObject raycastBlocker;

    //
    //    --PRIVATE FIELDS--
    //

    //Id of the scene that is being loaded if any
    private int sceneBuildId = -1;

    //
    //    --CONST--
    //

    //Delay after the loading screen is shown before the snowflakes starts 
    public const float SNOWFLAKES_START_TIME = 0.42f;

    //Delay after the loading screen is loaded then the snowflakes will leave the screen
    public const float SNOWFLAKES_EXIT_TIME = 0.9f;

    //Delay before loading the next map
    public const float LOADING_DELAY_MAP = 0f;
    //Delay before loading the next game
    public const float LOADING_DELAY_GAME = 0f;
    //Delay before loading the menu
    public const float LOADING_DELAY_MENU = 0.2f;

    

    //
    //    --METHODS--
    //

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        base.Awake();
        // The content starts hidden until Show is called.
        this.content.SetActive(false);
    }


    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // SceneManager.sceneLoaded is a static event, so removing first keeps this handler from
        // being added twice.
        SceneManager.sceneLoaded -= OnSceneLoaded;

        SceneManager.sceneLoaded += OnSceneLoaded;
        animEventList.onAnimationEvent.AddListener(OnSnowflakeAnimationEnd);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();

        animEventList.onAnimationEvent.RemoveListener(OnSnowflakeAnimationEnd);

        // The static event would otherwise keep calling into this destroyed instance on later
        // scene loads.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Show the instance.
    /// </summary>
    public void Show()
    {
        content.SetActive(true);
    }

    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        content.SetActive(false);
    }

    /// <summary>
    /// Determines whether this instance should show snow flakes for the specified scene.
    /// </summary>
    /// <returns><c>true</c> if this instance should show snow flakes for the specified scene; otherwise, <c>false</c>.</returns>
    /// <param name="scene">Scene.</param>
    private bool ShouldShowSnowFlakes(Scene scene)
    {
        // Only these build indices play "Trans-End" after loading, so a transition to any other
        // scene leaves the blocker active.
        return scene.buildIndex == 4 ||
            scene.buildIndex == 6 ||
            scene.buildIndex == 3 ||
            scene.buildIndex == 2 ||
            scene.buildIndex == 5;
    }

    /// <summary>
    /// Gets the level loading delay.
    /// </summary>
    /// <returns>The level loading delay.</returns>
    /// <param name="scene">Scene.</param>
    private float GetLevelLoadingDelay(Scene scene)
    {
        // Index 3 is the one given the map delay and the map-world waits. For example, index 5
        // gets LOADING_DELAY_MENU and waits 0.2 seconds before the exit animation.
        if (scene.buildIndex == 3)
        {
            return LOADING_DELAY_MAP;
        }
        else if (scene.buildIndex == 4 || scene.buildIndex == 6)
        {
            return LOADING_DELAY_GAME;
        }
        else if (scene.buildIndex == 2 || scene.buildIndex == 5)
        {
            return LOADING_DELAY_MENU;
        }

        // OnSceneLoaded passes only indices 2–6, so from there this fallback is not reached.
        return 0f;
    }

    /// <summary>
    /// Raises the scene loaded event.
    /// </summary>
    /// <param name="scene">Scene.</param>
    /// <param name="mode">Mode.</param>
    private void OnSceneLoaded (Scene scene, LoadSceneMode mode)
    {
        //Hide the SnowFlake screen after scene loads a bit of time
        WelrinorSingleton<FrostOverlay>.Instance.ResetFrostOverlay();

        if (ShouldShowSnowFlakes(scene))
        {
            // A scene loaded without ShowLevelLoadingEffect leaves this false, so no exit
            // animation is played.
            if (isSnowflakeVisible)
            {
                StartCoroutine(WaitForSceneLoading(scene));
            }
        }
        
    }

    /// <summary>
    /// Waits for the scene loading.
    /// </summary>
    /// <returns>The for scene loading.</returns>
    private IEnumerator WaitForSceneLoading(Scene scene)
    {
        yield return new WaitForSeconds(GetLevelLoadingDelay(scene));

        if (scene.buildIndex == 3)
        {
            //if its a map, wait for the first world to be created
            yield return new WaitUntil(() => WelrinorSingletonScene<MapWorldManager>.Instance.worlds.Count >= 1);

            //if its a map, wait for the extra world if there is one to load
            yield return new WaitUntil(() =>  !LevelSelectController.HasAnyExtraWorldToLoad || WelrinorSingletonScene<MapWorldManager>.Instance.worlds.Count >= 2 );
        }
        // Delays the exit animation by one more frame after all conditions hold.
        yield return null;

        //once all of this is true, we can end the loading screen
        animCtrl.Play("Trans-End");
    }

    /// <summary>
    /// Shows the level loading effect before loading the given scene.
    /// </summary>
    public void ShowLevelLoadingEffect (int sceneBuildId)
    {
        raycastBlocker.SetActive(true);

        // WaitForSeconds in WaitForSceneLoading uses scaled time, so a paused time scale would
        // stall the delay.
        Time.timeScale = 1f;

        isSnowflakeVisible = true;

        animCtrl.Play("Trans-Begins");

        // Read when the intro's animation event fires and reset to -1 by the exit's event.
        this.sceneBuildId = sceneBuildId;
    }

    /// <summary>
    /// Determines whether this instance is SnowFlake screen is hidden.
    /// </summary>
    /// <returns><c>true</c> if this instance is snow flake hidden; otherwise, <c>false</c>.</returns>
    public bool IsSnowFlakeHidden()
    {
        return !isSnowflakeVisible;
    }

    /// <summary>
    /// Raises the snowflake animation end event.
    /// </summary>
    public void OnSnowflakeAnimationEnd(int animIndex)
    {
        if(animIndex == 0)
        {
            // Removes the black frost overlay for the effect.
            // Has to be called twice just in case the one called by the scene
            // loader fails.
            WelrinorSingleton<FrostOverlay>.Instance.ResetFrostOverlay();

            // Loads the build index stored by ShowLevelLoadingEffect, so that method must run
            // before the intro animation reaches this event.
            WelrinorSceneManager.LoadSceneAsync(sceneBuildId);
        }
        else
        {
            // Runs at the end of "Trans-End" and undoes the blocker and visibility set by
            // ShowLevelLoadingEffect.
            raycastBlocker.SetActive(false);

            isSnowflakeVisible = false;
            sceneBuildId = -1;
        }
    }

    
}
