/*
 * Animates reward items flying from a start point to their counters and credits each one to
 * GiftManager when its flight ends. Every giving path first records the gifts in pendingRewards,
 * raises isAwardingGift and shows the layover. The arrival callback then awards the gift, drops it
 * from the list and, through Awarded, schedules the top and booster bars to hide and may request
 * an ad. pendingRewards is written to ObscuredPrefs on Save and read back in Awake, so
 * AwardPendingGifts can replay gifts whose flight never finished. The sequenced, burst and tourney
 * paths each decide when the layover and busy flag clear for their batch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Welrinor;
using UnityEngine;

public class GiftUI : WelrinorSingletonScene<GiftUI>
{
    /// <summary>
    /// Prefabs cloned once per gift. Each must carry a MoveMe component and a WelrinorAudioSource
    /// component, because the spawn code reads both.
    /// </summary>
    public GameObject gemMover;
    public GameObject lifeMover;
    public GameObject bombMover;
    public GameObject colorfulMover;
    public GameObject arrowMover;
    public GameObject fireballMover;
    public GameObject snakeMover;
    /// <summary>
    /// Flies to lifeDestination, since infinite life has no destination of its own.
    /// </summary>
    public GameObject infiniteLifeGift;
    public GameObject ticketMover;
    public GameObject freezeMover;
    public GameObject parachuteMover;
    public GameObject superbombMover;
    public GameObject sheildMover;
    public GameObject doubleKeysMover;

    /// <summary>
    /// End points handed to each MoveMe as its destination; ToSpawn pairs each one with its prefab.
    /// </summary>
    public Transform gemDestination;
    public Transform lifeDestination;
    public Transform bombDestination;
    public Transform colorfulDestination;
    public Transform arrowDestination;
    public Transform fireballDestination;
    public Transform snakeDestination;
    public Transform freezeDestination;
    public Transform parachuteDestination;
    public Transform superbombDestination;
    public Transform sheildDestination;
    public Transform doubleKeysDestination;
    public Transform ticketDestination;
    /// <summary>
    /// Staging point: the highlight path stops gifts at its position, and the burst path lays out
    /// its grid in its local space.
    /// </summary>
    public Transform highLightDest;

    /// <summary>
    /// Booster bar for the five in-level boosters; giftNeverlandBoostUI serves the other five boost
    /// types.
    /// </summary>
    public TweenMe giftBoostUI;
    public TweenMe giftNeverlandBoostUI;
    /// <summary>
    /// Shown while gifts are in flight; it is hidden in Awarded or when a sequence finishes.
    /// </summary>
    public GameObject layover;
    public TopBar giftTopBar;

    /// <summary>
    /// The bars opened by the current batch. Awarded closes these, so they must be set before any
    /// arrival callback runs.
    /// </summary>
    private TweenMe bottomUI;
    private TopBar topUI;

    /// <summary>
    /// Flight time in seconds, given to every mover.
    /// </summary>
    public const float TRAVEL_TIME = 0.734f;
    /// <summary>
    /// Spacing in world units between gifts fanned out by GiveGifts.
    /// </summary>
    private const float GIFT_X_DELTA = 1.25f;
    /// <summary>
    /// Spacing between cells of the burst grid, in highLightDest local units.
    /// </summary>
    private const float GIFT_GRID_DELTA = 250f;

    private const string PP_KEY_PENDING_GIFTS = "GiftUI.PendingGifts";

    private bool isAwardingGift = false;

    /// <summary>
    /// Gifts whose flight has started but not landed. They are serialized on Save so they can be
    /// awarded again after a restart.
    /// </summary>
    private List<GiftManager.GiftReward> pendingRewards = new List<GiftManager.GiftReward>();

    /// <summary>
    /// True until the first booster of a tourney batch opens the booster bar; reset when the
    /// batch's last reward is set up.
    /// </summary>
    private bool isFirstTourneyReward = true;
    /// <summary>
    /// Prefix of a per-reason PlayerPrefs flag; the reason label is appended to it.
    /// </summary>
    private const string FIRST_GIFT_GIVEN_KEY = "GiftUI.FIRST_GIFT_GIVEN_KEY";

    private void Awake()
    {
        base.Awake();
        layover.SetActive(false);

        // A stored list replaces the empty default; a missing or empty entry keeps the default.
        ReadPendingGifts();
    }

    public bool IsNotAwardingGift()
    {
        return !isAwardingGift;
    }

    /// <summary>
    /// Replays gifts left in pendingRewards and returns true if any were found. The list is copied
    /// and cleared first because GiveGift adds each gift back while it is in flight.
    /// </summary>
    public bool AwardPendingGifts()
    {
        if (pendingRewards != null && pendingRewards.Count > 0)
        {
            WelrinorLog.Warn("User have pending gifts: " + pendingRewards.ToWelrinorString());

            var backup = new List<GiftManager.GiftReward>(pendingRewards);
            pendingRewards.Clear();
            GiveGifts(backup);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Launches all gifts at once, fanned out horizontally around this object. Example with four
    /// gifts: xMultiplier runs 0, -1, 1, -2, so the offsets are 0, -1.25, 1.25 and -2.5 units. Only
    /// the first call gets showUi true, and that value lands in GiveGift's giftSound parameter, so
    /// only the first mover plays its sound.
    /// </summary>
    public void GiveGifts(List<GiftManager.GiftReward> myGiftsList)
    {
        var showUi = true;
        for (var i = 0; i < myGiftsList.Count; i++)
        {
            var xMultiplier = (i + 1) / 2;
            if (i % 2 != 0) xMultiplier = -xMultiplier;
            GiftManager.GiftReward gift = myGiftsList[i];
            GiveGift(gift, this.transform.position + xMultiplier * GIFT_X_DELTA * Vector3.right, null, false,
                showUi);
            showUi = false;
        }
    }

    /// <summary>
    /// Queues gifts one after another through the coroutine. The layover and busy flag clear only
    /// after every gift in the list has landed.
    /// </summary>
    public void GiveGiftsInSequence(List<GiftManager.GiftReward> myGiftsList, Vector3? initialPos, bool highLight,
        float? delayInSeq, Action onAwarded)
    {
        AddGiftToPending(myGiftsList);
        isAwardingGift = true;
        layover.SetActive(true);

        StartCoroutine(_GiveGiftsInSequence(myGiftsList, initialPos, highLight, delayInSeq, onAwarded));
    }

    /// <summary>
    /// The five in-level boosters, which are shown on giftBoostUI.
    /// </summary>
    private bool IsGiftBooster(GiftManager.GiftType giftType)
    {
        return giftType == GiftManager.GiftType.ARROW ||
               giftType == GiftManager.GiftType.BOMB ||
               giftType == GiftManager.GiftType.COLORFUL ||
               giftType == GiftManager.GiftType.FIREBALL ||
               giftType == GiftManager.GiftType.SNAKE;
    }

    /// <summary>
    /// Types shown on the top bar.
    /// </summary>
    private bool IsGiftLifeOrCoin(GiftManager.GiftType giftType)
    {
        return giftType == GiftManager.GiftType.GEMS ||
               giftType == GiftManager.GiftType.LIFE ||
               giftType == GiftManager.GiftType.INFINITE_LIFE;
    }

    /// <summary>
    /// Types shown on giftNeverlandBoostUI. NEVERLAND_TICKET belongs to none of these groups, so it
    /// opens no bar.
    /// </summary>
    private bool IsGiftNeverlandBoost(GiftManager.GiftType giftType)
    {
        return giftType == GiftManager.GiftType.PARACHUTE ||
               giftType == GiftManager.GiftType.SUPER_BOMB ||
               giftType == GiftManager.GiftType.FREEZE ||
               giftType == GiftManager.GiftType.DOUBLE_KEY ||
               giftType == GiftManager.GiftType.SHEILD;
    }

    private bool IsGiftsContainsBooster(List<GiftManager.GiftReward> giftRewards)
    {
        for (var i = 0; i < giftRewards.Count; i++)
        {
            if (IsGiftBooster(giftRewards[i].type))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True if any gift belongs to the top-bar group from IsGiftLifeOrCoin.
    /// </summary>
    private bool IsGiftsContainsBoosterLifeOrCoin(List<GiftManager.GiftReward> giftRewards)
    {
        for (var i = 0; i < giftRewards.Count; i++)
        {
            if (IsGiftLifeOrCoin(giftRewards[i].type))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Lays count cells out in centred horizontal rows and stacks the rows GIFT_GRID_DELTA apart. A
    /// row holds up to three cells for five or six gifts and up to four otherwise. yPos becomes the
    /// x coordinate and xPos the y. Example, count 5: two rows of up to three. The first row sits
    /// at x -250, 0 and 250 with y -125. Then rows1 drops to 2, and the second row sits at x -125
    /// and 125 with y 125.
    /// </summary>
    private List<Vector3> GetHighLightPosition(int count)
    {
        var positions = new List<Vector3>(count);
        var rows = (count > 4 && count < 7) ? 3 : 4;
        var rows1 = Mathf.Min(rows, count);
        var columns = Mathf.CeilToInt((float) count / rows1);
        const float increaseLoop = 1f;

        // Integer division plus a half-step centres even counts: four per row starts yPos at -1.5,
        // giving -375, -125, 125 and 375.
        float xPos = -(columns / 2) + (columns % 2 == 0 ? 0.5f : 0f);
        float yPos = -(rows1 / 2) + (rows1 % 2 == 0 ? 0.5f : 0f);

        float i_temp = 0;
        for (var i = 0; i < count; i++)
        {
            if (i_temp >= rows1)
            {
                // The last row holds only the remaining gifts and is re-centred for that count.
                rows1 = Mathf.Min(rows1, count - i);
                yPos = -(rows1 / 2) + (rows1 % 2 == 0 ? 0.5f : 0f);
                xPos += increaseLoop;
                i_temp = 0;
            }

            positions.Add(new Vector3(yPos * GIFT_GRID_DELTA, xPos * GIFT_GRID_DELTA, 0));
            yPos += increaseLoop;
            i_temp++;
        }

        return positions;
    }

    /// <summary>
    /// Spawns every gift together. Each flies to its grid cell around highLightDest, and once the
    /// last gift in the list reaches its cell, all movers fly on to their counters. The bars open
    /// only at that moment, and OnAwarded fires when the last gift in the list lands.
    /// </summary>
    public void GiveGiftInBurst(List<GiftManager.GiftReward> myGiftsList, Vector3? initialPos, Action OnAwarded)
    {
        AddGiftToPending(myGiftsList);
        isAwardingGift = true;
        layover.SetActive(true);

        var giftPos = GetHighLightPosition(myGiftsList.Count);
        var showTopUI = IsGiftsContainsBoosterLifeOrCoin(myGiftsList);
        var showBottomUI = IsGiftsContainsBooster(myGiftsList);

        // Set before any mover starts, because Awarded and the release callback read these fields.
        topUI = giftTopBar;
        bottomUI = giftBoostUI;

        Action<GiftManager.GiftReward, bool> onMoveReach = (gift, isLastGift) =>
        {
            // Unity's equality treats a destroyed object as null. If this GiftUI is torn down
            // mid-flight, the award is skipped and the gift stays in pendingRewards.
            if (this != null)
            {
                WelrinorSingleton<GiftManager>.Instance.AwardGiftImmediately(gift);
                RemoveGiftFromPending(gift);
                // seqGift is false, so each landing hides the layover and clears the busy flag.
                Awarded(showTopUI, showBottomUI, gift.reason, false, false);
                if (OnAwarded != null && isLastGift)
                    OnAwarded();
            }
        };

        var giftMovers = new List<MoveMe>(myGiftsList.Count);
        for (var i = 0; i < myGiftsList.Count; i++)
        {
            // Declared per iteration, so each callback captures its own gift, flag and grid slot.
            var isLastGift = i == myGiftsList.Count - 1;
            var gift = myGiftsList[i];
            Transform finalDestination = null;
            var toSpawn = ToSpawn(gift, ref finalDestination);
            // An unknown type has no mover, and its grid cell at index i stays unused.
            if (toSpawn != null)
            {
                var mover = GetGiftMover(toSpawn, TRAVEL_TIME, initialPos, finalDestination);
                var pos = giftPos[i];
                giftMovers.Add(mover);
                mover.SetupItem(gift.GetRewardText(),
                    () => { onMoveReach(gift, isLastGift); },
                    false,
                    () =>
                    {
                        mover.MoveItemToSecondaryPoint(highLightDest.TransformPoint(pos), 0.8f, false,
                            () =>
                            {
                                // Only the last gift's arrival at its cell opens the bars and
                                // sends every mover on to its destination.
                                if (isLastGift)
                                {
                                    if (showTopUI)
                                    {
                                        topUI.ShowGift();
                                    }

                                    if (showBottomUI)
                                    {
                                        bottomUI.Show();
                                    }

                                    for (var j = 0; j < giftMovers.Count; j++)
                                    {
                                        giftMovers[j].MoveItemToDestination(false);
                                    }
                                }
                            }, LeanTweenType.easeOutCubic);
                    });
            }
        }
    }

    /// <summary>
    /// Counts landings in completed rather than relying on loop order, because in delayed mode
    /// several gifts can be in flight at once. Every gift goes through _GiveGift with seqGift and
    /// highLight set to true. As a result, Awarded leaves the layover up, and the bars open from
    /// the highlight callback.
    /// </summary>
    private IEnumerator _GiveGiftsInSequence(List<GiftManager.GiftReward> myGiftsList, Vector3? initialPos,
        bool highLight, float? delayInSeq, Action onAwarded)
    {
        var index = 0;
        var completed = 0;

        Action<bool> onSeqComplete = delayed =>
        {
            completed++;
            if (completed == myGiftsList.Count)
            {
                isAwardingGift = false;
                layover.SetActive(false);
                if (onAwarded != null)
                {
                    onAwarded();
                }
            }
        };

        // With a delay, a gift starts every delayInSeq seconds whether or not earlier ones have
        // landed. Without a delay, each gift waits for the previous one to land.
        if (delayInSeq != null)
        {
            while (index < myGiftsList.Count)
            {
                var gift = myGiftsList[index];
                _GiveGift(gift, initialPos, () => { onSeqComplete(true); }, false, true, true, true);
                yield return new WaitForSeconds(delayInSeq.Value);
                index++;
            }
        }
        else
        {
            index = 0;
            while (index < myGiftsList.Count)
            {
                var gift = myGiftsList[index];

                var isGiftAwarded = false;
                _GiveGift(gift, initialPos, () =>
                {
                    isGiftAwarded = true;
                    onSeqComplete(false);
                }, false, true, true, true);
                // isGiftAwarded is a fresh local on each pass, so the wait ends only when this
                // gift's own callback runs.
                yield return new WaitUntil(() => isGiftAwarded);
                index++;
            }
        }
    }

    /// <summary>
    /// True until a GEMS gift with this reason has been given; the flag is stored separately for
    /// each reason label.
    /// </summary>
    public static bool IsFirstGift(ReasonLabel reasonLabel)
    {
        return !WelrinorPlayerPrefs.GetBool(FIRST_GIFT_GIVEN_KEY + reasonLabel, false);
    }

    /// <summary>
    /// Single-gift entry point; Awarded clears the layover and busy flag when the gift lands.
    /// </summary>
    public void GiveGift(GiftManager.GiftReward mygift, Vector3? initialPos = null, Action onAwarded = null,
        bool unscaledTime = false, bool giftSound = true)
    {
        WelrinorLog.Info("Awarding: " + mygift.ToString());
        isAwardingGift = true;

        AddGiftToPending(mygift);
        _GiveGift(mygift, initialPos, onAwarded, unscaledTime, giftSound);
        layover.SetActive(true);
    }

    /// <summary>
    /// Maps a gift type to its prefab and sets finalDestination through the ref. Unknown types log
    /// an error, return null and leave finalDestination untouched.
    /// </summary>
    public GameObject ToSpawn(GiftManager.GiftReward mygift, ref Transform finalDestination)
    {
        GameObject toSpawn;
        switch (mygift.type)
        {
            case GiftManager.GiftType.GEMS:
                toSpawn = gemMover;
                finalDestination = gemDestination;
                break;
            case GiftManager.GiftType.LIFE:
                toSpawn = lifeMover;
                finalDestination = lifeDestination;
                break;
            case GiftManager.GiftType.BOMB:
                toSpawn = bombMover;
                finalDestination = bombDestination;
                break;
            case GiftManager.GiftType.COLORFUL:
                toSpawn = colorfulMover;
                finalDestination = colorfulDestination;
                break;
            case GiftManager.GiftType.ARROW:
                toSpawn = arrowMover;
                finalDestination = arrowDestination;
                break;
            case GiftManager.GiftType.FIREBALL:
                toSpawn = fireballMover;
                finalDestination = fireballDestination;
                break;
            case GiftManager.GiftType.SNAKE:
                toSpawn = snakeMover;
                finalDestination = snakeDestination;
                break;
            case GiftManager.GiftType.FREEZE:
                toSpawn = freezeMover;
                finalDestination = freezeDestination;
                break;
            case GiftManager.GiftType.PARACHUTE:
                toSpawn = parachuteMover;
                finalDestination = parachuteDestination;
                break;
            case GiftManager.GiftType.SUPER_BOMB:
                toSpawn = superbombMover;
                finalDestination = superbombDestination;
                break;
            case GiftManager.GiftType.SHEILD:
                toSpawn = sheildMover;
                finalDestination = sheildDestination;
                break;
            case GiftManager.GiftType.DOUBLE_KEY:
                toSpawn = doubleKeysMover;
                finalDestination = doubleKeysDestination;
                break;
            case GiftManager.GiftType.NEVERLAND_TICKET:
                toSpawn = ticketMover;
                finalDestination = ticketDestination;
                break;
            case GiftManager.GiftType.INFINITE_LIFE:
                toSpawn = infiniteLifeGift;
                finalDestination = lifeDestination;
                break;
            default:
                WelrinorLog.Error("Invalid gift: " + mygift.ToString());
                return null;
        }

        return toSpawn;
    }

    /// <summary>
    /// Clones the prefab under this object with worldPositionStays false. If initialPos is given,
    /// it then overrides the clone's world position, with z forced to 0.
    /// </summary>
    public MoveMe GetGiftMover(GameObject toSpawn, float travelTime, Vector3? initialPos, Transform finalDestination)
    {
        var spawned = Instantiate(toSpawn);
        var mover = spawned.GetComponent<MoveMe>();
        mover.destination = finalDestination;
        mover.transform.SetParent(transform, false);
        mover.travelTime = travelTime;

        if (initialPos != null)
        {
            spawned.transform.position = new Vector3(initialPos.Value.x, initialPos.Value.y, 0);
        }

        return mover;
    }

    /// <summary>
    /// Shared single-gift flow: marks the first GEMS gift per reason, picks the bars, spawns the
    /// mover and, on landing, awards the gift, unlists it and calls Awarded. seqGift shortens the
    /// bar hide delay from 1.5 to 0.75 seconds and keeps the layover up. highLight sends the mover
    /// via highLightDest and defers opening the bars to the Show callback.
    /// </summary>
    private void _GiveGift(GiftManager.GiftReward mygift, Vector3? initialPos = null, Action onAwarded = null,
        bool unscaledTime = false, bool giftSound = true, bool seqGift = false, bool highLight = false)
    {
        if (IsFirstGift(mygift.reason) && mygift.type == GiftManager.GiftType.GEMS)
        {
            WelrinorPlayerPrefs.SetBool(FIRST_GIFT_GIVEN_KEY + mygift.reason, true);
        }

        Transform finalDestination = null;
        var toSpawn = ToSpawn(mygift, ref finalDestination);

        if (toSpawn == null)
        {
            return;
        }

        var isGiftTop = IsGiftLifeOrCoin(mygift.type);
        var isGiftBoost = IsGiftBooster(mygift.type) || IsGiftNeverlandBoost(mygift.type);

        // For non-boost gifts bottomUI keeps its previous value, which is harmless because Awarded
        // only touches it when isGiftBoost is true.
        if (isGiftBoost)
        {
            bottomUI = IsGiftBooster(mygift.type) ? giftBoostUI : giftNeverlandBoostUI;
        }

        topUI = giftTopBar;

        if (!highLight)
        {
            if (isGiftTop)
            {
                topUI.ShowGift();
            }

            if (isGiftBoost)
            {
                bottomUI.Show();
            }
        }

        Action onMoveReach = () =>
        {
            if (this != null)
            {
                WelrinorSingleton<GiftManager>.Instance.AwardGiftImmediately(mygift);
                RemoveGiftFromPending(mygift);
                Awarded(isGiftTop, isGiftBoost, mygift.reason, unscaledTime, seqGift, seqGift ? 0.75f : 1.5f);

                if (onAwarded != null)
                    onAwarded();
            }
        };

        var mover = GetGiftMover(toSpawn, TRAVEL_TIME, initialPos, finalDestination);
        // A muted mover still flies; only its sound is switched off.
        mover.GetComponent<WelrinorAudioSource>().enabled = giftSound;

        if (highLight)
        {
            mover.Show(mygift.GetRewardText(), highLightDest.position, 0.7f, () =>
            {
                if (isGiftTop)
                {
                    topUI.ShowGift();
                }

                if (isGiftBoost)
                {
                    bottomUI.Show();
                }
            }, onMoveReach, unscaledTime);
        }
        else
        {
            mover.Show(mygift.GetRewardText(), onMoveReach, unscaledTime);
        }
    }

    /// <summary>
    /// Tourney variant: rewards in a batch share one booster bar, which only the first booster
    /// opens. Only the batch's last reward closes the bars, clears the layover and calls onAwarded.
    /// Earlier rewards are awarded and unlisted on landing without touching the UI, and their
    /// onAwarded is never called. The ToSpawn mapping is repeated inline so each type can also set
    /// which bar it opens.
    /// </summary>
    public void GiveGift(GiftManager.GiftReward mygift, bool isTourneyReward, bool isLastTourneyReward,
        Vector3? initialPos = null, Action onAwarded = null, bool unscaledTime = false, bool giftSound = true)
    {
        WelrinorLog.Info("Awarding: " + mygift.ToString());
        isAwardingGift = true;

        AddGiftToPending(mygift);

        if (IsFirstGift(mygift.reason) && mygift.type == GiftManager.GiftType.GEMS)
        {
            WelrinorPlayerPrefs.SetBool(FIRST_GIFT_GIVEN_KEY + mygift.reason, true);
        }

        GameObject toSpawn = null;
        Transform finalDestination = null;
        var shouldCloseTopGiftUI = false;
        var shouldCloseBoosterUI = false;

        // Defaults; the five boost types of the second group switch bottomUI to
        // giftNeverlandBoostUI.
        bottomUI = giftBoostUI;
        topUI = giftTopBar;

        switch (mygift.type)
        {
            case GiftManager.GiftType.GEMS:
                toSpawn = gemMover;
                finalDestination = gemDestination;
                shouldCloseTopGiftUI = true;
                topUI = giftTopBar;
                break;
            case GiftManager.GiftType.LIFE:
                toSpawn = lifeMover;
                finalDestination = lifeDestination;
                shouldCloseTopGiftUI = true;
                topUI = giftTopBar;
                break;
            case GiftManager.GiftType.BOMB:
                toSpawn = bombMover;
                finalDestination = bombDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.COLORFUL:
                toSpawn = colorfulMover;
                finalDestination = colorfulDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.ARROW:
                toSpawn = arrowMover;
                finalDestination = arrowDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.FIREBALL:
                toSpawn = fireballMover;
                finalDestination = fireballDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.SNAKE:
                toSpawn = snakeMover;
                finalDestination = snakeDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.FREEZE:
                bottomUI = giftNeverlandBoostUI;
                toSpawn = freezeMover;
                finalDestination = freezeDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.PARACHUTE:
                bottomUI = giftNeverlandBoostUI;
                toSpawn = parachuteMover;
                finalDestination = parachuteDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.SUPER_BOMB:
                bottomUI = giftNeverlandBoostUI;
                toSpawn = superbombMover;
                finalDestination = superbombDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.SHEILD:
                bottomUI = giftNeverlandBoostUI;
                toSpawn = sheildMover;
                finalDestination = sheildDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.DOUBLE_KEY:
                bottomUI = giftNeverlandBoostUI;
                toSpawn = doubleKeysMover;
                finalDestination = doubleKeysDestination;
                shouldCloseBoosterUI = true;
                break;
            case GiftManager.GiftType.NEVERLAND_TICKET:
                toSpawn = ticketMover;
                finalDestination = ticketDestination;
                break;
            case GiftManager.GiftType.INFINITE_LIFE:
                toSpawn = infiniteLifeGift;
                finalDestination = lifeDestination;
                shouldCloseTopGiftUI = true;
                topUI = giftTopBar;
                break;
            default:
                WelrinorLog.Error("Invalid gift: " + mygift.ToString());
                return;
        }

        if (shouldCloseTopGiftUI)
        {
            topUI.ShowGift();
        }

        if (shouldCloseBoosterUI)
        {
            // Once the first booster has opened the bar, later boosters in the batch leave it as
            // it is.
            if (isFirstTourneyReward)
            {
                bottomUI.Show();
                isFirstTourneyReward = false;
            }
        }

        Action OnMoveReach;
        if (isLastTourneyReward)
        {
            OnMoveReach = () =>
            {
                if (this != null)
                {
                    WelrinorSingleton<GiftManager>.Instance.AwardGiftImmediately(mygift);
                    RemoveGiftFromPending(mygift);
                    // Both bars are scheduled to close whether or not this batch opened them.
                    Awarded(true, true, mygift.reason, unscaledTime);

                    if (onAwarded != null)
                        onAwarded();
                }
            };
            // Reset when the last reward is set up, not when it lands, so the next batch can open
            // the bar again.
            isFirstTourneyReward = true;
        }
        else
        {
            OnMoveReach = () =>
            {
                if (this != null)
                {
                    WelrinorSingleton<GiftManager>.Instance.AwardGiftImmediately(mygift);
                    RemoveGiftFromPending(mygift);
                }
            };
        }

        // Same spawn steps as GetGiftMover, except that the audio toggle is read from the spawned
        // object.
        var spawned = Instantiate(toSpawn);
        spawned.GetComponent<WelrinorAudioSource>().enabled = giftSound;
        var mover = spawned.GetComponent<MoveMe>();
        mover.destination = finalDestination;
        mover.transform.SetParent(this.transform, false);
        mover.travelTime = TRAVEL_TIME;

        if (initialPos != null)
        {
            spawned.transform.position =
                new Vector3(initialPos.Value.x, initialPos.Value.y, 0);
        }

        mover.Show(mygift.GetRewardText(), OnMoveReach, unscaledTime);
        layover.SetActive(true);
    }

    /// <summary>
    /// Schedules the given bars to reset after uiHideDelta seconds. For three gift reasons it also
    /// requests an ad with a one-second delay. Unless part of a sequence, it then hides the layover
    /// and clears the busy flag. The delayed calls are bound to the bars' objects and, when
    /// unscaledTime is true, use LeanTween's estimated real time, so a zero timeScale does not
    /// stall them.
    /// </summary>
    private void Awarded(bool closeTopGiftUI, bool closeBoostUI, ReasonLabel reason, bool unscaledTime = true,
        bool seqGift = false, float uiHideDelta = 1.5f)
    {
        if (closeTopGiftUI)
        {
            LeanTween.delayedCall(topUI.gameObject, uiHideDelta, () => { topUI.Reset(); })
                .setUseEstimatedTime(unscaledTime);
        }

        if (closeBoostUI)
        {
            LeanTween.delayedCall(bottomUI.gameObject, uiHideDelta, () => { bottomUI.CloseDisable(); })
                .setUseEstimatedTime(unscaledTime);
        }

        var showAdDelay = 1f;

        if (reason == ReasonLabel.SpinWheelGift)
        {
            WelrinorSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.SPIN_WHEEL, showAdDelay);
        }
        else if (reason == ReasonLabel.QuestGift)
        {
            WelrinorSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.QUEST_COMPLETE, showAdDelay);
        }
        else if (reason == ReasonLabel.LocalGift)
        {
            WelrinorSingleton<AdvLocationManager>.Instance.ShowAd(AdLocation.LOCAL_GIFT, showAdDelay);
        }

        if (!seqGift)
        {
            layover.SetActive(false);
            isAwardingGift = false;
        }
    }

    /// <summary>
    /// Skips a gift that Contains already finds, so a gift already in the list is not added twice.
    /// </summary>
    private void AddGiftToPending(GiftManager.GiftReward mygift)
    {
        if (!pendingRewards.Contains(mygift))
        {
            pendingRewards.Add(mygift);
        }
    }

    private void AddGiftToPending(List<GiftManager.GiftReward> myGifts)
    {
        foreach (var giftReward in myGifts)
        {
            AddGiftToPending(giftReward);
        }
    }

    /// <summary>
    /// Looks the gift up by Id. If no gift matches, it logs the gift and the whole list and removes
    /// nothing.
    /// </summary>
    private void RemoveGiftFromPending(GiftManager.GiftReward myGift)
    {
        if (pendingRewards.Any(x => x.Id == myGift.Id))
        {
            pendingRewards.Remove(myGift);
        }
        else
        {
            WelrinorLog.Error("RemoveGiftFromPending gift does not exist: " + myGift + " [in] " +
                         pendingRewards.ToWelrinorString());
        }
    }

    /// <summary>
    /// Stores the whole list as JSON under PP_KEY_PENDING_GIFTS.
    /// </summary>
    protected override void Save()
    {
        base.Save();
        WelrinorLog.Info("GiftUI: Saving pending gifts: " + pendingRewards.ToWelrinorString());
        ObscuredPrefs.SetString(PP_KEY_PENDING_GIFTS, WelrinorJsonConvert.Serialize(pendingRewards));
    }

    /// <summary>
    /// Leaves the list unchanged when nothing is stored, and replaces JSON that deserializes to
    /// null with an empty list.
    /// </summary>
    private void ReadPendingGifts()
    {
        var pendingGiftsString = ObscuredPrefs.GetString(PP_KEY_PENDING_GIFTS);
        if (!string.IsNullOrEmpty(pendingGiftsString))
        {
            pendingRewards = WelrinorJsonConvert.Deserialize<List<GiftManager.GiftReward>>(pendingGiftsString);

            if (pendingRewards == null)
            {
                WelrinorLog.Error("User Setting is null");
                pendingRewards = new List<GiftManager.GiftReward>();
            }
        }
    }

    /// <summary>
    /// topUI is assigned only by the giving methods, so call these only after one of those methods
    /// has run.
    /// </summary>
    public void ShowTopBar()
    {
        topUI.ShowGift();
    }

    public void HideTopBar()
    {
        topUI.Reset();
    }
}
