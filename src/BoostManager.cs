/*
 * Tracks how many of each boost the player owns, saves those counts, and runs the sequences that
 * hand out boosts when a level starts. Pre-level boosts the player picks are collected in
 * preLevelBoosts. LevelStarted chooses one of three coroutines: normal, Crown Rush or Neverland.
 * Each coroutine blocks touch input, awards the selected boosts one at a time with pauses between
 * them, then re-enables touch, raises BoostChanged and clears the selection. Counts live in
 * boostPurchased, which Check fills on first use through Initialize. AddBoost, SpendBoost and
 * BuyBoost change those counts and raise BoostChanged so listeners can refresh.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Google2u;
using ValbeNex;
using Welrinor;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using rowIds = Google2u.Localization.rowIds;

public class BoostManager : WelrinorSingleton<BoostManager>
{
    /// <summary>
    /// BuyBoostItemUI compares offer quantities against these two values; an unlocked boost offered
    /// in exactly this quantity is shown as free.
    /// </summary>
    public static int FREE_INGAME_BOOST_COUNT = 2;
    public static int FREE_PRELEVEL_BOOST_COUNT = 2;

    private const string PP_KEY = "ppKeyBoostPurchased";
    /// <summary>
    /// Starts as an empty delegate so it can be invoked without a null check even when nothing has
    /// subscribed.
    /// </summary>
    public static Action BoostChanged = () => { };
    /// <summary>
    /// Raised during the Crown Rush sequence for each powerup granted there. Arrow, ThunderBubble,
    /// Splash, Magic and Bomb raise it; PlusBalls does not.
    /// </summary>
    public static Action<BoostType> CrownRushPowerupAwarded = (a) => { };
    /// <summary>
    /// Owned count per boost type, stored as JSON under PP_KEY. After Initialize it holds a key for
    /// every BoostType value, so the indexer lookups elsewhere in this class rely on Initialize
    /// having run.
    /// </summary>
    public Dictionary<BoostType, int> boostPurchased;
    private int? unlockedBoostCount;
    /// <summary>
    /// Pre-level boosts chosen for the coming level. It is emptied at the end of each award
    /// coroutine, by ClearSelectedBooster, and by a toggle that switches between Neverland and
    /// non-Neverland boosts.
    /// </summary>
    private List<BoostType> preLevelBoosts = new List<BoostType>();
    /// <summary>
    /// The single selected boost granted for free. MarkPreLevelBoostUsed skips it, so it costs no
    /// stock. BoostType.None means no free boost is set.
    /// </summary>
    private BoostType freePreLevelBooster = BoostType.None;

    /// <summary>
    /// Awards the selected pre-level boosts in sorted order. Each boost waits before the next one
    /// starts, so only one boost animates at a time.
    /// </summary>
    private IEnumerator AwardPreLevelBoosters(float spawnDelay)
    {

        BoostType levelBooster = UnlockManager.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel());
        int index = 0;
        // These early exits leave touch and the selection as they are, because the closing steps
        // at the end of the method never run.
        if (!GameplayController.HasInstance || preLevelBoosts == null || !GameSceneController.HasInstance)
        {
            yield break;
        }
        GameplayController.Instance.IsGameTouchActive = false;
        if (preLevelBoosts.Count > 0)
        {
            // Sorting by enum value fixes the award order no matter what order the player picked
            // the boosts in.
            preLevelBoosts.Sort();
            yield return new WaitForSeconds(spawnDelay);
            while (index < preLevelBoosts.Count)
            {
                if (!GameplayController.HasInstance)
                {
                    yield break;
                }

                BoostType boost = preLevelBoosts[index];

                // The second argument is true only when this boost equals the one the current
                // level unlocks.
                BoostDialogUI.Instance.AwardBoost(boost, (levelBooster == boost));

                // Arrow waits a fixed 2.1 seconds. PlusBalls, ThunderBubble and Splash wait until
                // GameplayController reports the boost as applied, and PlusBalls then waits
                // another 0.5 seconds. Any other type moves on at once.
                if (boost == BoostType.Arrow)
                {
                    yield return new WaitForSeconds(2.1f);
                }
                else if (boost == BoostType.PlusBalls)
                {
                    yield return new WaitUntil(() => GameplayController.Instance.IsPreLvlBoostApplied(BoostType.PlusBalls));
                    yield return new WaitForSeconds(.5f);
                }
                else if (boost == BoostType.ThunderBubble)
                {
                    yield return new WaitUntil(() => GameplayController.Instance.IsPreLvlBoostApplied(BoostType.ThunderBubble));

                }
                else if (boost == BoostType.Splash)
                {
                    yield return new WaitUntil(() => GameplayController.Instance.IsPreLvlBoostApplied(BoostType.Splash));

                }

                index++;
            }
        }
        GameplayController.Instance.IsGameTouchActive = true;

        GameSceneController.Instance.ShowFreeBoostButton();
        BoostChanged();
        preLevelBoosts.Clear();
    }

    /// <summary>
    /// Neverland version of the award loop. Only Sheild (2 s pause) and DoubleCollectiable (1 s
    /// pause) are awarded; other selected types are skipped but still cleared at the end. There is
    /// no sort and no GameplayController existence check.
    /// </summary>
    private IEnumerator AwardNeverlandBoosters(float spawnDelay)
    {

        int index = 0;
        GameplayController.Instance.IsGameTouchActive = false;
        if (preLevelBoosts.Count > 0)
        {
            yield return new WaitForSeconds(spawnDelay);
            while (index < preLevelBoosts.Count)
            {
                BoostType boost = preLevelBoosts[index];
                if (boost == BoostType.Sheild)
                {
                    BoostDialogUI.Instance.AwardBoost(boost, false);
                    yield return new WaitForSeconds(2f);

                }
                else if (boost == BoostType.DoubleCollectiable)
                {
                    BoostDialogUI.Instance.AwardBoost(boost, false);
                    yield return new WaitForSeconds(1f);

                }
                index++;
            }
        }
        GameplayController.Instance.IsGameTouchActive = true;
        BoostChanged();
        preLevelBoosts.Clear();
    }

    /// <summary>
    /// Crown Rush version: shows the Crown Rush panel in place of the bottom panel and adds the
    /// event's pre-level boosts to the selection. It awards the selection as the normal path does,
    /// grants extra Magic and Bomb bubbles according to the event level, then restores the panels.
    /// </summary>
    private IEnumerator AwardCrownRushBoosters(float spawnDelay)
    {

        BoostType levelBooster = UnlockManager.Instance.ToUnlockBoost(GlobalData.GetCurrentLevel());
        int index = 0;
        GameplayController.Instance.IsGameTouchActive = false;
        GameSceneController.Instance.ShowBottomPanel(false, true);
        GameSceneController.Instance.ShowCrownRushPanel(true, true);
        List<BoostType> crownRushBoosters = CrownRushManager.Instance.GetBoostForCurrentLevel();
        if (crownRushBoosters != null && crownRushBoosters.Count > 0)
        {
            foreach (var item in crownRushBoosters)
            {
                // TogglePreLevelBoost is called only for boosts not yet selected, so it always
                // adds and never removes here. Adding can still clear the list when the Neverland
                // kind differs.
                if (item.IsPreLevelBoost() && !preLevelBoosts.Contains(item))
                {
                    TogglePreLevelBoost(item, true);
                }
            }
        }
        if (preLevelBoosts.Count > 0)
        {
            preLevelBoosts.Sort();
            yield return new WaitForSeconds(spawnDelay);
            while (index < preLevelBoosts.Count)
            {
                BoostType boost = preLevelBoosts[index];

                BoostDialogUI.Instance.AwardBoost(boost, (levelBooster == boost));

                if (boost == BoostType.Arrow)
                {
                    CrownRushPowerupAwarded(BoostType.Arrow);
                    yield return new WaitForSeconds(2.1f);
                }
                else if (boost == BoostType.PlusBalls)
                {
                    yield return new WaitUntil(() => GameplayController.Instance.IsPreLvlBoostApplied(BoostType.PlusBalls));
                    yield return new WaitForSeconds(.5f);
                }
                else if (boost == BoostType.ThunderBubble)
                {
                    CrownRushPowerupAwarded(BoostType.ThunderBubble);
                    yield return new WaitUntil(() => GameplayController.Instance.IsPreLvlBoostApplied(BoostType.ThunderBubble));

                }
                else if (boost == BoostType.Splash)
                {
                    CrownRushPowerupAwarded(BoostType.Splash);
                    yield return new WaitUntil(() => GameplayController.Instance.IsPreLvlBoostApplied(BoostType.Splash));

                }
              
                index++;
            }
        }
        // Event levels 2 and 3 add a Magic bubble. Levels 4 and 5 add Magic, wait 2 s, swap the
        // cannon bubbles, then add a Bomb. Any other level gets nothing extra.
        switch (CrownRushManager.Instance.GetCurrentLevel())
        {
            case 2:
            case 3:
                AwardMagicBubble();
                CrownRushPowerupAwarded(BoostType.Magic);
                yield return new WaitForSeconds(2f);
                break;
            case 4:
            case 5:
                AwardMagicBubble();
                CrownRushPowerupAwarded(BoostType.Magic);
                yield return new WaitForSeconds(2f);
                GameplayController.Instance.SwapCannonBubbles();
                AwardBomb();
                CrownRushPowerupAwarded(BoostType.Bomb);
                break;
        }
        yield return new WaitForSeconds(2f);
        GameSceneController.Instance.ShowCrownRushPanel(false, true);
        GameSceneController.Instance.ShowBottomPanel(true, true);
        GameplayController.Instance.IsGameTouchActive = true;
        BoostChanged();
        preLevelBoosts.Clear();
    }

    /// <summary>
    /// Adds one Magic to the stock with the IceRush reason, then presses its boost button through
    /// BoostDialogUI. AwardBomb does the same for Bomb.
    /// </summary>
    private void AwardMagicBubble()
    {
        AddBoost(BoostType.Magic, 1, reasonLabel: ReasonLabel.IceRush);
        BoostDialogUI.Instance.BoostButtonPressed(BoostType.Magic);
    }

    private void AwardBomb()
    {
        AddBoost(BoostType.Bomb, 1, reasonLabel: ReasonLabel.IceRush);
        BoostDialogUI.Instance.BoostButtonPressed(BoostType.Bomb);
    }



    /// <summary>
    /// Entry point when a level begins. The default spawnDelay of 0.25 s is the wait before the
    /// first boost is awarded.
    /// </summary>
    public void LevelStarted(float spawnDelay = 0.25f, bool isNormalLevel = true)
    {
        if (isNormalLevel)
        {
            // The Crown Rush sequence runs only when the event is live, its level is above 0, and
            // the current level is the highest unlocked one. Replaying an earlier level takes the
            // normal path.
            if (CrownRushManager.Instance.IsCrownRushLive() && CrownRushManager.Instance.GetCurrentLevel() > 0 && UnlockManager.Instance.MaxLevelUnlocked == GlobalData.GetCurrentLevel())
            {
                StartCoroutine(AwardCrownRushBoosters(spawnDelay));
                return;
            }
            StartCoroutine(AwardPreLevelBoosters(spawnDelay));
        }
        else
        {
            StartCoroutine(AwardNeverlandBoosters(spawnDelay));
        }
    }

    public bool IsAnyPreLevelBoostActivated()
    {
        if (preLevelBoosts == null)
        {
            return false;
        }
        return preLevelBoosts.Count > 0;
    }
    public bool IsPreLevelBoostActivated(BoostType boost)
    {
        if (!boost.IsPreLevelBoost())
        {
            WelrinorLog.Error("Asking me to activate boost : " + boost + " before level started..");
            return false;
        }
        return preLevelBoosts.Contains(boost);
    }

    /// <summary>
    /// Deselects the boost if it is already selected, otherwise selects it. The addBack parameter
    /// is not read. Non-pre-level types are logged and ignored.
    /// </summary>
    public void TogglePreLevelBoost(BoostType boost, bool addBack = true)
    {
        if (!boost.IsPreLevelBoost())
        {
            WelrinorLog.Error("Asking me to activate boost : " + boost + " before level started..");
            return;
        }

        if (preLevelBoosts.Contains(boost))
        {
            preLevelBoosts.Remove(boost);
        }
        else
        {
            bool containNeverlandBoost = false;
            preLevelBoosts.ForEach((x) =>
            {
                if (x.IsNeverlandBoost())
                {
                    containNeverlandBoost = true;
                };
            });
            // The XOR is true when the new boost's Neverland status differs from the list's, where
            // the list counts as Neverland if any entry is. The list is then cleared, so Neverland
            // and other pre-level boosts never stay selected together. Adding a Neverland boost to
            // an empty list clears nothing.
            bool verify = containNeverlandBoost ^ boost.IsNeverlandBoost();
            if (verify)
            {
                preLevelBoosts.Clear();
            }
            preLevelBoosts.Add(boost);
        }
        BoostChanged();
    }

    /// <summary>
    /// Loads the saved counts. A missing key or a null deserialization result starts an empty
    /// dictionary.
    /// </summary>
    public void Initialize()
    {
        boostPurchased = null;
        if (ObscuredPrefs.HasKey(PP_KEY))
        {
            boostPurchased = WelrinorJsonConvert.DeserializeObject<Dictionary<BoostType, int>>(ObscuredPrefs.GetString(PP_KEY));
        }
        if (boostPurchased == null)
        {
            boostPurchased = new Dictionary<BoostType, int>();
        }

        foreach (BoostType boostType in Enum.GetValues(typeof(BoostType)))
        {
            if (!boostPurchased.ContainsKey(boostType))
            {
                // Enum values missing from the saved data are added with 1 for Neverland boosts
                // and 0 for all others. Values added to BoostType later also get a key this way.
                boostPurchased.Add(boostType, boostType.IsNeverlandBoost() ? 1 : 0);
            }
        }
        BoostChanged();
        // Unsubscribing first keeps OnSceneLoaded registered once even if Initialize runs several
        // times.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    /// <summary>
    /// Scenes with build index 2 or 5 drop the current selection. Every scene load also stops this
    /// manager's coroutines, so any award sequence still running is cut off before its closing
    /// steps.
    /// </summary>
    void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        if (arg0.buildIndex == 2 || arg0.buildIndex == 5)
        {
            ClearSelectedBooster();
        }
        StopAllCoroutines();
    }

    protected override void Save()
    {
        base.Save();
        ObscuredPrefs.SetString(PP_KEY, JsonConvert.SerializeObject(boostPurchased));
    }

    /// <summary>
    /// Lazily initializes when boostPurchased is still null, so the public accessors work even if
    /// Initialize was never called.
    /// </summary>
    private void Check()
    {
        if (boostPurchased == null)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Gem price of one unit. Most are fixed here; the Neverland types come from
    /// AppConfig.BoostCost. Unknown types log an error and return 0.
    /// </summary>
    public int GetOrigCost(BoostType myBoost)
    {
        Check();
        switch (myBoost)
        {
            case BoostType.Bomb:
                return 35;
            case BoostType.Magic:
                return 35;
            case BoostType.Fireball:
                return 40;
            case BoostType.Snake:
                return 40;

            case BoostType.Arrow:
                return 35;
            case BoostType.Splash:
                return 35;
            case BoostType.PlusBalls:
                return 35;
            case BoostType.ThunderBubble:
                return 35;
            case BoostType.Freeze:
                return AppConfig.BoostCost.FREEZE;
            case BoostType.SuperBomb:
                return AppConfig.BoostCost.SUPER_BOMB;
            case BoostType.Parachute:
                return AppConfig.BoostCost.PARACHUTE;
            case BoostType.DoubleCollectiable:
                return AppConfig.BoostCost.DOUBLE_KEY;
            case BoostType.Sheild:
                return AppConfig.BoostCost.SHEILD;
            case BoostType.ThreeBubbles:
                return 35;
            case BoostType.PeekUp:
                return 25;
                        case BoostType.DoubleScore:
                return 35;
            default:
                WelrinorLog.Error("Asking cost for unknown boost: " + myBoost);
                return 0;
        }
    }

    public int GetBoostCount(BoostType myBoost)
    {
        Check();
        if (boostPurchased.ContainsKey(myBoost))
        {
            return boostPurchased[myBoost];
        }
        return 0;
    }

    public void AddBoost(BoostType boost, int quantity = 1, bool showToast = false, ReasonLabel reasonLabel = ReasonLabel.Unknown, bool playAudio = true)
    {
        Check();
        WelrinorGoogleAnalytics.Instance.SendEventHit("Boost", boost.ToString(), reasonLabel.ToString(), quantity);
        ValbeNexbaseAnalytics.SendBoostAddedHit(boost, reasonLabel.ToString(), quantity);
        // This indexer throws for a key that is not in the dictionary; Check/Initialize make sure
        // every BoostType value is present.
        boostPurchased[boost] += quantity;
        if (showToast)
        {
            // ThunderBubble adds silently, and types with no case log an error. PlusBalls passes 5
            // as an extra format argument.
            switch (boost)
            {

                case BoostType.Bomb:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_BOMB, quantity));
                    break;
                case BoostType.Magic:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_MAGIC, quantity));
                    break;
                case BoostType.Fireball:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_FIREBALL, quantity));
                    break;
                case BoostType.Snake:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_SNAKE, quantity));
                    break;

                case BoostType.Arrow:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_ARROW, quantity));
                    break;
                case BoostType.Splash:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_SPLASH_ADDED, quantity));
                    break;
                case BoostType.ThunderBubble:
                    break;
                case BoostType.PlusBalls:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_PLUS_BALLS, quantity, 5));
                    break;
                case BoostType.Freeze:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_FREEZE_ADDED, quantity));
                    break;
                case BoostType.SuperBomb:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_SUPER_BOMB_ADDED, quantity));
                    break;
                case BoostType.Parachute:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_PARACHUTE_ADDED, quantity));
                    break;
                case BoostType.DoubleCollectiable:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_DOUBLE_KEYS_ADDED, quantity));
                    break;
                case BoostType.Sheild:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_SHIELD_ADDED, quantity));
                    break;
                case BoostType.PeekUp:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_PEEK, quantity));
                    break;
                case BoostType.ThreeBubbles:
                    WelrinorToast.Instance.Show(TextStrings.GetFmt(rowIds.ID_ADDED_THREE_BUBBLE, quantity));
                    break;
                default:
                    Debug.LogError(boost + " : is not defined");
                    break;
            }
        }

        if (playAudio){
            BaseManager.Instance.CreatePlayAudioObject(BaseManager.GetInstance().sfxReward.boostAdded);
        }
        BoostChanged();
    }

    /// <summary>
    /// Spends gems and adds the boosts on success. It returns false, leaving counts unchanged, when
    /// the gems cannot be spent.
    /// </summary>
    public bool BuyBoost(BoostType boost, int quantity, int price)
    {
        Check();
        // A price of 0 is honoured only for unlocked boosts, which is how BuyBoostItemUI marks
        // free offers. Otherwise the full price is charged, e.g. 2 Bombs gives 2 × 35 = 70 gems.
        if (price == 0 && !boost.IsUnlocked(true))
        {
            WelrinorLog.Error("Price is zero");
            price = quantity * GetOrigCost(boost);
        }
        // The reason label is the boost name followed by "BoostBuy".
        if (ItemManager.Instance.TrySpendGems(price, boost + ReasonLabel.BoostBuy.ToString()))
        {
            AddBoost(boost, quantity, false, ReasonLabel.Purchased);   
            return true;
        }
        return false;
    }

    /// <summary>
    /// Takes one unit from stock. A zero count returns false with no change or event. The
    /// reasonLabel parameter is not read.
    /// </summary>
    public bool SpendBoost(BoostType boost, string reasonLabel = "Unknown")
    {
        Check();
        if (boostPurchased[boost] > 0)
        {
            WelrinorLog.Info("Awarding boost: " + boost);
            boostPurchased[boost]--;
            ValbeNexbaseAnalytics.SendBoostSpendHit(boost, GlobalData.GetCurrentLevel());
            BoostChanged();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses up one unit of every selected pre-level boost except the free one, then clears the free
    /// marker. The selection list itself is left as it is.
    /// </summary>
    public void MarkPreLevelBoostUsed()
    {
        if (preLevelBoosts.Count > 0)
        {
            preLevelBoosts.ForEach(
                (boostType) =>
                {
                    if (freePreLevelBooster != boostType)
                    {
                        SpendBoost(boostType);
                    }
                });
        }
        freePreLevelBooster = BoostType.None;
    }

    /// <summary>
    /// Adds a free boost to the selection and marks it as the free one. A type that is already
    /// selected is ignored and keeps its current paid or free status. Only one free boost is
    /// tracked, and BoostChanged is not raised.
    /// </summary>
    public void AddFreeAwardedBoost(BoostType freeBoostType)
    {
        if (preLevelBoosts.Contains(freeBoostType))
        {
            return;
        }

        preLevelBoosts.Add(freeBoostType);
        freePreLevelBooster = freeBoostType;
    }

    public void ClearSelectedBooster()
    {
        if (preLevelBoosts.Count <= 0)
        {
            return;
        }
        preLevelBoosts.Clear();
        freePreLevelBooster = BoostType.None;
    }

    /// <summary>
    /// Removes from the selection every boost whose Neverland status does not match the flag: true
    /// keeps only Neverland boosts, false keeps only the rest. A removed free boost also clears
    /// freePreLevelBooster.
    /// </summary>
    public void CheckForValidBoost(bool checkForNeverlandboost)
    {
        int totalSize = preLevelBoosts.Count;
        int indexCounter = 0;
        for (int i = 0; i < totalSize; i++)
        {
            // indexCounter moves only past kept entries, so a removal never skips the next one.
            // For [A, N, B] with flag true, where only N is Neverland, A and B are removed and [N]
            // remains.
            bool valid = (checkForNeverlandboost ^ preLevelBoosts[indexCounter].IsNeverlandBoost());
            if (valid)
            {
                BoostType boostType = preLevelBoosts[indexCounter];
                preLevelBoosts.RemoveAt(indexCounter);
                if (freePreLevelBooster == boostType)
                {
                    freePreLevelBooster = BoostType.None;
                }
            }
            else
            {
                indexCounter++;
            }
        }
    }

    /// <summary>
    /// Use this if someone needs only inGameBoosters
    /// </summary>
    /// <returns>True if there is atleast one booster ease</returns>
    public bool HasInGameBoosts()
    {
        // Returns false only when Bomb, Magic, Fireball and Snake are all zero.
        return (boostPurchased[BoostType.Bomb] == 0 && boostPurchased[BoostType.Magic] == 0 && boostPurchased[BoostType.Fireball] == 0 && boostPurchased[BoostType.Snake] == 0) ? false : true;
    }

    public bool HavePreLevelBoosts()
    {
       // Same check for the four pre-level types: Arrow, PlusBalls, Splash and ThunderBubble.
       return (boostPurchased[BoostType.Arrow] == 0 && boostPurchased[BoostType.PlusBalls] == 0 && boostPurchased[BoostType.Splash] == 0 && boostPurchased[BoostType.ThunderBubble] == 0) ? false : true;
    }

    /// <returns>True if there is atleat one neverlandBooster</returns>
    public bool HaveNeverlandBoosts()
    {
        return (boostPurchased[BoostType.Freeze] == 0 && boostPurchased[BoostType.Parachute] == 0 && boostPurchased[BoostType.SuperBomb] == 0 && boostPurchased[BoostType.Sheild] == 0 && boostPurchased[BoostType.DoubleCollectiable] == 0) ? false : true;
    }

    /// <summary>
    /// Filters the caller's list in place, then shuffles and picks one, so the passed list is
    /// changed. It drops types that are not unlocked and active, pre-level boosts already selected,
    /// and gameplay boosts whose ball is already loaded. An empty result returns BoostType.None.
    /// </summary>
    public BoostType GetRandomBoost(List<BoostType> boosterList)
    {
        // Walking from the end lets RemoveAt delete entries without shifting the ones still to be
        // checked.
        for (int i = boosterList.Count - 1; i >= 0; i--)
        {
            if (
                !boosterList[i].IsUnlockAndActive() || 
                (boosterList[i].IsPreLevelBoost() && IsPreLevelBoostActivated(boosterList[i])) ||
                (boosterList[i].IsGameplayBoost() && GameplayController.HasInstance && GameplayController.Instance.HasLoadedBoostBall(BubbleIds.GetBoostBubbleId(boosterList[i])))
                )
            {
                boosterList.RemoveAt(i);
            }
        }
        if (boosterList.Count > 0)
        {
            boosterList.Shuffle();
            return WelrinorRandom.pickRandom(boosterList);
        }
        return BoostType.None;
    }

    /// <summary>
    /// True only while the type is both the free marker and still in the selection.
    /// </summary>
    public bool IsFreeBoost(BoostType boostType)
    {
        return (freePreLevelBooster == boostType) && preLevelBoosts.Contains(boostType);
    }
}
