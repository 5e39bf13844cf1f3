/*
 * The game's texts: the class the Google2u sheet exporter generates, in its plainest form. The sheet is
 * the text asset Resources/Localization.csv, read once at first use: a header "id,<language codes>"
 * (English first), then one row per rowIds name. The rows HEADER_CODE, HEADER_UNITY_CODE and
 * HEADER_VALUE give each column's language code, Unity SystemLanguage name and display name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Google2u
{
	public class Localization
	{
		/// <summary>
		/// Row ids, in the order of rowNames.
		/// </summary>
		public enum rowIds
		{
			HEADER_CODE,
			HEADER_UNITY_CODE,
			HEADER_VALUE,
			ID_ADDED_ARROW,
			ID_ADDED_BALLS,
			ID_ADDED_BOMB,
			ID_ADDED_FIREBALL,
			ID_ADDED_GOLD,
			ID_ADDED_LIFE,
			ID_ADDED_MAGIC,
			ID_ADDED_PACK,
			ID_ADDED_PEEK,
			ID_ADDED_PLUS_BALLS,
			ID_ADDED_SNAKE,
			ID_ADDED_THREE_BUBBLE,
			ID_ALL_LEVELS_COMPLETED,
			ID_ARROW,
			ID_ARROW_DETAILS,
			ID_ARROW_INCREASED,
			ID_AT_LEVEL,
			ID_AWARDED,
			ID_AWESOME,
			ID_BACK,
			ID_BIRDY_BLUE_ANI,
			ID_BIRDY_BLUE_DRAWING_ANI,
			ID_BIRDY_GREEN_ANI,
			ID_BIRDY_RED_ANI,
			ID_BLACK_STONE,
			ID_BLACK_STONE_NAME,
			ID_BOMB,
			ID_BOMB_DETAILS,
			ID_BOOST,
			ID_BOOSTER_TITLE,
			ID_BOOST_ARROW_WASTE,
			ID_BOOST_BOMB_WASTE,
			ID_BOOST_MAGIC_WASTE,
			ID_BOOST_PEEK_WASTE,
			ID_BUBBLES,
			ID_BUY,
			ID_BUY_BIG,
			ID_BUY_FULL_LIFE_TEXT,
			ID_CHARACTER,
			ID_CHRISTMAS_PACK,
			ID_CHRISTMAS_PACK_DESC,
			ID_CHURN_GIFT_MESSAGE,
			ID_CHURN_GIFT_TITLE,
			ID_COLLECT,
			ID_COLLECTED,
			ID_COLLECT_GIFT,
			ID_COLLECT_SPINWHEEL,
			ID_COMING_SOON,
			ID_COMPLETED,
			ID_CONNECT,
			ID_CONTINUE_DESCRIPTION,
			ID_CONTINUE_DESCRIPTION_1,
			ID_CONTINUE_TITLE,
			ID_CUTE,
			ID_DAYS,
			ID_DESCPRE_LEVELBOOSTERS,
			ID_DESC_NEVERLANDBOOSTERS,
			ID_DIALOGUES_54,
			ID_DISCONNECT,
			ID_DOUBLE_KEYS,
			ID_DOUBLE_KEYS_ADDED,
			ID_DOUBLE_KEYS_AWARDED,
			ID_DOUBLE_KEYS_DETAILS,
			ID_DOUBLE_SCORE,
			ID_DOUBLE_SCORE_DETAILS,
			ID_DRAGON_BOSS,
			ID_DRAGON_LEVEL_HELP,
			ID_EARNED_STARS,
			ID_EARNED_STARS_TEXT,
			ID_EARNED_STARS_TEXT_NEW,
			ID_ENABLE_BILLING,
			ID_ENABLE_IAP,
			ID_ENDING_IN,
			ID_EXIT,
			ID_EXIT_DIALOG,
			ID_FAKE_REVIEW_TEXT,
			ID_FBCONNECT_BACKUP,
			ID_FBCONNECT_COIN,
			ID_FBCONNECT_FRIENDS,
			ID_FBCONNECT_LIFE,
			ID_FB_CANT_CONNECT,
			ID_FB_INVITE_DIALOG,
			ID_FB_INVITE_DIALOG_DESC,
			ID_FB_LOGOUT_WARNING,
			ID_FIREBALL,
			ID_FIREBALL_DETAILS,
			ID_FIREBALL_WASTE,
			ID_FREE,
			ID_FREEZE,
			ID_FREEZE_ADDED,
			ID_FREEZE_AWARDED,
			ID_FREEZE_DETAILS,
			ID_FREE_FULL_LIFE,
			ID_FREE_GAME,
			ID_FROST_BUBBLE,
			ID_FROST_BUBBLE_NAME,
			ID_FULL,
			ID_FULL_LIFE,
			ID_GET_GOLD,
			ID_GIFT,
			ID_GOLD,
			ID_GOOD,
			ID_GREAT,
			ID_GREEN,
			ID_GUEST,
			ID_HELLO,
			ID_HOW_TO_PLAY,
			ID_INDEPENDENCE_PACK,
			ID_INDEPENDENCE_PACK_DESC,
			ID_INGAMEBOOST_DESC,
			ID_INVITE_FRIENDS_TEXT_1,
			ID_INVITE_FRIENDS_TEXT_2,
			ID_INVITE_FRIENDS_TEXT_3,
			ID_INVITE_FRIENDS_TEXT_4,
			ID_INVITE_FRIENDS_TEXT_5,
			ID_INVITE_FRIENDS_TEXT_6,
			ID_INVITE_FRIENDS_TEXT_7,
			ID_INVITE_FRIEND_GIFT_TITLE,
			ID_INVITE_FRIEND_NEW_USER_INFO,
			ID_KILL,
			ID_LEVEL,
			ID_LEVEL_RESTART_DESC,
			ID_LEVEL_UP,
			ID_LEVEL_UP_DESCRIPTION,
			ID_LIFE_FULL,
			ID_LIFE_FULL_NOTIFICATION,
			ID_LOCAL_GIFT_IN,
			ID_LOGOUT,
			ID_LOVABLE,
			ID_LOVE,
			ID_MAGIC,
			ID_MAGIC_DETAILS,
			ID_MAGIC_WHEEL,
			ID_MEET_AT_LEVEL,
			ID_MEET_BOSS,
			ID_MINION1,
			ID_MINION2,
			ID_MINION3,
			ID_MINI_BOSS,
			ID_MUSHROOM,
			ID_MUSHROOM_NAME,
			ID_NEVERLAND_CONTINUE,
			ID_NEVERLAND_CONTINUE_TITLE_2,
			ID_NEVERLAND_FAILED_TO_GET_TICKET,
			ID_NEVERLAND_TICKET_MSG,
			ID_NEVERLAND_TICKET_READY_TITLE,
			ID_NEVERLAND_TITLE,
			ID_NEVERLAND_UNLOCK,
			ID_NEVERLAND_UPDATE_TITLE,
			ID_NEWAPP_1,
			ID_NEWAPP_2,
			ID_NEWAPP_3,
			ID_NEW_BALL,
			ID_NEW_DRAGON,
			ID_NEW_GAME,
			ID_NEXT,
			ID_NEXT_IN,
			ID_NO,
			ID_NOTIFICATION_MINION,
			ID_NOTIFICATION_MINION_MSG,
			ID_NOTIFICATION_MINI_MSG,
			ID_NOTIFICATION_TITLE_BOSS_WACKY,
			ID_NOTIFICATION_TITLE_BOSS_YETI,
			ID_NOTIFICATION_YETI_MSG,
			ID_NOTI_MSG_1,
			ID_NOTI_MSG_10,
			ID_NOTI_MSG_2,
			ID_NOTI_MSG_3,
			ID_NOTI_MSG_4,
			ID_NOTI_MSG_5,
			ID_NOTI_MSG_6,
			ID_NOTI_MSG_7,
			ID_NOTI_MSG_8,
			ID_NOTI_MSG_9,
			ID_NO_CHARGE,
			ID_NO_INTERNET,
			ID_OK,
			ID_OPEN,
			ID_OT_426,
			ID_OT_527,
			ID_OUT_OF_LIVES,
			ID_PARACHUTE,
			ID_PARACHUTE_ADDED,
			ID_PARACHUTE_AWARDED,
			ID_PARACHUTE_DETAILS,
			ID_PEEK,
			ID_PEEK_DESCRIPTION,
			ID_PINK,
			ID_PLAY,
			ID_PLAY_FRIENDS,
			ID_PLAY_MORE,
			ID_PLUS_BALLS,
			ID_PLUS_BALLS_AWARDED,
			ID_PLUS_BALLS_DETAILS,
			ID_PLY_CHARACTER1,
			ID_PLY_CHARACTER2,
			ID_PLY_CHARACTER3,
			ID_PLY_CHARACTER4,
			ID_PLY_CHARACTER5,
			ID_PLY_CHARACTER6,
			ID_PLY_CHARACTER7,
			ID_POWERUPS,
			ID_PREMIUM_PACK,
			ID_PREMIUM_PACK_DESC,
			ID_PURCHASE_FAILED,
			ID_QUEST_HELP_BOOSTER_DESCRIPTION,
			ID_QUEST_HELP_BUBBLE_DESCRIPTION,
			ID_QUEST_HELP_DRAGON_DESCRIPTION,
			ID_QUEST_HELP_STAR_DESCRIPTION,
			ID_QUEST_INFO,
			ID_QUEST_POP_GREEN_BUBBLE,
			ID_QUEST_POP_PINK_BUBBLE,
			ID_QUEST_POP_YELLOW_BUBBLE,
			ID_QUIT_GAME,
			ID_RANDOM,
			ID_RATE_TEXT_1,
			ID_RATE_TEXT_2,
			ID_RATE_TEXT_3,
			ID_RATE_TEXT_4,
			ID_RATE_TEXT_5,
			ID_RATE_TEXT_6,
			ID_RATE_TEXT_7,
			ID_READY,
			ID_REFILL_LIFE,
			ID_RESCUE,
			ID_RESCUE_ATTACK_ONE,
			ID_RESCUE_ATTACK_TWO,
			ID_RESCUE_BLUE,
			ID_RESCUE_GREEN,
			ID_RESCUE_PINK,
			ID_RESCUE_PURPLE,
			ID_RESCUE_RED,
			ID_RESCUE_YELLOW,
			ID_RESTART,
			ID_RESTORE_COMPLETED,
			ID_REWARD_VIDEO,
			ID_SALE,
			ID_SALE_FOOTER,
			ID_SALE_NOTIF_DESC,
			ID_SALE_NOTIF_DESC_1,
			ID_SALE_NOTIF_DESC_2,
			ID_SALE_NOTIF_TITLE,
			ID_SHARE_TEXT_1,
			ID_SHARE_TEXT_10,
			ID_SHARE_TEXT_11,
			ID_SHARE_TEXT_12,
			ID_SHARE_TEXT_13,
			ID_SHARE_TEXT_14,
			ID_SHARE_TEXT_15,
			ID_SHARE_TEXT_2,
			ID_SHARE_TEXT_3,
			ID_SHARE_TEXT_4,
			ID_SHARE_TEXT_5,
			ID_SHARE_TEXT_6,
			ID_SHARE_TEXT_7,
			ID_SHARE_TEXT_8,
			ID_SHARE_TEXT_9,
			ID_SHIELD,
			ID_SHIELD_ADDED,
			ID_SHIELD_AWARDED,
			ID_SHIELD_DETAILS,
			ID_SKELETON_BUBBLE,
			ID_SKELETON_BUBBLE_NAME,
			ID_SMILEY_BUBBLE,
			ID_SMILEY_BUBBLE_NAME,
			ID_SNAKE,
			ID_SNAKE_DETAILS,
			ID_SNAKE_WASTE,
			ID_SOCIAL_REWARD_FB_INVITE,
			ID_SOCIAL_REWARD_FB_INVITE_ERROR,
			ID_SOCIAL_REWARD_FB_POST_ERROR,
			ID_SPECIAL_DEAL,
			ID_SPIN_NOW,
			ID_SPIN_WHEEL_NOTIFICATION,
			ID_SPIN_WHEEL_READY,
			ID_SPLASH,
			ID_SPLASH_ADDED,
			ID_SPLASH_DETAILS,
			ID_STARS,
			ID_STAR_BUBBLE,
			ID_STAR_BUBBLE_NAME,
			ID_STONE_BUBBLE,
			ID_STONE_BUBBLE_NAME,
			ID_SUPER_BOMB,
			ID_SUPER_BOMB_ADDED,
			ID_SUPER_BOMB_AWARDED,
			ID_SUPER_BOMB_DETAILS,
			ID_SURPRISE_BOOST,
			ID_THANK_YOU,
			ID_THREE_BUBBLE,
			ID_THREE_BUBBLE_AWARDED,
			ID_THREE_BUBBLE_DETAILS,
			ID_THUNDER_BALL,
			ID_THUNDER_BOOST,
			ID_THUNDER_BOOST_DETAILS,
			ID_THUNDER_BUBBLE_NAME,
			ID_TIME_TO_FULL,
			ID_TOURNEY,
			ID_TOURNEY_COUNTRY,
			ID_TOURNEY_END_NOTIFICATION_MESSAGE,
			ID_TOURNEY_END_NOTIFICATION_TITLE,
			ID_TOURNEY_END_WARNING_NOTIFICATION_MESSAGE,
			ID_TOURNEY_END_WARNING_NOTIFICATION_TITLE,
			ID_TOURNEY_ERROR_LENGTH,
			ID_TOURNEY_ERROR_PROFANE,
			ID_TOURNEY_GLOBAL,
			ID_TOURNEY_LAST_SEASON,
			ID_TOURNEY_LEAGUE,
			ID_TOURNEY_PROFILE,
			ID_TOURNEY_REFRESH_STATUS,
			ID_TOURNEY_START_NOTIFICATION_MESSAGE,
			ID_TOURNEY_START_NOTIFICATION_TITLE,
			ID_TOURYEY_VIP,
			ID_TREASURE,
			ID_TRY_ME,
			ID_TUTORIAL_REBOUND_DESCRIPTION,
			ID_TUTORIAL_REBOUND_TITLE,
			ID_UNLOCKED,
			ID_UNLOCK_TEXT,
			ID_USE,
			ID_WELCOME_PACK,
			ID_WELCOME_PACK_DESC,
			ID_WHEEL_FREE_SPIN,
			ID_WIN,
			ID_WONDERFUL,
			ID_WORTH,
			ID_YELLOW,
			ID_YES,
			ID_YOU_WIN
		}

		public readonly string[] rowNames = Enum.GetNames(typeof(rowIds));

		private static Localization instance;

		private readonly LocalizationRow[] rows;

		public static Localization Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new Localization();
				}
				return instance;
			}
		}

		private Localization()
		{
			rows = new LocalizationRow[rowNames.Length];
			string[] columns = new string[0];

			TextAsset sheet = Resources.Load<TextAsset>("Localization");
			if (sheet == null)
			{
				Debug.LogError("Localization: Resources/Localization is missing");
			}
			else
			{
				List<List<string>> lines = ReadCsv(sheet.text);
				if (lines.Count > 0)
				{
					columns = lines[0].GetRange(1, lines[0].Count - 1).ToArray();
				}
				for (int i = 1; i < lines.Count; i++)
				{
					int index = Array.IndexOf(rowNames, lines[i][0]);
					if (index >= 0)
					{
						rows[index] = new LocalizationRow(columns, lines[i].GetRange(1, lines[i].Count - 1).ToArray());
					}
				}
			}

			for (int i = 0; i < rows.Length; i++)
			{
				if (rows[i] == null)
				{
					rows[i] = new LocalizationRow(columns, new string[0]);
				}
			}
		}

		public LocalizationRow GetRow(rowIds id)
		{
			return rows[(int)id];
		}

		/// <summary>
		/// Splits CSV text into lines of cells; a quoted cell may hold commas, line breaks and doubled quotes.
		/// </summary>
		private static List<List<string>> ReadCsv(string text)
		{
			List<List<string>> lines = new List<List<string>>();
			List<string> line = new List<string>();
			StringBuilder cell = new StringBuilder();
			bool quoted = false;

			for (int i = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"')
					{
						cell.Append(c);
					}
					else if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append(c);
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					line.Add(cell.ToString());
					cell.Length = 0;
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					line.Add(cell.ToString());
					cell.Length = 0;
					lines.Add(line);
					line = new List<string>();
				}
				else
				{
					cell.Append(c);
				}
			}
			if (cell.Length > 0 || line.Count > 0)
			{
				line.Add(cell.ToString());
				lines.Add(line);
			}
			lines.RemoveAll(l => l.Count == 1 && l[0].Length == 0);
			return lines;
		}
	}
}
