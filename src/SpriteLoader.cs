/*
 * Holds sprites and GameObjects assigned in the Inspector for the game's UI, grouped into
 * serializable nested classes, and maps enum values, string ids and unlock state to the matching
 * asset. The getters read only these fields, except that the level button and level-up lookups
 * also query UnlockManager and ViewManager. Most lookups are a switch that returns null for an
 * unmapped value, and some log an error first. The avatar lookup falls back to the first avatar,
 * and the quest gift lookup falls back to a locked icon. Slots left unassigned in the Inspector
 * come back from the getters as null.
 */
using UnityEngine;
using System.Collections.Generic;
using Welrinor;
using Google2u;

public class SpriteLoader : WelrinorSingletonSafe<SpriteLoader>
{
	#region Nested Data Structures
	/// <summary>
	/// GameObject references for the map buttons, their destroyed variants, the gate wall and the
	/// dragon death effect; no getter here reads them, so callers read them directly through the
	/// effects field.
	/// </summary>
	[System.Serializable]
	public class Effects
	{
		public GameObject PowerMapButton;
		public GameObject DragonDeathEffect;
		public GameObject gateWall;
		public GameObject minionMapButton;
		public GameObject miniBossMapButton;
		public GameObject doubleBossMapButton;

		public GameObject minionMapButtonDestroyed;
		public GameObject miniBossMapButtonDestroyed;
		public GameObject doubleBossMapButtonDestroyed;
	}

	/// <summary>
	/// Read by GetBoostButtonSprite; field names differ from BoostType names in places, e.g. Magic
	/// reads color and DoubleCollectiable reads doublekeys.
	/// </summary>
	[System.Serializable]
	public class BoostButtonSprites
	{
		public Sprite locked;
		public Sprite arrow;
		public Sprite color;
		public Sprite bomb;
		public Sprite peek;
		public Sprite threebubble;
		public Sprite doubleScore;
		public Sprite pluballs;
		public Sprite snake;
		public Sprite fireball;
		public Sprite splash;
		public Sprite thunderBubble;
		public Sprite freeze;
		public Sprite superbomb;
		public Sprite parachute;
		public Sprite sheild;
		public Sprite doublekeys;
	}

	/// <summary>
	/// Same slots as BoostButtonSprites minus locked, read by GetBoostIconSprite with the same
	/// enum-to-field pairing.
	/// </summary>
	[System.Serializable]
	public class BoostIconSprites
	{
		public Sprite arrow;
		public Sprite color;
		public Sprite bomb;
		public Sprite peek;
		public Sprite threebubble;
		public Sprite doubleScore;
		public Sprite pluballs;
		public Sprite snake;
		public Sprite fireball;
		public Sprite splash;
		public Sprite thunderBubble;
		public Sprite freeze;
		public Sprite superbomb;
		public Sprite parachute;		
		public Sprite sheild;
		public Sprite doublekeys;
	}

	/// <summary>
	/// Read by GetQuestGiftIcon; locked is the fallback for gift types that switch does not map,
	/// and peek, threebubble, doubleScore and plusballs are not reached by it.
	/// </summary>
	[System.Serializable]
	public class QuestBoostIconSprites
	{
		public Sprite arrow;
		public Sprite color;
		public Sprite bomb;
		public Sprite peek;
		public Sprite threebubble;
		public Sprite doubleScore;
		public Sprite plusballs;
		public Sprite snake;
		public Sprite fireball;
		public Sprite goldGems;
		public Sprite life;
		public Sprite locked;
	}

	/// <summary>
	/// Exposed through the inAppItems field; no getter here chooses among the sizes, so callers
	/// pick the slot directly.
	/// </summary>
	[System.Serializable]
	public class GemSprites
	{
		public Sprite goldIcon;
		public Sprite goldSmall;
		public Sprite goldMedium;
		public Sprite goldLarge;
		public Sprite goldExtraLarge;
		public Sprite goldExtraExtraLarge;
	}

	[System.Serializable]
	public class PackSprites
	{
		public Sprite welcome;
		public Sprite premium;
		public Sprite independence;

		public Sprite christmas;
	}

	/// <summary>
	/// GetLevelUpIcon reads levelUp[0], [1] or [2], so the array needs three entries for every
	/// unlock state to resolve.
	/// </summary>
	[System.Serializable]
	public class ItemSprites
	{
		public Sprite life;
		public Sprite[] levelUp;
	}

	[System.Serializable]
	public class Frames
	{
		public Sprite defaultFrame;
		public Sprite invitableFrame;
	}

	[System.Serializable]
	public class OtherSprites
	{
		public Sprite giftBox;
		public Sprite adminGift;
		public Sprite warningIcon;
		public Sprite leaderboardStar;
		public Sprite invitableStar;
		public Sprite questStar;
		public Sprite winnerCrown;
		public Sprite comingSoon;
		public Sprite purchaseFailed;
		public Sprite bubbleHeart;
		public Sprite inviteFriends;
		public Sprite bonusLevelCoin;
		public Sprite bonusLevelTimer;
		public Sprite collectiableKeySilver;
		public Sprite collectiableKeyGold;
		public Sprite neverlandTicketIcon;
		public Sprite neverlandTornTicketIcon;
	}

	/// <summary>
	/// Used twice: bubbleSprites serves all eight cases in GetBubbleSprite, while
	/// GetSpecialBubbleSprite reads only thunderBall, starBubble, skeletonBubble and smileyBubble
	/// from specialbubbleSprites.
	/// </summary>
	[System.Serializable]
	public class BubbleHelpSprites
	{
		public Sprite thunderBall;
		public Sprite blackStone;
		public Sprite frostBubble;
		public Sprite starBubble;
		public Sprite skeletonBubble;
		public Sprite stoneBubble;
		public Sprite mushroom;
		public Sprite smileyBubble;
	}

	[System.Serializable]
	public class AnimalIcons
	{
		public Sprite creature_1;
		public Sprite creature_2;
		public Sprite creature_3;
		public Sprite creature_4;
	}
	
	/// <summary>
	/// birdyDarkGreen and birdyLightGreen are the sprites returned for the two *_Obsolete themes in
	/// GetBabyBirdIcon.
	/// </summary>
	[System.Serializable]
	public class RescueBirdsIcons
	{
		public Sprite birdyBlue;
		public Sprite birdyDarkGreen;
		public Sprite birdyGreen;
		public Sprite birdyRed;
		public Sprite birdyYellow;
		public Sprite birdyLightGreen;
		public Sprite birdyPink;
		public Sprite birdyPurple;

		public Sprite attackingBirdFirst;
		public Sprite attackingBirdSecond;
	}

	[System.Serializable]
	public class EnemyIcons
	{
		public Sprite minionFirst;
		public Sprite minionSecond;
		public Sprite minionThird;
		public Sprite miniBoss;
		public Sprite boss;
	}

	/// <summary>
	/// Backs both characterIcon and characterCryingIcon; slot ply_Character_N pairs with
	/// CharacterTheme.PlrCharacter_N.
	/// </summary>
	[System.Serializable]
	public class CharacterIcons
	{
		public Sprite ply_Character_1;
		public Sprite ply_Character_2;
		public Sprite ply_Character_3;
		public Sprite ply_Character_4;
		public Sprite ply_Character_5;
		public Sprite ply_Character_6;
		public Sprite ply_Character_7;
	}

	[System.Serializable]
	public class HostSprites
	{
		public Sprite StarEarn;
		public Sprite CoinSpecialOffer;
	}

	/// <summary>
	/// Character0 to Character11 pair with the string ids "0" to "11" in GetAvtaar; Character0 is
	/// also the fallback.
	/// </summary>
	[System.Serializable]
	public class Avtaar
	{
		public Sprite Character0;
		public Sprite Character1;
		public Sprite Character2;
		public Sprite Character3;
		public Sprite Character4;
		public Sprite Character5;
		public Sprite Character6;
		public Sprite Character7;
		public Sprite Character8;
		public Sprite Character9;
		public Sprite Character10;
		public Sprite Character11;
	}
	
	[System.Serializable]
	public class MapButtonIcons
	{
		public Sprite localGift;
		public Sprite spinWheel;
		public Sprite quest;
	}

	/// <summary>
	/// levelSprites holds these sets; GetLevel returns the first set whose theme matches, so a
	/// later set with the same theme is never chosen.
	/// </summary>
	[System.Serializable]
	public class LevelButtonThemeSet
	{
		public LevelButtonTheme theme;
		public GameObject buttonPrefab;
		public Sprite currentLevel;
		public Sprite lockedLevel;
		public Sprite unlockedLevel;
		public Sprite zeroStar;
		public Sprite oneStar;
		public Sprite twoStar;
		public Sprite threeStar;
	}

	[System.Serializable]
	public class GameView
	{
		public LevelButtonTheme levelButton;
		public WallColor wallColor;
		public string topBgName;
		public string bgClipName;
	}

	#endregion

	#region Fields

	public Effects effects;
	public BoostButtonSprites boostButton;
	public BoostIconSprites boostIcon;
	public GemSprites inAppItems;
	public PackSprites packSprites;
	public ItemSprites itemSprites;
	public Frames frames;
	public BubbleHelpSprites bubbleSprites;
	public BubbleHelpSprites specialbubbleSprites;
	public AnimalIcons animalIcon;
	public RescueBirdsIcons babyBirdIcon;
	public CharacterIcons characterIcon;
	public CharacterIcons characterCryingIcon;
	public EnemyIcons dragonIcon;
	public MapButtonIcons mapIcon;
	public QuestBoostIconSprites questBoostIcon;
	/// <summary>
	/// Searched linearly by GetLevel, which also picks one of these entries at random when no theme
	/// matches.
	/// </summary>
	public LevelButtonThemeSet[] levelSprites;
	public HostSprites hostSprites;
	public OtherSprites others;
	public Avtaar avtaar;
	public Sprite emptyStar;
	public Sprite fillStar; 
	public Sprite TourneyStar;
	public Sprite iconStarPopUp;

	private static Dictionary<string, int> adx;

	#endregion

	#region Methods

	/// <summary>
	/// Resolves a level's button art: the region from UnlockManager is wrapped into ViewManager's
	/// gameViewsLoop by modulo, then the first levelSprites entry whose theme equals that view's
	/// levelButton is returned. For example, with four loop entries a level in region 5 uses entry
	/// 1 and region 3 uses entry 3. With no match, a random entry is returned, so the result can
	/// differ between calls.
	/// </summary>
	public LevelButtonThemeSet GetLevel(int level)
    {
		int region = UnlockManager.Instance.GetMyRegion(level);
		// A negative region is logged and treated as region 0, so the modulo index below cannot go
		// negative.
		if (region < 0)
        {
			WelrinorLog.Error("Invalid Index: " + region + " for level : " + level);
			region = 0;
		}

		// gameViewsLoop must be non-empty; a zero length makes the integer modulo throw a
		// DivideByZeroException.
		GameViewLoop gameView = ViewManager.Instance.gameViewsLoop[
			region % ViewManager.Instance.gameViewsLoop.Length];

		foreach (LevelButtonThemeSet levelSprite in levelSprites)
			if (levelSprite.theme == gameView.levelButton)
				return levelSprite;

		return WelrinorRandom.pickRandom(levelSprites);
	}

	/// <summary>
	/// Maps each of eight bubble types to its bubbleSprites slot; any other type is logged as an
	/// error and yields null.
	/// </summary>
	public Sprite GetBubbleSprite(BubbleType bubbleType)
	{
		switch (bubbleType)
		{
		case BubbleType.THUNDERBALL:
			return bubbleSprites.thunderBall;

		case BubbleType.BLACK_STONE:
			return bubbleSprites.blackStone;

		case BubbleType.FROST_BUBBLE:
			return bubbleSprites.frostBubble;
		
		case BubbleType.STAR_BUBBLE:
			return bubbleSprites.starBubble;

		case BubbleType.SKELETON_BUBBLE:
			return bubbleSprites.skeletonBubble;

		case BubbleType.STONE_BUBBLE:
			return bubbleSprites.stoneBubble;

		case BubbleType.MUSHROOM:
			return bubbleSprites.mushroom;

		case BubbleType.SMILEY_BUBBLE:
			return bubbleSprites.smileyBubble;
		
		default:
			WelrinorLog.Error("Unknown bubble type: " + bubbleType);
			return null;
		}	
	}
	/// <summary>
	/// Only four types have a special variant; every other type returns null without logging, so
	/// null here means the type has no special sprite.
	/// </summary>
	public Sprite GetSpecialBubbleSprite(BubbleType bubbleType)
	{
		switch (bubbleType)
		{
			case BubbleType.THUNDERBALL:
				return specialbubbleSprites.thunderBall;
			case BubbleType.STAR_BUBBLE:
				return specialbubbleSprites.starBubble;
			case BubbleType.SKELETON_BUBBLE:
				return specialbubbleSprites.skeletonBubble;
			case BubbleType.SMILEY_BUBBLE:
				return specialbubbleSprites.smileyBubble;
			default:
				return null;
		}
	}

	/// <summary>
	/// Covers sixteen boost types, and any other BoostType returns null without logging; the locked
	/// sprite is never returned from here.
	/// </summary>
	public Sprite GetBoostButtonSprite(BoostType boostType)
	{
		switch (boostType)
		{
		case BoostType.Bomb:
			return boostButton.bomb;

		case BoostType.Magic:
			return boostButton.color;

		case BoostType.Fireball:
			return boostButton.fireball;

		case BoostType.Snake:
			return boostButton.snake;

		case BoostType.Arrow:
			return boostButton.arrow;

		case BoostType.Splash:
			return boostButton.splash;

		case BoostType.PlusBalls:
			return boostButton.pluballs;

		case BoostType.ThunderBubble:
			return boostButton.thunderBubble;

		case BoostType.Freeze:
			return boostButton.freeze;

		case BoostType.SuperBomb:
			return boostButton.superbomb;

		case BoostType.Parachute:
			return boostButton.parachute;

		case BoostType.DoubleCollectiable:
			return boostButton.doublekeys;

		case BoostType.Sheild:
			return boostButton.sheild;

		case BoostType.ThreeBubbles:
			return boostButton.threebubble;

		case BoostType.PeekUp:
			return boostButton.peek;

		case BoostType.DoubleScore:
			return boostButton.doubleScore;

		default:
			return null;
		}
	}

	/// <summary>
	/// Same sixteen cases as GetBoostButtonSprite, reading boostIcon instead; when a boost type is
	/// added, both switches need the new case.
	/// </summary>
	public Sprite GetBoostIconSprite(BoostType boostType)
	{
		switch (boostType)
		{
		case BoostType.Bomb:
			return boostIcon.bomb;

		case BoostType.Magic:
			return boostIcon.color;

		case BoostType.Fireball:
			return boostIcon.fireball;

		case BoostType.Snake:
			return boostIcon.snake;

		case BoostType.Arrow:
			return boostIcon.arrow;
		case BoostType.Splash:
			return boostIcon.splash;
		case BoostType.PlusBalls:
			return boostIcon.pluballs;

		case BoostType.ThunderBubble:
			return boostIcon.thunderBubble;

		case BoostType.Freeze:
			return boostIcon.freeze;

		case BoostType.SuperBomb:
			return boostIcon.superbomb;

		case BoostType.Parachute:
			return boostIcon.parachute;

		case BoostType.DoubleCollectiable:
			return boostIcon.doublekeys;

		case BoostType.Sheild:
			return boostIcon.sheild;

		case BoostType.ThreeBubbles:
			return boostIcon.threebubble;

		case BoostType.PeekUp:
			return boostIcon.peek;

		case BoostType.DoubleScore:
			return boostIcon.doubleScore;

		default:
			return null;
		}
	}

	/// <summary>
	/// Seven character themes map to slots 1 to 7; any other value is logged and returns null.
	/// </summary>
	public Sprite GetCharacterIcon(CharacterTheme character)
	{
		switch (character)
		{
			case CharacterTheme.PlrCharacter_1:
				return characterIcon.ply_Character_1;

			case CharacterTheme.PlrCharacter_2:
				return characterIcon.ply_Character_2;

			case CharacterTheme.PlrCharacter_3:
				return characterIcon.ply_Character_3;

			case CharacterTheme.PlrCharacter_4:
				return characterIcon.ply_Character_4;

			case CharacterTheme.PlrCharacter_5:
				return characterIcon.ply_Character_5;

			case CharacterTheme.PlrCharacter_6:
				return characterIcon.ply_Character_6;

			case CharacterTheme.PlrCharacter_7:
				return characterIcon.ply_Character_7;

			default:
				WelrinorLog.Error("GetCharacterIcon: Invalid character: " + character);
				return null;
		}
	}

	/// <summary>
	/// Mirrors GetCharacterIcon case by case but reads characterCryingIcon and logs under its own
	/// method name.
	/// </summary>
	public Sprite GetCharacterCryingIcon(CharacterTheme character)
	{
		switch (character)
		{
		case CharacterTheme.PlrCharacter_1:
			return characterCryingIcon.ply_Character_1;

		case CharacterTheme.PlrCharacter_2:
			return characterCryingIcon.ply_Character_2;

		case CharacterTheme.PlrCharacter_3:
			return characterCryingIcon.ply_Character_3;

		case CharacterTheme.PlrCharacter_4:
			return characterCryingIcon.ply_Character_4;

		case CharacterTheme.PlrCharacter_5:
			return characterCryingIcon.ply_Character_5;

		case CharacterTheme.PlrCharacter_6:
			return characterCryingIcon.ply_Character_6;

		case CharacterTheme.PlrCharacter_7:
			return characterCryingIcon.ply_Character_7;

		default:
			WelrinorLog.Error("GetCharacterCryingIcon: Invalid character: " + character);
			return null;
		}
	}

	/// <summary>
	/// Four background creatures map one to one; other values return null without logging.
	/// </summary>
	public Sprite GetAnimalIcon(Animals animal)
	{
		switch (animal)
		{
			case Animals.Bg_Creature_1:
				return animalIcon.creature_1;
			case Animals.Bg_Creature_2:
				return animalIcon.creature_2;
			case Animals.Bg_Creature_3:
				return animalIcon.creature_3;
			case Animals.Bg_Creature_4:
				return animalIcon.creature_4;
			default:
				return null;
		}
	}
	
	/// <summary>
	/// Ten themes are mapped, including the two *_Obsolete values, which still return the dark and
	/// light green sprites; anything else returns null.
	/// </summary>
	public Sprite GetBabyBirdIcon(RescueBirdTheme babybird)
	{
		switch (babybird)
		{
			case RescueBirdTheme.FlyAway_Bird_Blue:
				return babyBirdIcon.birdyBlue;
			case RescueBirdTheme.FlyAway_Bird_Red:
				return babyBirdIcon.birdyRed;
			case RescueBirdTheme.FlyAway_Bird_Yellow:
				return babyBirdIcon.birdyYellow;
			case RescueBirdTheme.FlyAway_Bird_Green:
				return babyBirdIcon.birdyGreen;
			case RescueBirdTheme.FlyAway_Bird_Pink:
				return babyBirdIcon.birdyPink;
			case RescueBirdTheme.FlyAway_Bird_Purple:
				return babyBirdIcon.birdyPurple;
				
			case RescueBirdTheme.Attacking_Bird_First:
				return babyBirdIcon.attackingBirdFirst;
			case RescueBirdTheme.Attacking_Bird_Second:
				return babyBirdIcon.attackingBirdSecond;

			case RescueBirdTheme.Bird_DarkGreen_Obsolete:
				return babyBirdIcon.birdyDarkGreen;
			case RescueBirdTheme.Bird_LightGreen_Obsolete:
				return babyBirdIcon.birdyLightGreen;

			default:
				return null;
		}
	}
	
	/// <summary>
	/// Three minion tiers, the mini boss and the boss map to dragonIcon; other values return null.
	/// </summary>
	public Sprite GetDragonIcon(EnemyTheme dragon)
	{
		switch (dragon)
		{
		case EnemyTheme.Minion_First:
			return dragonIcon.minionFirst;
		
		case EnemyTheme.Minion_Second:
			return dragonIcon.minionSecond;

		case EnemyTheme.Minion_Third:
			return dragonIcon.minionThird;

		case EnemyTheme.MiniBoss:
			return dragonIcon.miniBoss;

		case EnemyTheme.Boss:
			return dragonIcon.boss;

		default:
			return null;
		}
	}

	/// <summary>
	/// Matches the id as an exact string, so "3" resolves but "03" or " 3" does not. Any unmatched
	/// id, null included, falls back to Character0, so the result is null only if that slot is
	/// unassigned.
	/// </summary>
	public Sprite GetAvtaar(string avtarId)
	{
		switch (avtarId)
		{
			case "0":
			return avtaar.Character0;

			case "1":
			return avtaar.Character1;

			case "2":
			return avtaar.Character2;

			case "3":
			return avtaar.Character3;

			case "4":
			return avtaar.Character4;

			case "5":
			return avtaar.Character5;

			case "6":
			return avtaar.Character6;

			case "7":
			return avtaar.Character7;

			case "8":
			return avtaar.Character8;

			case "9":
			return avtaar.Character9;

			case "10":
			return avtaar.Character10;

			case "11":
			return avtaar.Character11;

			default:
			return avtaar.Character0;
		}

	}

	
	/// <summary>
	/// Chooses by unlock progress, checking Snake first: Snake unlocked gives levelUp[2], otherwise
	/// Fireball unlocked gives levelUp[1], otherwise levelUp[0]. With both unlocked, the Snake
	/// check wins and index 2 is used.
	/// </summary>
	public Sprite GetLevelUpIcon()
	{
		return (UnlockManager.Instance.IsUnlocked(BoostType.Snake)) ? SpriteLoader.Instance.itemSprites.levelUp[2] : (UnlockManager.Instance.IsUnlocked(BoostType.Fireball)) ? SpriteLoader.Instance.itemSprites.levelUp[1] : SpriteLoader.Instance.itemSprites.levelUp[0];
	}

	/// <summary>
	/// Seven gift types map to quest icons; any other type is logged and returns the locked sprite
	/// rather than null.
	/// </summary>
	public Sprite GetQuestGiftIcon(GiftManager.GiftType type)
	{
		switch(type)
		{
			case GiftManager.GiftType.ARROW:
				return questBoostIcon.arrow;
			case GiftManager.GiftType.BOMB:
				return questBoostIcon.bomb;
			case GiftManager.GiftType.COLORFUL:
				return questBoostIcon.color;
			case GiftManager.GiftType.FIREBALL:
				return questBoostIcon.fireball;
			case GiftManager.GiftType.SNAKE:
				return questBoostIcon.snake;
			case GiftManager.GiftType.GEMS:
				return questBoostIcon.goldGems;
			case GiftManager.GiftType.LIFE:
				return questBoostIcon.life;
			default:
				WelrinorLog.Error("GiftManager.GetQuestGiftIcon: Unknown gift Icon : " + type);
				return questBoostIcon.locked;
		}
	}

	#endregion
}
