/*
 * Builds gift rewards and delivers them to the player's stores. The random pickers fill a list in
 * which each gift type appears as many times as its weight, then draw one entry from that list.
 * Each delivery method uses the same rule: if a GiftUI scene singleton exists and Time.timeScale
 * is exactly 1, the gifts go to GiftUI. Otherwise they are applied at once through
 * AwardGiftImmediately, and any onAwarded callback runs right after. The parameterless GiftReward
 * and the single-type GiftReward constructor both default to quantity 1 and ReasonLabel.Unknown.
 */
using UnityEngine;
using Welrinor;
using System;
using System.Collections.Generic;
using OKMediator;

public class GiftManager : WelrinorSingleton<GiftManager>
{
    #region Data Strucutres
    /// <summary>
    /// Numeric values are set explicitly, so reordering members does not change them. JACKPOT and
    /// UNKNOWN have no case in GetGiftIcon or AwardGiftImmediately, so they reach the default
    /// branches there.
    /// </summary>
    public enum GiftType
    {
        JACKPOT = 0,
        GEMS = 1,
        LIFE = 2,
        BOMB = 3,
        COLORFUL = 4,
        ARROW = 6,
        FIREBALL = 9,
        SNAKE = 10,
        NEVERLAND_TICKET = 12,
        FREEZE = 14,
        SUPER_BOMB = 15,
        PARACHUTE = 16,
        SHEILD = 17,
        DOUBLE_KEY = 18,
        INFINITE_LIFE = 19,
        UNKNOWN = 100,
    }

    /// <summary>
    /// One reward: a type, a quantity and the reason passed on to the stores. Every instance gets a
    /// fresh GUID Id, so two rewards with equal type and quantity still differ by Id.
    /// </summary>
    public class GiftReward
    {
        public string Id;
        public GiftType type;
        public int quantity;
        public ReasonLabel reason;

        /// <summary>
        /// Chains to GiftType.UNKNOWN with quantity 1 and ReasonLabel.Unknown.
        /// </summary>
        public GiftReward() : this(GiftType.UNKNOWN) { }
        public GiftReward(GiftType type) : this(type, 1, ReasonLabel.Unknown) { }
        public GiftReward(GiftType type, int quantity, ReasonLabel reason)
        {
            Id = System.Guid.NewGuid().ToString();
            this.type = type;
            this.quantity = quantity;
            this.reason = reason;
        }

        public override string ToString()
        {
            // For example, a bomb reward of 3 prints as [BOMB:3:reason], with the reason shown
            // through its own ToString.
            return string.Format("[{0}:{1}:{2}]", type.ToString(), quantity, reason);
        }

        public string GetRewardText()
        {
            // The label is the quantity only when it exceeds 1, for example GEMS with 25 gives
            // "25". A quantity of 1 or less gives an empty string, and INFINITE_LIFE gives an
            // empty string for any quantity.
            if(quantity > 1 && type != GiftType.INFINITE_LIFE)
                return quantity + "";

            return string.Empty; ;
        }

        public bool IsSameValue(GiftReward gift)
        {
            // Compares type and quantity only, ignoring Id and reason. Passing null throws a
            // NullReferenceException.
            return type == gift.type && quantity == gift.quantity;
        }
    }
    #endregion

    #region Public functions

    /// <summary>
    /// Boost-like gifts take their icon from GetBoostIconSprite with the matching BoostType:
    /// COLORFUL maps to Magic and DOUBLE_KEY maps to DoubleCollectiable. GEMS, LIFE,
    /// NEVERLAND_TICKET and INFINITE_LIFE use fixed sprite fields.
    /// </summary>
    public Sprite GetGiftIcon(GiftType type)
    {
        switch(type)
        {
            case GiftType.ARROW:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Arrow);
            case GiftType.BOMB:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Bomb);
            case GiftType.COLORFUL:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Magic);
            case GiftType.FIREBALL:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Fireball);
            case GiftType.SNAKE:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Snake);
            case GiftType.GEMS:
                return SpriteLoader.Instance.others.bonusLevelCoin;
            case GiftType.LIFE:
                return SpriteLoader.Instance.itemSprites.life;
            case GiftType.FREEZE:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Freeze);
            case GiftType.PARACHUTE:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Parachute);
            case GiftType.SUPER_BOMB:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.SuperBomb);
            case GiftType.SHEILD:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.Sheild);
            case GiftType.DOUBLE_KEY:
                return SpriteLoader.Instance.GetBoostIconSprite(BoostType.DoubleCollectiable);
            case GiftType.NEVERLAND_TICKET:
                return SpriteLoader.Instance.others.neverlandTicketIcon;
            case GiftType.INFINITE_LIFE:
                return SpriteLoader.Instance.others.bubbleHeart;
            default:
                // Reached by JACKPOT, UNKNOWN and any unlisted value: the error is logged and a
                // fallback icon is returned instead of null.
                WelrinorLog.Error("GiftManager.GetGiftIcon: Unknown gift Icon : " + type);
                return SpriteLoader.Instance.others.adminGift;
        }
    }

    /// <summary>
    /// Weighted pick that returns a GiftReward with quantity 1 and reason Unknown. Example: all
    /// five boosts are unlocked, the player holds 4 arrows and plenty of the rest, and lives are
    /// not full. That gives ARROW 3, BOMB, COLORFUL, FIREBALL and SNAKE 2 each, LIFE 5 and GEMS 12,
    /// so 28 entries, of which 12 are GEMS.
    /// </summary>
    public GiftReward GetRandomGift(bool includeJackpot = false,bool includeCoins = true,bool includeLife = true, bool includeInfiniteLife = false)
    {
        List<GiftType> list = new List<GiftType>();

        //INSERT RANDOMIZED LIST WITH WEIGHTS --------
        if (UnlockManager.Instance.IsUnlocked(BoostType.Arrow))
        {
            // Base weight is 2, raised to 3 while the player holds 5 or fewer of this boost, so
            // scarce boosts come up more often.
            int count = 2;
            if (BoostManager.Instance.GetBoostCount(BoostType.Arrow) <= 5)
                count++;
            list.AddN(GiftType.ARROW, count);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Bomb))
        {
            int count = 2;
            if (BoostManager.Instance.GetBoostCount(BoostType.Bomb) <= 5)
                count++;
            list.AddN(GiftType.BOMB, count);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Magic))
        {
            int count = 2;
            if (BoostManager.Instance.GetBoostCount(BoostType.Magic) <= 5)
                count++;
            list.AddN(GiftType.COLORFUL, count);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Fireball))
        {
            int count = 2;
            // Fireball and snake use a lower scarcity threshold of 3 instead of 5.
            if (BoostManager.Instance.GetBoostCount(BoostType.Fireball) <= 3)
                count++;
            list.AddN(GiftType.FIREBALL, count);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Snake))
        {
            int count = 2;
            if (BoostManager.Instance.GetBoostCount(BoostType.Snake) <= 3)
                count++;
            list.AddN(GiftType.SNAKE, count);
        }

        // Lives are offered only when the caller allows them and the life store is not already
        // full.
        if (includeLife && !ItemManager.Instance.IsLifeFull())
            list.AddN(GiftType.LIFE, 5);

        // GEMS is also added when nothing else qualified, so the list is never empty when the draw
        // is made, even with includeCoins false.
        if (includeCoins || (list.Count == 0))
            list.AddN(GiftType.GEMS, 12);

        // JACKPOT and INFINITE_LIFE get a single entry each, the smallest weight in the list.
        if (includeJackpot)
            list.Add(GiftType.JACKPOT);

        if (includeInfiniteLife)
            list.Add(GiftType.INFINITE_LIFE);
        //---------------------------------

        

        return new GiftReward(WelrinorRandom.pickRandom(list));
    }

    /// <summary>
    /// Unlike the overload above, every unlocked boost gets the same caller-given weightage
    /// whatever the player holds, while LIFE stays at 5 and GEMS at 12. Example: weightage 4 with
    /// three boosts unlocked and lives full gives 12 boost entries plus 12 GEMS.
    /// </summary>
    public GiftReward GetRandomGift(int weightage, bool includeJackpot = false, bool includeCoins = true, bool includeLife = true, bool includeInfiniteLife = false)
    {
        List<GiftType> list = new List<GiftType>();

        //INSERT RANDOMIZED LIST WITH WEIGHTS --------
        if (UnlockManager.Instance.IsUnlocked(BoostType.Arrow))
        {
            list.AddN(GiftType.ARROW, weightage);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Bomb))
        {
            list.AddN(GiftType.BOMB, weightage);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Magic))
        {
            list.AddN(GiftType.COLORFUL, weightage);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Fireball))
        {
            list.AddN(GiftType.FIREBALL, weightage);
        }

        if (UnlockManager.Instance.IsUnlocked(BoostType.Snake))
        {
            list.AddN(GiftType.SNAKE, weightage);
        }

        if (includeLife && !ItemManager.Instance.IsLifeFull())
            list.AddN(GiftType.LIFE, 5);

        if (includeCoins || (list.Count == 0))
            list.AddN(GiftType.GEMS, 12);

        if (includeJackpot)
            list.Add(GiftType.JACKPOT);

        if (includeInfiniteLife)
            list.Add(GiftType.INFINITE_LIFE);
        //-------------------------------

        

        return new GiftReward(WelrinorRandom.pickRandom(list));
    }
    /// <summary>
    /// Draws from five types with 4 entries each, so each has the same share. It ignores unlock
    /// state, and the quantity and reason are passed into the reward unchanged.
    /// </summary>
    public GiftReward GetNeverlandReward(int quantity = 1, ReasonLabel reasonLabel = ReasonLabel.Unknown)
    {
        List<GiftType> list = new List<GiftType>();

        list.AddN(GiftType.FREEZE,4);
        list.AddN(GiftType.SUPER_BOMB, 4);
        list.AddN(GiftType.PARACHUTE, 4);
        list.AddN(GiftType.SHEILD, 4);
        list.AddN(GiftType.DOUBLE_KEY, 4);

        return new GiftReward(WelrinorRandom.pickRandom(list), quantity, reasonLabel);
    }

    /// <summary>
    /// The exact comparison with 1 means any paused or slowed time scale skips GiftUI, and the
    /// gifts are applied directly in list order. This overload takes no callback.
    /// </summary>
    public void GiveGifts(List<GiftReward> myGiftsList)
    {
        if (WelrinorSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1)
        {
            WelrinorSingletonScene<GiftUI>.Instance.GiveGifts(myGiftsList);
        }
        else
        {
            foreach (GiftReward myGift in myGiftsList)
                AwardGiftImmediately(myGift);
        }
    }

    /// <summary>
    /// The initialPos value only matters when GiftUI handles the gift.
    /// </summary>
    public void AddGems(int gems,  ReasonLabel label,Vector3? initialPos = null) {
        GiveGift(new GiftReward(GiftType.GEMS, gems, label),initialPos);
    }

    /// <summary>
    /// No start position is passed, so GiftUI receives a null position.
    /// </summary>
    public void AddLife(int life, ReasonLabel label)
    {
        GiveGift(new GiftReward(GiftType.LIFE, life, label));
    }

    /// <summary>
    /// On the direct path onAwarded runs synchronously after the store update. On the GiftUI path
    /// the callback is handed over, and GiftUI decides when it runs.
    /// </summary>
    public void GiveGift(GiftReward mygift, Vector3? initialPos = null, Action onAwarded = null)
    {
        if (WelrinorSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1)
        {
            WelrinorSingletonScene<GiftUI>.Instance.GiveGift(mygift, initialPos, onAwarded);
        }
        else
        {
            AwardGiftImmediately(mygift);
            if (onAwarded != null)
            {
                onAwarded();
            }
        }
    }

    /// <summary>
    /// The highLight and delayInSeq values reach only GiftUI. The direct path ignores them, awards
    /// every gift in order, then calls onAwarded once after the last one.
    /// </summary>
    public void GiveGiftInSequence(List<GiftReward> myGiftsList,Vector3? initialPos, bool highLight = false, float? delayInSeq = null, Action onAwarded = null)
    {
        if (WelrinorSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1)
        {
            WelrinorSingletonScene<GiftUI>.Instance.GiveGiftsInSequence(myGiftsList, initialPos, highLight, delayInSeq, onAwarded);
        }
        else
        {
            foreach (GiftReward myGift in myGiftsList)
                AwardGiftImmediately(myGift);
            if (onAwarded != null)
            {
                onAwarded();
            }
        }
    }

    //When in burst where did the item come from...
    public void GiveGiftsInBurst(List<GiftReward> myGiftsList,Vector3? initialPos, Action onAwarded = null) {
        // The start position is used only by GiftUI. The direct path awards each gift and calls
        // onAwarded once at the end.
        if(WelrinorSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1) {
            WelrinorSingletonScene<GiftUI>.Instance.GiveGiftInBurst(myGiftsList,initialPos,onAwarded);
        } else {
            foreach(GiftReward myGift in myGiftsList)
                AwardGiftImmediately(myGift);
            if(onAwarded != null)
                onAwarded();
        }
    }

    /// <summary>
    /// The tournament flags are forwarded only to GiftUI. Without it, this behaves like the plain
    /// GiveGift.
    /// </summary>
    public void GiveGift(GiftReward mygift, bool isTourneyReward, bool isLastReward, Vector3? initialPos = null, Action onAwarded = null)
    {
        if (WelrinorSingletonScene<GiftUI>.HasInstance && Time.timeScale == 1)
        {
            WelrinorSingletonScene<GiftUI>.Instance.GiveGift(mygift, isTourneyReward, isLastReward, initialPos, onAwarded);
        }
        else
        {
            AwardGiftImmediately(mygift);
            if (onAwarded != null)
            {
                onAwarded();
            }
        }
    }

    /// <summary>
    /// Applies one reward directly to its store. Boost types go to BoostManager.AddBoost with the
    /// mapped BoostType and fixed false and true flags. LIFE, NEVERLAND_TICKET and INFINITE_LIFE do
    /// not pass the reason on. For INFINITE_LIFE, the quantity is handed to SetInfinite as its
    /// argument.
    /// </summary>
    public void AwardGiftImmediately(GiftReward mygift)
    {
        switch (mygift.type)
        {
            case GiftType.GEMS:
                ItemManager.Instance.AddGems(mygift.quantity, mygift.reason);
                break;
            case GiftType.LIFE:
                ItemManager.Instance.AddLife(mygift.quantity, true);
                break;
            case GiftType.BOMB:
                BoostManager.Instance.AddBoost(BoostType.Bomb, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.COLORFUL:
                BoostManager.Instance.AddBoost(BoostType.Magic, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.ARROW:
                BoostManager.Instance.AddBoost(BoostType.Arrow, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.FIREBALL:
                BoostManager.Instance.AddBoost(BoostType.Fireball, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.SNAKE:
                BoostManager.Instance.AddBoost(BoostType.Snake, mygift.quantity, false, mygift.reason, true);
                break;
          
            case GiftType.FREEZE:
                BoostManager.Instance.AddBoost(BoostType.Freeze, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.PARACHUTE:
                BoostManager.Instance.AddBoost(BoostType.Parachute, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.SUPER_BOMB:
                BoostManager.Instance.AddBoost(BoostType.SuperBomb, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.SHEILD:
                BoostManager.Instance.AddBoost(BoostType.Sheild, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.DOUBLE_KEY:
                BoostManager.Instance.AddBoost(BoostType.DoubleCollectiable, mygift.quantity, false, mygift.reason, true);
                break;
            case GiftType.NEVERLAND_TICKET:
                NItemManager.Instance.AddTicket(mygift.quantity);
                break;
            case GiftType.INFINITE_LIFE:
                ItemManager.Instance.SetInfinite(mygift.quantity);
                break;
            // JACKPOT and UNKNOWN land here: an error is logged and nothing is granted, yet the
            // GiveGift callers still invoke onAwarded afterwards.
            default:
                WelrinorLog.Error("Invalid gift: " + mygift.ToString());
                break;
        }
    }
    #endregion

}
