/*
 * Picks the gameplay background and music for the current level's region and applies them shortly
 * after the object is enabled. OnEnable resolves the view index, and Activate loads the background
 * sprite from asset bundles into all three top renderers and starts the matching music clip. The
 * list of views comes from ViewManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

public class LevelThemeManager : MonoBehaviour
{
    public SpriteRenderer[] topBgs;
    public SpriteRenderer[] walls;


    const string DEFAULT_BG = "upper-beach";
    const string DEFAULT_PIPE = "upper-beach-pipe";
    const string DEFAULT_CLIP = "Farm12";

    Color gray = new Color(0.1f, 0.1f, 0.1f, 0.6f);
    Color black = new Color(0.1f, 0.1f, 0.1f, 1f);
    Color white = Color.white;
    Color blue = Color.blue;

    public GameViewLoop[] views
    {
        get
        {
            return WelrinorSingletonSafe<ViewManager>.Instance.gameViewsLoop;
        }
    }

    void OnEnable()
    {
        // A negative region is logged and replaced with the first view. In test builds any view
        // may be chosen at random.
        int i = WelrinorSingleton<UnlockManager>.Instance.GetMyRegion(GlobalData.GetCurrentLevel());

        if (i < 0)
        {
            WelrinorLog.Error("Invalid Index: " + i + " for level : " + GlobalData.GetCurrentLevel());
            i = 0;
        }

        if (AppConfig.TEST)
		{
            i = Random.Range(0, views.Length);
        }

        //Themes are render inside DelayCall, to avoid the background flash seen during loading
        DelayCall(0.01f, () => {
            Activate(i);
        });
    }

    /// <summary>
    /// A negative index falls back to the default background from ResourceLoader and returns before
    /// the music is touched. Larger indexes wrap, so with 5 views index 7 picks view 2.
    /// </summary>
    public void Activate(int index)
    {
        if (index < 0)
        {
            WelrinorLog.Error("Invalid index to activate: " + index);
            topBgs[0].sprite = WelrinorSingleton<ResourceLoader>.Instance.GetSprite(DEFAULT_BG);
            topBgs[1].sprite = WelrinorSingleton<ResourceLoader>.Instance.GetSprite(DEFAULT_BG);
            topBgs[2].sprite = WelrinorSingleton<ResourceLoader>.Instance.GetSprite(DEFAULT_BG);
            return;
        }

        GameViewLoop view = views[index % views.Length];
        if (string.IsNullOrEmpty(view.bgSprite))
        {
            WelrinorLog.Error("Top bg name is empty: " + index);
            // Writes the default back into the shared view entry, so later activations of this
            // view use it without logging again.
            view.bgSprite = DEFAULT_BG;
        }

        if (string.IsNullOrEmpty(view.bgMusic))
        {
            WelrinorLog.Error("Top bg clip name is empty: " + index);
            view.bgMusic = DEFAULT_CLIP;
        }

        // A failure while loading the background is only logged, so the music still starts.
        try
        {
            topBgs[0].sprite = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameBg(view.bgSprite);
			topBgs[1].sprite = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameBg(view.bgSprite);
			topBgs[2].sprite = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameBg(view.bgSprite);
        }
        catch (System.Exception ex)
        {
            WelrinorLog.Error(ex.Message);
        }

        AudioClip clip = WelrinorSingleton<WelrinorAssetBundleManager>.Instance.GetGameMusic(view.bgMusic);
        WelrinorSingletonSafe<BgMusicManager>.Instance.PlayGameClip(clip);
    }

    public void Set(Sprite top, Sprite bottom, Sprite pipe)
    {
        topBgs[0].sprite = top;
		topBgs[1].sprite = top;
		topBgs[2].sprite = top;
    }

    void DelayCall(float delay, System.Action onComplete)
    {
        StartCoroutine(_DelayCall(delay, onComplete));
    }

    /// <summary>
    /// Waits the given seconds in scaled time before running the callback. The coroutine stops if
    /// this object is deactivated first.
    /// </summary>
    System.Collections.IEnumerator _DelayCall(float delay, System.Action onComplete)
    {
        yield return new WaitForSeconds(delay);

        onComplete();
    }
}
