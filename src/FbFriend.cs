/*
 * Drives one leaderboard button that shows a single target friend, their photo, and their score or
 * name. OnEnable checks whether leaderboard entries or invitable Facebook friends exist. Refresh
 * then picks a target: the last non-invitable LevelScoreList entry whose score beats the live
 * score; failing that, a random invitable friend; failing that, the player's own photo. Update
 * calls Refresh again once the live score passes the chosen target, so the button climbs during
 * play. A click logs in, invites or pokes the target, or pauses the game when no target is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

public class FbFriend : WelrinorButtonBase
{
    public Image photo;
    public WelrinorText score;
    public WelrinorText myName;
    public GameSceneController gameSceneController;

    /// <summary>
    /// Computed once per OnEnable from either data source; it gates both the first Refresh and
    /// every Update check.
    /// </summary>
    bool IsEnabled;

    /// <summary>
    /// Index of the chosen target in LevelScoreList, or -1 when no entry beats the score; GetWin
    /// bounds-checks it before use.
    /// </summary>
    private int winIndex;
    /// <summary>
    /// Score to beat. With 0, Update never refreshes. With long.MaxValue, Update never refreshes
    /// either, because Score cannot exceed it.
    /// </summary>
    private long winTargetScore;
    private string invitableToken;
    private string fbFriendId;

    /// <summary>
    /// Last texture and fallback name passed to TweenSprite, kept so the same fade is not repeated.
    /// </summary>
    private Texture2D prevText2D;
    private string prevFallback;

    public int Score
    {
        get { return gameController.currentScore;}
    }

    GameplayController gameController { get { return WelrinorSingletonScene<GameplayController>.Instance; } }

    void OnEnable()
    {
        base.OnEnable();
        SetScore("");

        IsEnabled = WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.HasInstance
                    && WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.IsInitialized
                    && WelrinorSingletonSafe<MogasLBCanvas>.HasInstance
                    && WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList.Count > 0;

        IsEnabled = IsEnabled || WelrinorSingleton<WelrinorSPFacebook>.HasInstance
                              && WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends != null
                              && WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends.Count > 0;

        // Clearing the cache lets TweenSprite fade in again a texture that was shown before the
        // button was disabled.
        photo.overrideSprite = null;
        prevText2D = null;
        prevFallback = null;

        if (!IsEnabled)
        {
            return;
        }
        Refresh();
    }

    void Update()
    {
        if (!IsEnabled)
        {
            return;
        }

        // Example: with a target of 500, the frame in which Score reaches 501 triggers Refresh,
        // which picks the next entry above 501.
        if (winTargetScore > 0 && Score > winTargetScore)
        {
            Refresh();
        }  
    }

    protected override void OnClick()
    {
        base.OnClick();

        // Each click does exactly one thing, checked in order: log in, then invite, then poke,
        // then pause.
        if (!WelrinorSingleton<FacebookManager>.Instance.IsLoggedIn)
        {
            WelrinorSingleton<FacebookManager>.Instance.Login();
        }
        else if (!string.IsNullOrEmpty(invitableToken))
        {
            WelrinorSingleton<FbAppRequestManager>.Instance.SendInvite(invitableToken);
            Refresh();
        }
        else if (!string.IsNullOrEmpty(fbFriendId))
        {
            WelrinorSingleton<FbAppRequestManager>.Instance.Poke(fbFriendId);
            Refresh();
        }
        else
        {
            // there is none left.
            gameSceneController.PauseGame(true);
        }
    }

    private void Refresh()
    {
        if (myName != null) myName.Set("");
        SetScore("");

        // Scans backwards from the end and stops at the first non-invitable entry scoring above
        // Score, so winIndex is the highest such index. Example: scores [900, 400, 200] with Score
        // 300 give index 1. If nothing matches, the loop exits at -1.
        int index = WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList.Count - 1;
        for (; index >= 0; index--)
        {
            if (!WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList[index].IsInvitable &&
                WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList[index].Score > Score)
            {
                break;
            }
        }
        winIndex = index;

        // Resets the target first so that a branch which sets nothing leaves no stale token or id
        // for OnClick.
        winTargetScore = 0;
        invitableToken = null;
        fbFriendId = null;

        MogasLBFriend winner = GetWin();
        if (winner != null)
        {
            winTargetScore = winner.Score;
            if (winner.IsInvitable)
            {
                SetScore("");
                if (winner.IsFbUser())
                {
                    invitableToken = winner.GetFbId();
                }
            }
            else
            {
                SetScore(winner.Score.ToString());
                if (winner.IsFbUser())
                {
                    fbFriendId = winner.GetFbId();
                }
            }
            // Passes the winner's name as the fallback label in case the loaded texture is
            // invalid.
            winner.LoadPhoto((res) =>
            {
                TweenSprite(photo, res, winner.Name);
            });
        }
        else if (WelrinorSingleton<WelrinorSPFacebook>.HasInstance
          && WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends != null
          && WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriends.Count > 0)
        {
            // The random pick stays until the next re-enable or click, because Update cannot pass
            // long.MaxValue.
            winTargetScore = long.MaxValue;
            SetScore("");

            // Stores the picked friend's Id as the invite token that OnClick sends.
            FB_UserInfo invitableFriend = WelrinorRandom.pickRandom(WelrinorSingleton<WelrinorSPFacebook>.Instance.WelrinorInvitableFriendsList, 10);
            invitableToken = invitableFriend.Id;
            WelrinorSingleton<WelrinorSPFacebook>.Instance.LoadFbUserPhoto(invitableFriend, (res) =>
            {
                TweenSprite(photo, res, invitableFriend.Name);
            });
        }
        else if (WelrinorSingletonSafe<MogasLBCanvas>.HasInstance && WelrinorSingletonSafe<MogasLBCanvas>.Instance.MyPhoto != null)
        {
            winTargetScore = long.MaxValue;
            SetScore("");
            TweenSprite(photo, WelrinorSingletonSafe<MogasLBCanvas>.Instance.MyPhoto);
            invitableToken = null;
        }
    }

    void TweenSprite(Image toSet, Texture2D photo, string fallbackName = "" ) {
        // Returns early on a null texture, or when the texture and name are the same pair as last
        // time.
        if (photo == null || (prevText2D == photo && prevFallback==fallbackName)) return;
        if (myName != null) myName.Set("");

        prevText2D = photo;
        prevFallback = fallbackName;
        // Fades to 10% alpha over 0.4s, then swaps in the sprite (or clears it and shows the
        // fallback name if the texture is invalid), then fades back to full alpha over 0.6s.
        TweenAlpha(toSet, 0.1f, 0.4f, () => {
            if (WelrinorSingleton<DownloadImage>.Instance.IsValidTex2D(photo))
            {
                toSet.sprite = WelrinorUILib.SpriteFromTexture2d(photo);
            }
            else
            {
                toSet.sprite = null;
                if (myName != null) myName.Set(fallbackName);
            }
            
            TweenAlpha(toSet, 1.0f, 0.6f, null);
        });
    }

    void TweenAlpha(Image toTween, float dest, float time, System.Action onComplete = null) {
        // In Unity, `this == null` is true for a destroyed component, so a callback that arrives
        // after destruction does nothing.
        if (this == null || toTween == null) return;
        var rt = toTween.GetComponent<RectTransform>();
        // With no RectTransform no tween runs, but the continuation is still called at once so the
        // sprite swap happens.
        if (rt == null) { 
            if(onComplete != null){
                onComplete();
            }
            return;
        }
        // Ignoring time scale keeps the fade moving while Time.timeScale is 0.
        LeanTween.alpha(rt, dest, time).setIgnoreTimeScale(true).setOnComplete(() => {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    private MogasLBFriend GetWin()
    {
        if (0 <= winIndex && winIndex < WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList.Count)
        {
            return WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList[winIndex];
        }
        return null;
    }

    private MogasLBFriend GetLose()
    {
        int loseIndex = winIndex + 1;
        if (0 <= loseIndex && loseIndex < WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList.Count)
        {
            return WelrinorSingletonSafe<MogasLBCanvas>.Instance.LevelScoreList[loseIndex];
        }
        return null;
    }

    private void SetScore(string scoreTxt)
    {
        // Null or empty text hides the label rather than showing a blank one.
        if (string.IsNullOrEmpty(scoreTxt))
        {
            score.gameObject.SetActive(false);
        }
        else
        {
            score.gameObject.SetActive(true);
            score.Set(scoreTxt);
        }

    }

}
