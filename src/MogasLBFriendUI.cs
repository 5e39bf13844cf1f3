/*
 * Fills one leaderboard row from a MogasLBFriend and handles taps on it. Initialize sets the score
 * text, name, level star, frame, crown, own-row animation and link-friend styling, each only when
 * its UI reference is assigned. It also starts a photo load that falls back to showing the name.
 * FriendClicked reads the user that Initialize stored, so Initialize must run first. A tap invites
 * or pokes a Facebook friend or asks for friend permission, and grants the referral gem gift to
 * link friends.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Google2u;
using Facebook.Unity;
using Welrinor.Dalmelix.API;

public class MogasLBFriendUI : MonoBehaviour
{
    public Image photo;
    public Image crown;
    public FriendFrame frame;
    public WelrinorText scoreText;
    public TruncateName nameText;
    public TruncateName alternatePhotoText;
    public LBStar star;
    public GameObject ropeObj;
    public Image FriendIconFrame, FriendItemBG;
    public Sprite LinkFriendFrame, FriendFrame,LinkFriendBG,FriendBG;
    
    public GameObject ReferalGift;
    
    public bool animateMyself;

    /// <summary>
    /// Row data captured by Initialize and read again by FriendClicked.
    /// </summary>
    private MogasLBFriend user;
    private long score;

    public void Initialize(MogasLBFriend user)
    {
        this.user = user;

        Debug.Log(WelrinorJsonConvert.Serialize(user));
        if (scoreText != null)
        {
            // Starts blank, so a non-invitable user with score 0 shows nothing. Invitable users
            // get the localized greeting; others get their formatted score.
            scoreText.Set("");
            if (this.user.IsInvitable)
                scoreText.Set(TextStrings.Get(Localization.rowIds.ID_HELLO));
            else if (!this.user.IsInvitable && user.Score > 0)
                scoreText.Set(WelrinorStringLib.getNumberString(user.Score));
        }
        if (nameText != null)
            nameText.SetText(user.Name);
        if (alternatePhotoText != null)
            alternatePhotoText.SetText("");

        if (star != null)
        {
            star.Reset();
            // Invitable users get the invite star with no text; others get the leaderboard star
            // labelled with their max level.
            if (this.user.IsInvitable)
                star.Set(WelrinorSingletonSafe<SpriteLoader>.Instance.others.invitableStar, "");
            else
                star.Set(WelrinorSingletonSafe<SpriteLoader>.Instance.others.leaderboardStar,
                    WelrinorStringLib.getNumberString(user.GetMaxLevel()));
        }

        // Skipped while Dalmelix is not connected. The level shown is the score manager's
        // max-level score for this user id, cast to int.
        if (frame != null && WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.IsConnected)
        {
            frame.Reset();
            if (this.user.IsInvitable)
                frame.SetInvitable();
            else
                frame.SetLevel((int) WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.ScoreManager.GetUserMaxLevelScore(user.UserId));
        }
        if (crown != null)
        {
            // The crown shows only for the top ranker. Its sprite is replaced only when the sprite
            // loader supplies one; otherwise the existing sprite stays.
            crown.gameObject.SetActive(this.user.IsTopRanker);
            if (this.user.IsTopRanker && WelrinorSingletonSafe<SpriteLoader>.Instance.others.winnerCrown != null)
            {
                crown.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.others.winnerCrown;
            }
        }
        if (photo != null)
        {
            // A RandomImage shows a placeholder while the photo loads. It is disabled before the
            // downloaded sprite is applied.
            var randomize = photo.GetComponent<RandomImage>();
            if (randomize != null)
            {
                randomize.enabled = true;
                randomize.SetNow();
            }

            user.LoadPhoto((result) =>
            {
                // Drops the result if the row was destroyed before the photo arrived.
                if (this == null)
                    return;
                if (WelrinorSingleton<DownloadImage>.Instance.IsValidTex2D(result))
                {
                    if (randomize != null)
                    {
                        randomize.enabled = false;
                    }
                    photo.sprite = WelrinorUILib.SpriteFromTexture2d(result);
                }
                else
                {
                    // An invalid texture leaves the placeholder in place and writes the user's
                    // name over it.
                    if (alternatePhotoText != null)
                        alternatePhotoText.SetText(user.Name);
                }
            });
        }

        if (animateMyself)
        {
            var anim = photo.GetComponent<Animator>();
            if (anim != null)
            {
                // The animator runs only on the row belonging to the signed-in Dalmelix user.
                anim.enabled = animateMyself && this.user.UserId == WelrinorSingleton<Welrinor.Dalmelix.Dalmelix>.Instance.UserId;
            }
        }
        Debug.Log("Reached here");
        // Link-friend styling runs only when the manager exists and all three references are
        // assigned. The gift badge starts hidden.
        if (WelrinorSingleton<DalmelixLinkFriendsManager>.HasInstance && FriendIconFrame!=null && FriendItemBG!=null && ReferalGift!=null)
        {
            ReferalGift.SetActive(false);
            Debug.Log("mogas link frined initialized");
            // Link friends get the link frame, the link background and an avatar picked by
            // PhotoUrl. The gift badge appears only while CanRewardGift is true for this user.
            if (user.SocialId == DalmelixLinkFriendsManager.LINK_FRIEND_SOCIAL_ID)
            {
                FriendIconFrame.sprite = LinkFriendFrame;
                FriendItemBG.sprite = LinkFriendBG;
                photo.sprite = WelrinorSingletonSafe<SpriteLoader>.Instance.GetAvtaar(user.PhotoUrl);
                if (WelrinorSingleton<DalmelixLinkFriendsManager>.HasInstance && WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.CanRewardGift(user.UserId))
                {
                    ReferalGift.SetActive(true);
                }
            }
            else
            {
                FriendItemBG.sprite = FriendBG;
                FriendIconFrame.sprite = this.FriendFrame;
                ReferalGift.gameObject.SetActive(false);
            }
        }
    }

    public void FriendClicked()
    {
        // A Facebook id means a Facebook friend: invitable ones get an invite, the rest get a poke
        // carrying the sharing text.
        string fbId = user.GetFbId();
        if (!string.IsNullOrEmpty(fbId))
        {
            WelrinorLog.Info("clicked fb friend: " + user.Name);
            if (user.IsInvitable)
                WelrinorSingleton<FbAppRequestManager>.Instance.SendInvite(fbId);
            else
                WelrinorSingleton<FbAppRequestManager>.Instance.Poke(fbId, Communicator.GetSharingText());
        }
        else
        {
            if (!WelrinorSingleton<FacebookManager>.Instance.HasGrantedFriendsPermissions)
            {
                // if user doesn't have friend access, require it
                WelrinorSingleton<FacebookManager>.Instance.LoginWithFriendsPermission();
            }
            else
            {
                // Friend permission is already granted but there is no Facebook id, so the tap is
                // only logged.
                WelrinorLog.Warn("Not fb user: " + user.SocialId + "  ,  " + user.UserId);
            }
        }
        
        // Runs whatever the Facebook branch did. A claimable link friend yields 10 gems with the
        // referral-invite reason, and the id is then recorded in the rewarded list.
        if (user.SocialId == DalmelixLinkFriendsManager.LINK_FRIEND_SOCIAL_ID && WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.CanRewardGift(user.UserId))
        {
            WelrinorSingleton<GiftManager>.Instance.GiveGift(new GiftManager.GiftReward(GiftManager.GiftType.GEMS, 10, ReasonLabel.FriendReferal_Invite),null);
            WelrinorSingleton<DalmelixLinkFriendsManager>.Instance.AddToRewardedList(user.UserId);
        }
        // The gift badge is hidden after every tap.
        if (ReferalGift != null)
            ReferalGift.SetActive(false);
    }
}
