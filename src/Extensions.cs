/*
 * Maps game enums to localized display text and sorts their values into categories. The GetName
 * and GetDescription overloads switch on an enum value and look up a row id through TextStrings,
 * formatting a few rows with fixed numbers. The predicate overloads test membership in explicit
 * lists, and the boost predicates build on one another. Two boost checks query the UnlockManager
 * singleton.
 */
using UnityEngine;
using Google2u;
using rowIds = Google2u.Localization.rowIds;
using Welrinor;
using System;

public static class Extensions {
	/// <summary>
	/// Unmatched values log an error and yield an empty string, so callers get blank text rather
	/// than an exception. PlusBalls fills its format row with 5.
	/// </summary>
	public static string GetName(this BoostType boost) {
		switch (boost) {
		case BoostType.Arrow:
			return TextStrings.Get (rowIds.ID_ARROW);
		case BoostType.Magic:
			return TextStrings.Get (rowIds.ID_MAGIC);
		case BoostType.Bomb:
			return TextStrings.Get (rowIds.ID_BOMB);
		case BoostType.PeekUp :
			return TextStrings.Get (rowIds.ID_PEEK);
		case BoostType.ThreeBubbles:
			return TextStrings.Get (rowIds.ID_THREE_BUBBLE);
		case BoostType.DoubleScore:
			return TextStrings.Get (rowIds.ID_DOUBLE_SCORE);
		case BoostType.PlusBalls:
			return TextStrings.GetFmt (rowIds.ID_PLUS_BALLS, 5);
		case BoostType.ThunderBubble:
			return TextStrings.Get (rowIds.ID_THUNDER_BOOST);
		case BoostType.Snake:
			return TextStrings.Get (rowIds.ID_SNAKE);
		case BoostType.Fireball:
			return TextStrings.Get (rowIds.ID_FIREBALL);
		case BoostType.Splash :
			return TextStrings.Get (rowIds.ID_SPLASH);
		case BoostType.Freeze:
			return TextStrings.Get (rowIds.ID_FREEZE);
		case BoostType.SuperBomb:
			return TextStrings.Get (rowIds.ID_SUPER_BOMB);
		case BoostType.Parachute:
			return TextStrings.Get (rowIds.ID_PARACHUTE);
		case BoostType.Sheild:
			return TextStrings.Get (rowIds.ID_SHIELD);
		case BoostType.DoubleCollectiable:
			return TextStrings.Get (rowIds.ID_DOUBLE_KEYS);
		default:
			WelrinorLog.Error ("Unknown Boost Get Name: " + boost);
			return string.Empty;
		}
	}

	/// <summary>
	/// Covers the same boosts as GetName in a different case order. Three rows are formatted with
	/// fixed numbers: PlusBalls and SuperBomb with 5, Freeze with 10. Unmatched values log and
	/// return empty.
	/// </summary>
	public static string GetDescription(this BoostType boost) {
		switch (boost) {
		case BoostType.Arrow:
			return TextStrings.Get (rowIds.ID_ARROW_DETAILS);
		case BoostType.DoubleScore:
			return TextStrings.Get (rowIds.ID_DOUBLE_SCORE_DETAILS);
		case BoostType.Splash:
			return TextStrings.Get (rowIds.ID_SPLASH_DETAILS);
		case BoostType.PlusBalls:
			return TextStrings.GetFmt (rowIds.ID_PLUS_BALLS_DETAILS, 5);
		case BoostType.ThunderBubble:
			return TextStrings.Get (rowIds.ID_THUNDER_BOOST_DETAILS);
		case BoostType.Magic:
			return TextStrings.Get (rowIds.ID_MAGIC_DETAILS);
		case BoostType.Bomb:
			return TextStrings.Get (rowIds.ID_BOMB_DETAILS);
		case BoostType.Fireball:
			return TextStrings.Get (rowIds.ID_FIREBALL_DETAILS);
		case BoostType.Snake:
			return TextStrings.Get (rowIds.ID_SNAKE_DETAILS);
		case BoostType.PeekUp:
			return TextStrings.Get (rowIds.ID_PEEK_DESCRIPTION);
		case BoostType.ThreeBubbles:
			return TextStrings.Get (rowIds.ID_THREE_BUBBLE_DETAILS);
		case BoostType.Freeze:
			return TextStrings.GetFmt (rowIds.ID_FREEZE_DETAILS, 10);
		case BoostType.SuperBomb:
			return TextStrings.GetFmt (rowIds.ID_SUPER_BOMB_DETAILS, 5);
		case BoostType.Parachute:
			return TextStrings.Get (rowIds.ID_PARACHUTE_DETAILS);
		case BoostType.Sheild:
			return TextStrings.Get (rowIds.ID_SHIELD_DETAILS);
		case BoostType.DoubleCollectiable:
			return TextStrings.Get (rowIds.ID_DOUBLE_KEYS_DETAILS);
		default:
			WelrinorLog.Error ("Unknown Boost Get Description: " + boost);
			return string.Empty;
		}
	}

	/// <summary>
	/// Unlike the boost lookups, unmatched enemy themes return an empty string without logging;
	/// DoubleBossOne and DoubleBossTwo, which IsSpecific counts as specific, end up here.
	/// </summary>
	public static string GetName(this EnemyTheme theme) {
		switch (theme) {
		case EnemyTheme.Minion_First:
			return TextStrings.Get (rowIds.ID_MINION1);
		case EnemyTheme.Minion_Second:
			return TextStrings.Get (rowIds.ID_MINION2);
		case EnemyTheme.Minion_Third:
			return TextStrings.Get (rowIds.ID_MINION3);
		case EnemyTheme.MiniBoss:
			return TextStrings.Get (rowIds.ID_MINI_BOSS);
		case EnemyTheme.Boss:
			return TextStrings.Get (rowIds.ID_DRAGON_BOSS);
		case EnemyTheme.Random:
			return TextStrings.Get (rowIds.ID_RANDOM);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// PlrCharacter_8 maps to the coming-soon row rather than a character name, and Random maps to
	/// the same random row used for enemies.
	/// </summary>
	public static string GetName(this CharacterTheme theme) {
		switch (theme) {
		case CharacterTheme.PlrCharacter_1:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER1);
		case CharacterTheme.PlrCharacter_2:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER2);
		case CharacterTheme.PlrCharacter_3:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER3);
		case CharacterTheme.PlrCharacter_4:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER4);
		case CharacterTheme.PlrCharacter_5:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER5);
		case CharacterTheme.PlrCharacter_6:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER6);
		case CharacterTheme.PlrCharacter_7:
			return TextStrings.Get (rowIds.ID_PLY_CHARACTER7);
		case CharacterTheme.PlrCharacter_8:
			return TextStrings.Get (rowIds.ID_COMING_SOON);
		case CharacterTheme.Random:
			return TextStrings.Get (rowIds.ID_RANDOM);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Only the four background creatures have names; other values log an error and return empty.
	/// </summary>
	public static string GetName(this Animals me) {
		switch (me) {
		case Animals.Bg_Creature_1:
			return TextStrings.Get (rowIds.ID_BIRDY_BLUE_ANI);
		case Animals.Bg_Creature_2:
			return TextStrings.Get (rowIds.ID_BIRDY_BLUE_DRAWING_ANI);
		case Animals.Bg_Creature_3:
			return TextStrings.Get (rowIds.ID_BIRDY_GREEN_ANI);
		case Animals.Bg_Creature_4:
			return TextStrings.Get (rowIds.ID_BIRDY_RED_ANI);
		default:
			WelrinorLog.Error("GetName Animal item theme: " + me);
			return string.Empty;
		}
	}
	/// <summary>
	/// Covers six fly-away colors and two attacking birds; any other value logs an error and
	/// returns empty.
	/// </summary>
	public static string GetName(this RescueBirdTheme me) {
		switch (me) {
		case RescueBirdTheme.FlyAway_Bird_Pink:
			return TextStrings.Get (rowIds.ID_RESCUE_PINK);
		case RescueBirdTheme.FlyAway_Bird_Green:
			return TextStrings.Get (rowIds.ID_RESCUE_GREEN);
		case RescueBirdTheme.FlyAway_Bird_Purple:
			return TextStrings.Get (rowIds.ID_RESCUE_PURPLE);
		case RescueBirdTheme.FlyAway_Bird_Blue:
			return TextStrings.Get (rowIds.ID_RESCUE_BLUE);
		case RescueBirdTheme.FlyAway_Bird_Red:
			return TextStrings.Get (rowIds.ID_RESCUE_RED);
		case RescueBirdTheme.FlyAway_Bird_Yellow:
			return TextStrings.Get (rowIds.ID_RESCUE_YELLOW);
		case RescueBirdTheme.Attacking_Bird_First:
			return TextStrings.Get (rowIds.ID_RESCUE_ATTACK_ONE);
		case RescueBirdTheme.Attacking_Bird_Second:
			return TextStrings.Get (rowIds.ID_RESCUE_ATTACK_TWO);
		default:
			WelrinorLog.Error("GetName baby bird theme: " + me);
			return string.Empty;
		}
	}

	/// <summary>
	/// True for the eight player characters, so Random is excluded.
	/// </summary>
	public static bool IsSpecific(this CharacterTheme character) {
		return character == CharacterTheme.PlrCharacter_4 ||
		character == CharacterTheme.PlrCharacter_5 ||
		character == CharacterTheme.PlrCharacter_3 ||
		character == CharacterTheme.PlrCharacter_1 ||
		character == CharacterTheme.PlrCharacter_2 ||
		character == CharacterTheme.PlrCharacter_6 ||
		character == CharacterTheme.PlrCharacter_7 ||
		character == CharacterTheme.PlrCharacter_8;
	}

	/// <summary>
	/// Excludes Random but includes both double bosses, even though GetName returns empty text for
	/// them.
	/// </summary>
	public static bool IsSpecific(this EnemyTheme dragon) {
		return dragon == EnemyTheme.Minion_First ||
		dragon == EnemyTheme.Minion_Second||
		dragon == EnemyTheme.Minion_Third ||
		dragon == EnemyTheme.MiniBoss ||
		dragon == EnemyTheme.Boss ||
		dragon == EnemyTheme.DoubleBossOne ||
		dragon == EnemyTheme.DoubleBossTwo;
	}

	/// <summary>
	/// Since IsWalkAnimal returns false for every input, this gives the same result as IsFlyBird.
	/// </summary>
	public static bool IsSpecific(this Animals anim){
		return anim.IsFlyBird () || anim.IsWalkAnimal ();
	}

	/// <summary>
	/// The two attacking birds; this set shares no member with the fly-away set in IsFlyBird.
	/// </summary>
	public static bool IsDragonBird(this RescueBirdTheme bird) {
		return bird == RescueBirdTheme.Attacking_Bird_First ||
		bird == RescueBirdTheme.Attacking_Bird_Second;
	}
	public static bool IsFlyBird(this RescueBirdTheme bird) {
		return bird == RescueBirdTheme.FlyAway_Bird_Blue ||
		bird == RescueBirdTheme.FlyAway_Bird_Yellow ||
		bird == RescueBirdTheme.FlyAway_Bird_Red ||
		bird == RescueBirdTheme.FlyAway_Bird_Purple ||
		bird == RescueBirdTheme.FlyAway_Bird_Pink ||
		bird == RescueBirdTheme.FlyAway_Bird_Green;
	}
	/// <summary>
	/// All four background creatures count as flying.
	/// </summary>
	public static bool IsFlyBird(this Animals bird) {
		return bird == Animals.Bg_Creature_1 ||
		bird == Animals.Bg_Creature_2 ||
		bird == Animals.Bg_Creature_3 ||
		bird == Animals.Bg_Creature_4;
	}
	/// <summary>
	/// Constant false regardless of input.
	/// </summary>
	public static bool IsWalkAnimal(this Animals animal) {
		return false;
	}

	/// <summary>
	/// A boost is specific when it is pre-level or gameplay; the two lists share no members.
	/// </summary>
	public static bool IsSpecific(this BoostType boost) {
		return boost.IsPreLevelBoost() || boost.IsGameplayBoost();
	}
	/// <summary>
	/// Pulls in the Neverland boosts through IsNeverlandBoost, so Freeze, for example, counts as
	/// pre-level.
	/// </summary>
	public static bool IsPreLevelBoost(this BoostType boost)
	{
		return boost == BoostType.DoubleScore || boost == BoostType.ThreeBubbles || 
			boost == BoostType.Arrow || boost == BoostType.PlusBalls || boost == BoostType.Splash || 
			boost == BoostType.ThunderBubble || boost.IsNeverlandBoost();
	}
	public static bool IsGameplayBoost(this BoostType boost)
	{
		return boost == BoostType.Magic || boost == BoostType.Bomb || boost == BoostType.PeekUp || 
			boost == BoostType.Snake || boost == BoostType.Fireball;
	}
	public static bool IsNeverlandBoost(this BoostType boost)	{
		return boost == BoostType.Freeze || boost == BoostType.DoubleCollectiable || 
			boost == BoostType.Parachute || boost == BoostType.SuperBomb || boost == BoostType.Sheild;
	}
	/// <summary>
	/// Asks UnlockManager which boost unlocks at a level and returns true only if it is this boost.
	/// The level is the current one when Constants.Levels.IsGame() is true, otherwise the level
	/// queued in LevelSelectController. unlockOneTimeOnly is passed through unchanged.
	/// </summary>
	public static bool IsUnlocked (this BoostType boost, bool unlockOneTimeOnly = true){
		return (Welrinor.WelrinorSingleton<UnlockManager>.Instance.ToUnlockBoost (Welrinor.Constants.Levels.IsGame() ? GlobalData.GetCurrentLevel () : LevelSelectController.QueuedLevel, unlockOneTimeOnly) == boost);
	}
	/// <summary>
	/// Compares the boost's unlock level with the highest level unlocked, so a map value of 12 with
	/// MaxLevelUnlocked 12 gives true and with 11 gives false.
	/// </summary>
	public static bool IsUnlockAndActive(this BoostType boost)
	{
		int toUnlockLevel = Welrinor.WelrinorSingleton<UnlockManager>.Instance.boostUnlockMap[boost];
		return Welrinor.WelrinorSingleton<UnlockManager>.Instance.MaxLevelUnlocked >= toUnlockLevel;
	}
}
