using System.Collections.Generic;
using UnityEngine;
using Welrinor;

#pragma warning disable 162

public class UnlockManager : WelrinorSingleton<UnlockManager>
{
    public Dictionary<RescueBirdTheme, int> babyBirdThemeUnlockMap;
    private Dictionary<int, RescueBirdTheme> babyBirdThemeUnlockReverseMap;
    public Dictionary<CharacterTheme, int> characterThemeUnlockMap;
    public Dictionary<CharacterTheme, bool> specialCharacterThemeUnlock;
    private Dictionary<int, CharacterTheme> characterThemeUnlockReverseMap;
    public const float AD_INITIAL_DELAY = 1f;
    public const int SaleButtonUnlockLevel = 5;
    public const int LocalGiftUnlockLevel = 9;
    public const int InAppProductUnlockLevel = 11;
    public const int SpinWheelUnlockLevel = 15;
    public const int QuestUnlockLevel = 15;
    public const int TourneyUnlockLevel = 40;
    public const int MIN_COLOR_SHUFFLE_LEVEL = 11;
    public const int FB_INVITE_LEVEL = 23;
    public const int SOCIAL_REWARD_LEVEL = 50;
    public const int NEVERLAND_LEVEL = 25;
    public const int REPEAT_LEVEL_DATA = 4001;
    public const int MIN_FB_INVITE_POPUP_LEVEL = 10;
    public const int MIN_FB_CONNECT_POPUP_LEVEL = 399;
    public const int CrossPromoteLevelGame = 21;
    public const int DIRECT_APP_STORE_LEVEL = 41;
    public const int GOOGLE_EXTERNAL_PERMISSION_LEVEL = 31;

    public static readonly List<int> IOS_NATIVE_RATE_LEVELS = new List<int>{
        20,
        60,
        DRAGON_DOUBLE_BOSS_GAP,
        200,
        300,
        400,
        500,
        600,
        750,
        900,
        1050,
        1200,
        1400,
        1600,
        1800,
        2000,
    };

    public static int WELCOME_PACK_LEVEL
    {
        get{ return Mathf.Max(9, (int)ValbeNex.ValbeNexConfig.AD_LEVEL - 1); }
    }
    public const int REWARDED_VIDEO_BUTTON_LEVEL = 21;
    // Rewarded video
    public static int LIFE_REWARDED_VIDEO = 30;
    public static int CONTINUE_REWARDED_VIDEO = 30;
    public static int PRE_BOOSTER_REWARDED_VIDEO = 30;
    public static int IN_GAME_BOOST_REWARDED_VIDEO = 30;
    // FTUE
    public static readonly Dictionary<int, int> LEVEL_TIPS = new Dictionary<int, int>() {
         { 171, 0 }
    };
    #region LEVEL_UP_FEATURE

    private const string PP_KEY_IS_LEVELUP_COMPLETE = "UnlockManager.IsLevelUpTutorialComplete";

    #endregion

    public int ShowAdMapPopup{ get{ return Mathf.Min(8, this.MIN_LEVEL_FOR_AD); } }
    public const int CrossPromoteLevelMap = 16;
    public static readonly List<int> RATE_LEVELS = new List<int> {
        21,
        61,
        101,
        201,
        301,
        501,
        751,
        1201,
        1401,
        1801,
        2000,
    };
    public int MIN_LEVEL_FOR_AD
    {
        get
        {
            if ((WelrinorSingleton<LocalAnalytics>.Instance.GetDollarsInAppPurchase() > 0) ||
                WelrinorSingleton<AdvManager>.Instance.GlobalTierValue >= 5f)
                return 50;

            return (int)ValbeNex.ValbeNexConfig.AD_LEVEL;
        }
    }

    public int MaxLevelUnlocked{ get { return Mathf.Clamp(LevelPlayerPrefs.GetMaxUnlockedLevel(), 1, 6000); } }

    public const int NO_ADS_OBJECT_LEVEL = 0;

    public static int WELCOME_PACK_LEVEL_SECOND = 22;

    public const int REBOUND_TUTORIAL_LEVEL = 5;

    // WORLD
    public const int WORLD_SIZE = 20;
    public const int UNIQUE_WORLDS = 25;
    public const float WORLD_SPRITE_SIZE = 15.36004f;

    // DRAGON
    public const int DRAGON_GAP = 20;
    public const int DRAGON_MINI_BOSS_GAP = 50;
    public const int DRAGON_DOUBLE_BOSS_GAP = 100;

    // Boss
    public Dictionary<EnemyTheme, int> dragonThemeUnlockMap;
    private Dictionary<int, EnemyTheme> dragonThemeUnlockReverseMap;

    public const int CHERRY_MONSTER_LEVELS = 9999;
    public Dictionary<Animals, int> animalUnlockMap;
    private Dictionary<int, Animals> animalUnlockReverseMap;

    public List<NewBall> newBalls = new List<NewBall>();

    public Dictionary<BoostType, int> boostUnlockMap;
    private Dictionary<int, BoostType> boostUnlockReverseMap;

    // Gates
    private List<int> gateLevels = new List<int>();

    public const int MAX_LEVEL_CAP_FREE_LEVELUP = 160;

    #region LEVEL_UP_FEATURE

    public bool GetLevelUpStatus()
    {
        return WelrinorPlayerPrefs.GetBool(PP_KEY_IS_LEVELUP_COMPLETE, false);
    }

    public void SetLevelUpStatus(bool isComplete)
    {
        WelrinorPlayerPrefs.SetBool(PP_KEY_IS_LEVELUP_COMPLETE, isComplete);
    }

    #endregion

    public const int CONTINUE_BOOSTER_PACK = 249;
    #region Initialize

    public void Initialize()
    {
        for (int i = 1, iend = 301; i <= iend; ++i)
        {
            ValidateEditor((UnlockManager.WORLD_SIZE * i) + 1);

            gateLevels.Add((UnlockManager.WORLD_SIZE * i) + 1);
        }

        characterThemeUnlockMap = new Dictionary<CharacterTheme, int>();
        characterThemeUnlockMap.Add(CharacterTheme.Random, 0);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_1, 0);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_2, 45);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_3, 200);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_4, 300);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_5, 400);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_6, 500);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_7, 600);
        characterThemeUnlockMap.Add(CharacterTheme.PlrCharacter_8, 0);

        specialCharacterThemeUnlock = new Dictionary<CharacterTheme, bool>();
        specialCharacterThemeUnlock.Add(CharacterTheme.PlrCharacter_8, true);

        dragonThemeUnlockMap = new Dictionary<EnemyTheme, int>();
        dragonThemeUnlockMap.Add(EnemyTheme.Random, 0);
        dragonThemeUnlockMap.Add(EnemyTheme.Minion_First, 20);
        dragonThemeUnlockMap.Add(EnemyTheme.Minion_Second, TourneyUnlockLevel);
        dragonThemeUnlockMap.Add(EnemyTheme.Minion_Third, 60);
        dragonThemeUnlockMap.Add(EnemyTheme.MiniBoss, 50);
        dragonThemeUnlockMap.Add(EnemyTheme.Boss, DRAGON_DOUBLE_BOSS_GAP);

        boostUnlockMap = new Dictionary<BoostType, int>();
        boostUnlockMap.Add(BoostType.Bomb, 7);
        boostUnlockMap.Add(BoostType.Magic, 8);
        boostUnlockMap.Add(BoostType.Arrow, 30);
        boostUnlockMap.Add(BoostType.Splash, 56);
        boostUnlockMap.Add(BoostType.Fireball, 76);
        boostUnlockMap.Add(BoostType.ThunderBubble, CONTINUE_BOOSTER_PACK);
        boostUnlockMap.Add(BoostType.Snake, 349);
        boostUnlockMap.Add(BoostType.ThreeBubbles, UnlockManager.CHERRY_MONSTER_LEVELS - 4);
        boostUnlockMap.Add(BoostType.PeekUp, UnlockManager.CHERRY_MONSTER_LEVELS);
        boostUnlockMap.Add(BoostType.Freeze, 0);
        boostUnlockMap.Add(BoostType.DoubleCollectiable, 0);
        boostUnlockMap.Add(BoostType.Parachute, 0);
        boostUnlockMap.Add(BoostType.SuperBomb, 0);
        boostUnlockMap.Add(BoostType.Sheild, 0);

        babyBirdThemeUnlockMap = new Dictionary<RescueBirdTheme, int>();
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.Attacking_Bird_First, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.FlyAway_Bird_Pink, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.FlyAway_Bird_Green, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.FlyAway_Bird_Yellow, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.FlyAway_Bird_Purple, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.FlyAway_Bird_Blue, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.FlyAway_Bird_Red, 0);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.Attacking_Bird_Second, CHERRY_MONSTER_LEVELS - 1);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.Bird_DarkGreen_Obsolete, CHERRY_MONSTER_LEVELS - 2);
        babyBirdThemeUnlockMap.Add(RescueBirdTheme.Bird_LightGreen_Obsolete, CHERRY_MONSTER_LEVELS - 3);

        animalUnlockMap = new Dictionary<Animals, int>();
        animalUnlockMap.Add(Animals.AniObsolete1, 0);
        animalUnlockMap.Add(Animals.AniObsolete2, 0);
        animalUnlockMap.Add(Animals.AniObsolete3, 0);
        animalUnlockMap.Add(Animals.AniObsolete4, 0);
        animalUnlockMap.Add(Animals.Bg_Creature_1, 0);
        animalUnlockMap.Add(Animals.Bg_Creature_2, 3);
        animalUnlockMap.Add(Animals.Bg_Creature_3, 22);
        animalUnlockMap.Add(Animals.Bg_Creature_4, 78);

        newBalls = new List<NewBall>() {
			new NewBall(12, BubbleType.BLACK_STONE),
			new NewBall(14, BubbleType.THUNDERBALL),
			new NewBall(21, BubbleType.STAR_BUBBLE),
			new NewBall(24, BubbleType.FROST_BUBBLE),
			new NewBall(44, BubbleType.STONE_BUBBLE),
			new NewBall(DIRECT_APP_STORE_LEVEL, BubbleType.SKELETON_BUBBLE),
			new NewBall(47, BubbleType.MUSHROOM),
			new NewBall(69, BubbleType.STAR_BUBBLE),
			new NewBall(75, BubbleType.MUSHROOM),
			new NewBall(90, BubbleType.SKELETON_BUBBLE),
			new NewBall(119, BubbleType.SMILEY_BUBBLE),
			new NewBall(125, BubbleType.SMILEY_BUBBLE),
		};

        if (AppConfig.TEST)
        {
            dragonThemeUnlockMap = new Dictionary<EnemyTheme, int>();
            dragonThemeUnlockMap.Add(EnemyTheme.Minion_First, 1);
            dragonThemeUnlockMap.Add(EnemyTheme.Minion_Second, 2);
            dragonThemeUnlockMap.Add(EnemyTheme.Minion_Third, 3);
            dragonThemeUnlockMap.Add(EnemyTheme.MiniBoss, 4);
            dragonThemeUnlockMap.Add(EnemyTheme.Boss, 5);
        }


        // lets do all the checking if values are correct!
		babyBirdThemeUnlockReverseMap = new Dictionary<int, RescueBirdTheme>();
		foreach (KeyValuePair<RescueBirdTheme, int> kvp in babyBirdThemeUnlockMap) {
			ValidateEditor (kvp.Value);
			if (kvp.Value > 0)
				babyBirdThemeUnlockReverseMap.Add (kvp.Value, kvp.Key);
		}

        characterThemeUnlockReverseMap = new Dictionary<int, CharacterTheme>();
        foreach (KeyValuePair<CharacterTheme, int> kvp in characterThemeUnlockMap)
        {
            ValidateEditor(kvp.Value);

            if (kvp.Value > 0)
                characterThemeUnlockReverseMap.Add(kvp.Value, kvp.Key);
        }

		dragonThemeUnlockReverseMap = new Dictionary<int, EnemyTheme>();
		foreach (KeyValuePair<EnemyTheme, int> kvp in dragonThemeUnlockMap) {
			ValidateEditor (kvp.Value);
			if (kvp.Value > 0)
				dragonThemeUnlockReverseMap.Add (kvp.Value, kvp.Key);
		}

		animalUnlockReverseMap = new Dictionary<int, Animals>();
		foreach (KeyValuePair<Animals, int> kvp in animalUnlockMap) {
			if (kvp.Key == Animals.AniObsolete3 || kvp.Key == Animals.AniObsolete2 || kvp.Key == Animals.AniObsolete1 || kvp.Key == Animals.AniObsolete4)
			    ValidateEditor(kvp.Value);

			if (kvp.Value > 0)
				animalUnlockReverseMap.Add (kvp.Value, kvp.Key);
		}

		boostUnlockReverseMap = new Dictionary<int, BoostType>();
		foreach (KeyValuePair<BoostType, int> kvp in boostUnlockMap) {
			ValidateEditor (kvp.Value);
			if (kvp.Value > 0)
				boostUnlockReverseMap.Add (kvp.Value, kvp.Key);
		}
	}
    #endregion



    #region Validation

    private void ValidateEditor(int level)
    {
    }

    #endregion

    #region Unlock Check Functions

    // Animals
    public bool IsUnlocked(Animals anim)
    {
        if (animalUnlockMap == null)
            return false;

        if (!animalUnlockMap.ContainsKey(anim))
            return false;

        return (animalUnlockMap[anim] <= MaxLevelUnlocked);
    }

    // BabyBirds
    public bool IsUnlocked(RescueBirdTheme babyBirdTheme)
    {
        if (babyBirdThemeUnlockMap == null)
            return false;

        if (!this.babyBirdThemeUnlockMap.ContainsKey(babyBirdTheme))
            return false;

        return (this.babyBirdThemeUnlockMap[babyBirdTheme] <= MaxLevelUnlocked);
    }

    // Characters
    public bool IsUnlocked(CharacterTheme characterTheme)
    {
        if (characterThemeUnlockMap == null)
            return false;

        if (!characterThemeUnlockMap.ContainsKey(characterTheme))
            return false;

        return (characterThemeUnlockMap[characterTheme] <= MaxLevelUnlocked);
    }

    public bool IsSpecialUnlocked(CharacterTheme characterTheme)
    {
        if (this.specialCharacterThemeUnlock == null)
            return false;

        if (!this.specialCharacterThemeUnlock.ContainsKey(characterTheme))
            return false;

        return (this.specialCharacterThemeUnlock[characterTheme]);
    }

    // Dragons
    public bool IsUnlocked(EnemyTheme dragon)
    {
        if (dragonThemeUnlockMap == null)
            return false;

        if (!dragonThemeUnlockMap.ContainsKey(dragon))
            return false;

        return (dragonThemeUnlockMap[dragon] <= MaxLevelUnlocked);
    }

    // Boosts
    public bool IsUnlocked(BoostType boost)
    {
        if (boostUnlockMap == null)
            return false;

        if (!boostUnlockMap.ContainsKey(boost))
            return false;

        return (boostUnlockMap[boost] <= MaxLevelUnlocked);
    }
    #endregion

    #region Level-To-Unlockable

	/// <summary>
	/// Chekx if there is an animal for level - unlock flag checks if your trying to get an unlock that completed already (to be used to check in between levels)
	/// </summary>
	/// <returns>The unlock animal.</returns>
	/// <param name="level">Level.</param>
	/// <param name="unlockOneTimeOnly">checks if you're trying to unlock a completed unlock (for non free levelup play)</param>
    public Animals ToUnlockAnimal(int level, bool unlockOneTimeOnly = false)
    {
        if (this.animalUnlockReverseMap.ContainsKey(level))
            if (unlockOneTimeOnly == false || level == MaxLevelUnlocked)
                return this.animalUnlockReverseMap[level];
        return Animals.None;
    }

	/// <summary>
	/// Checks if there is a baby bird unlcok for this level  - unlock flag checks if your trying to get an unlock that completed already (to be used to check in between levels)
	/// </summary>
	/// <returns>The unlock baby bird theme.</returns>
	/// <param name="level">Level.</param>
	/// <param name="unlockOneTimeOnly">checks if you're trying to unlock a completed unlock (for non free levelup play)</param>
	public RescueBirdTheme ToUnlockBabyBirdTheme(int level, bool unlockOneTimeOnly = false) {
		if (this.babyBirdThemeUnlockReverseMap.ContainsKey(level))
			if (unlockOneTimeOnly == false || level == MaxLevelUnlocked)
				return this.babyBirdThemeUnlockReverseMap[level];

		return RescueBirdTheme.None;
	}

	/// <summary>
	/// Checks if there is a character to unlcok for this level  - unlock flag checks if your trying to get an unlock that completed already (to be used to check in between levels)
	/// </summary>
	/// <returns>The unlock character theme.</returns>
	/// <param name="level">Level.</param>
	/// <param name="unlockOneTimeOnly">checks if you're trying to unlock a completed unlock (for non free levelup play)</param>
	public CharacterTheme ToUnlockCharacterTheme(int level, bool unlockOneTimeOnly = false) {
		if (this.characterThemeUnlockReverseMap.ContainsKey(level))
			if (unlockOneTimeOnly == false || level == MaxLevelUnlocked)
				return this.characterThemeUnlockReverseMap[level];
		return CharacterTheme.None;
	}

	/// <summary>
	/// Checks if there is a dragon to unlcok for this level  - unlock flag checks if your trying to get an unlock that completed already (to be used to check in between levels)
	/// </summary>
	/// <returns>The unlock dragon theme.</returns>
	/// <param name="level">Level.</param>
	/// <param name="unlockOneTimeOnly">checks if you're trying to unlock a completed unlock (for non free levelup play)</param>
	public EnemyTheme ToUnlockDragonTheme(int level, bool unlockOneTimeOnly = false) {
		if (this.dragonThemeUnlockReverseMap.ContainsKey(level))
			if (unlockOneTimeOnly == false || level == MaxLevelUnlocked)
				return this.dragonThemeUnlockReverseMap[level];
		return EnemyTheme.None;
	}

	/// <summary>
	/// Checks if there is a boost to unlcok for this level  - unlock flag checks if your trying to get an unlock that completed already (to be used to check in between levels)
	/// </summary>
	/// <returns>The unlock boost.</returns>
	/// <param name="level">Level.</param>
	/// <param name="unlockOneTimeOnly">checks if you're trying to unlock a completed unlock (for non free levelup play)</param>
	public BoostType ToUnlockBoost(int level, bool unlockOneTimeOnly = false) {
		if (this.boostUnlockReverseMap.ContainsKey(level))
			if (unlockOneTimeOnly == false || level == MaxLevelUnlocked)
				return this.boostUnlockReverseMap[level];
		return BoostType.None;
	}
    #endregion

	#region Gates

	/// <summary>
	/// Checks if gate is unlocked for specified index.
	/// </summary>
	/// <returns><c>true</c>, if gate is unlocked, <c>false</c> otherwise.</returns>
	/// <param name="myIndex">My index.</param>
	public bool IsGateUnlocked(int myIndex)
	{
		if (myIndex < 0 || myIndex >= this.gateLevels.Count) {
			WelrinorLog.Error("Invalid gate index: " + myIndex.ToString ());
			return false;
		}
			
		return (this.gateLevels[myIndex] <= MaxLevelUnlocked);
	}

	/// <summary>
	/// Are we unlocking gate for specified index.
	/// </summary>
	/// <returns><c>true</c> if unlocking specified index; otherwise, <c>false</c>.</returns>
	/// <param name="myIndex">My index.</param>
	public bool AmUnlocking(int myIndex)
	{
		if (myIndex < 0 || myIndex >= this.gateLevels.Count) {
			WelrinorLog.Error("Invalid gate index: " + myIndex.ToString ());
			return false;
		}
		return (this.gateLevels[myIndex] == LevelSelectController.NewUnlockedLevel && LevelSelectController.NewUnlockedLevel == MaxLevelUnlocked);
	}

	/// <summary>
	/// Determines if there is any achievement box to reward.
	/// </summary>
	/// <returns><c>true</c> if there is any achievement box to reward; otherwise, <c>false</c>.</returns>
	public bool IsAnyAchievementBoxToReward()
	{
		for(int i = 0; i < this.gateLevels.Count; ++i) {
			if(this.AmUnlocking(i)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Determines if there is any gate to unlock.
	/// </summary>
	/// <returns><c>true</c> if there is any gate to unlock; otherwise, <c>false</c>.</returns>
	public bool IsAnyGateToUnlock()
	{
		for(int i = 0; i < this.gateLevels.Count; ++i) {
			if(this.AmUnlocking(i)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Determines if there is any animal unlocking for specified level.
	/// </summary>
	/// <returns><c>true</c> if there is any animal unlocking for specified level; otherwise, <c>false</c>.</returns>
	/// <param name="level">Level.</param>
	public bool IsAnyAnimalUnlocking(int level) {
		return !(this.ToUnlockAnimal(level, true) == Animals.None);
	}

	/// <summary>
	/// Determines if there is any boost unlocking for specified level.
	/// </summary>
	/// <returns><c>true</c> if there is any boost unlocking for specified level; otherwise, <c>false</c>.</returns>
	/// <param name="level">Level.</param>
	public bool IsAnyBoostUnlocking(int level) {
		return !( this.ToUnlockBoost(level, true) == BoostType.None);
	}

	/// <summary>
	/// Gets my region for specified level.
	/// </summary>
	/// <returns>My region.</returns>
	/// <param name="level">Level.</param>
	public int GetMyRegion(int level)
	{
		for (int i = 0; i < this.gateLevels.Count; ++i) {
			if (level < this.gateLevels[i]) {
				return i;
			}
		}

		Debug.LogWarning("GetMyRegion = " +  level);

		return this.gateLevels.Count - 1;
	}

	/// <summary>
	/// Gets first locked gate region.
	/// </summary>
	/// <returns>The first locked gate region.</returns>
	public int GetFirstLockedGateRegion()
	{
		for (int i = 0; i < this.gateLevels.Count; ++i)
			if (this.gateLevels[i] > this.MaxLevelUnlocked)
				return i;

		return -1;
	}

	/// <summary>
	/// Gets unlocking gate region.
	/// </summary>
	/// <returns>The unlocking gate region.</returns>
	public int GetUnlockingGateRegion()
	{
		for (int i = 0; i < this.gateLevels.Count; ++i)
			if (this.AmUnlocking(i))
				return i;
		
		return -1;
	}

	/// <summary>
	/// Gets camera lock level.
	/// </summary>
	/// <returns>The cam lock level.</returns>
	public int GetCamLockLevel()
	{
		for (int i = 0; i < this.gateLevels.Count; ++i)
			if (this.gateLevels[i] > this.MaxLevelUnlocked)
				return Mathf.Min(6000, this.gateLevels[i] - 1);
		
		return 6000; 
	}
	#endregion

    #region Character Selection
    /// <summary>
    /// Gets a random unlocked character.
    /// </summary>
    public CharacterTheme GetRandomUnlockedCharacter()
    {
        var characters = new List<CharacterTheme>();
        characters.Add(CharacterTheme.PlrCharacter_1);
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(CharacterTheme.PlrCharacter_5))
            characters.Add(CharacterTheme.PlrCharacter_5);
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(CharacterTheme.PlrCharacter_3))
            characters.Add(CharacterTheme.PlrCharacter_3);
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(CharacterTheme.PlrCharacter_4))
            characters.Add(CharacterTheme.PlrCharacter_4);
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(CharacterTheme.PlrCharacter_2))
            characters.Add(CharacterTheme.PlrCharacter_2);
        if (WelrinorSingleton<UnlockManager>.Instance.IsUnlocked(CharacterTheme.PlrCharacter_6))
            characters.Add(CharacterTheme.PlrCharacter_6);
        return characters.pickRandom();
    }

    #endregion
}

#pragma warning restore 162
