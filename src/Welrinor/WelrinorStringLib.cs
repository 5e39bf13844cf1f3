/*
 * Static string helpers for logging, URLs, prices, durations and display text. Most scan the input
 * character by character to separate digits from surrounding text, then build a new string, and
 * the n0 and n2 formats follow the current culture's separators. Several build on each other:
 * GetDaysString falls back to getNumberString for huge values, getCurrencyString wraps
 * getCurrency, and RandomizeWeekly and RandomizeDaily call RandomizeDays with fixed spans.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Welrinor
{
	/// <summary>
	/// Welrinor string lib.
	/// </summary>
	public static class WelrinorStringLib
	{
		/// <summary>
		/// The longest chunk printed per log line.
		/// </summary>
		private const int MAX_PRINT = 400;
		/// <summary>
		/// Determines whether this instance is list null or empty the specified objs.
		/// </summary>
		/// <returns><c>true</c> if this instance is list null or empty the specified objs; otherwise, <c>false</c>.</returns>
		/// <param name="objs">Objects.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static bool IsListNullOrEmpty< T >(List< T > objs)
		{
			return objs == null || objs.Count == 0;
		}
		/// <summary>
		/// Gets the number.
		/// </summary>
		/// <returns>The number.</returns>
		/// <param name="name">Name.</param>
		public static int GetNumber(string name)
		{
			// Joins every digit found anywhere in the string and ignores all other characters:
			// "lvl3_b12" gives 312 and a string with no digits gives 0; a very long run of digits
			// wraps around int in the default unchecked context.
			int res = 0;
			for (int i = 0; i < name.Length; i++)
			{
				// Determine if the char is a decimal digit.
				if (Char.IsDigit(name[i]))
				{
					// Append the digit to the numeric string.
					res *= 10; res += (int) Char.GetNumericValue(name[i]);
				}
			}
			return res;
		}
		/// <summary>
		/// Gets the path.
		/// </summary>
		/// <returns>The path.</returns>
		/// <param name="child">Child.</param>
		public static string GetPath(this Transform child , bool prependSceneName = true)
		{
			string s = string.Empty;
			while (child != null)
			{
				// Walks up to the root and puts each name in front, so the result ends with a dot:
				// Root, Panel, Button gives "Root.Panel.Button." and then the active scene name is
				// added in front.
				s = child.name + "." + s;
				child = child.parent;
			}
			if (prependSceneName)
			{
				s = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "." + s;
			}
			return s;
		}
		/// <summary>
		/// Gets the new price.
		/// </summary>
		/// <returns>The new price.</returns>
		/// <param name="price">Price.</param>
		/// <param name="multi">Multi.</param>
		public static string GetNewPrice(string price, float multi)
		{
			StringBuilder start = new StringBuilder();
			StringBuilder end = new StringBuilder();
			StringBuilder num = new StringBuilder();
			bool isFloatMode = false;
			// Splits the price into a prefix, a run of digits and dots, and a suffix: "$4.99 USD"
			// gives "$", "4.99" and " USD". After the first digit, every other character goes to
			// the suffix, while any later digits are still added to the number.
			foreach (char c in price.ToCharArray())
			{
				if (IsFloatChar(c))
				{
					isFloatMode = true;
					num.Append(c);
				}
				else
				{
					if (isFloatMode)
					{
						end.Append(c);
					}
					else
					{
						start.Append(c);
					}
				}
			}

			float val;
			string ret = price;

			// Multiplies, rounds to a whole value and subtracts 0.01: "$4.99 USD" with multi 2
			// gives 9.98, then 10, then "$9.99 USD"; a value that rounds below 1 is kept as multiplied.
			// If the number does not parse, the input is returned unchanged.
			if (float.TryParse(num.ToString(), out val))
			{
				val *= multi;
				int intVal = (int) System.Math.Round(val, 0);
				if (intVal >= 1)
				{
					val = (float) intVal - 0.01f;
				}
				ret = start.ToString() + val.ToString("n2") + end.ToString();
			}
			return ret;
		}
		/// <summary>
		/// Determines whether this instance is float char the specified c.
		/// </summary>
		/// <returns><c>true</c> if this instance is float char the specified c; otherwise, <c>false</c>.</returns>
		/// <param name="c">C.</param>
		private static bool IsFloatChar(char c)
		{
			return (c >= '0' && c <= '9') || (c == '.');
		}
		/// <summary>
		/// Randomizes the days.
		/// </summary>
		/// <returns>The days.</returns>
		/// <param name="url">URL.</param>
		/// <param name="resetDays">Reset days.</param>
		public static string RandomizeDays(string url , int resetDays)
		{
			if (string.IsNullOrEmpty(url))
			{
				return url;
			}
			// Trailing ? and & are removed so the separator added next is not doubled; the length
			// check always leaves at least two characters.
			while (url.Length > 2 && (url.EndsWith("?") || url.EndsWith("&")))
			{
				url = url.Substring(0, url.Length - 1);
			}
			StringBuilder urlBuilder = new StringBuilder();
			urlBuilder.Append(url);
			if (url.Contains("?") == false)
			{
				urlBuilder.Append("?");
			}
			else
			{
				urlBuilder.Append("&");
			}
			// Integer division groups the days of the month: with resetDays 7, day 15 gives 2, so
			// for year Y in month 3 the token is Y0302. It changes about every seven days and also
			// at every new month; daily use gives day 15 as Y0315.
			int day = DateTime.Now.Day / resetDays;
			urlBuilder.AppendFormat("dtDay={0}", DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + day.ToString("00"));
			return urlBuilder.ToString();
		}
		/// <summary>
		/// Randomizes the weekly.
		/// </summary>
		/// <returns>The weekly.</returns>
		/// <param name="url">URL.</param>
		public static string RandomizeWeekly(string url)
		{
			return RandomizeDays(url, 7);
		}
		/// <summary>
		/// Randomizes the daily.
		/// </summary>
		/// <returns>The daily.</returns>
		/// <param name="url">URL.</param>
		public static string RandomizeDaily(this string url)
		{
			return RandomizeDays(url, 1);
		}
		/// <summary>
		/// Removes the parameters.
		/// </summary>
		/// <returns>The parameters.</returns>
		/// <param name="url">URL.</param>
		public static string RemoveParams(this string url)
		{
			// Only a ? after position 0 cuts the string, so a string that begins with ? is
			// returned whole.
			int i = url.IndexOf('?');
			if (i > 0)
			{
				url = url.Substring(0, i);
			}
			return url;
		}

		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="objs">Objects.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		[Obsolete("User ToWelrinorString instead")]
		public static string ToListString< T >(IEnumerable< T > objs)
		{
			return objs.ToWelrinorString();
		}

		/// <summary>
		/// To the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="objs">Objects.</param>
		/// <typeparam name="T1">The 1st type parameter.</typeparam>
		/// <typeparam name="T2">The 2nd type parameter.</typeparam>
		public static string ToDictString< T1, T2 >(Dictionary< T1, T2 > objs)
		{
			// A null dictionary still produces the type header and empty brackets; keys and values
			// are written through their own ToString.
			StringBuilder res = new StringBuilder();
			res.Append("Dictionary (");
			res.Append(typeof(T1).Name);
			res.Append(" , ");
			res.Append(typeof(T2).Name);
			res.Append(") [ ");
			if (objs != null)
			{
				foreach (var pair in objs)
				{
					res.Append("(");
					res.Append(pair.Key);
					res.Append(",");
					res.Append(pair.Value);
					res.Append(") ");
				}
			}
			res.Append("]");
			return res.ToString();
		}
		/// <summary>
		/// Prints the big string.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="val">Value.</param>
		public static void PrintBigString(string name, string val)
		{
			PrintBigString(name, val, 1);
		}
		/// <summary>
		/// Prints the big string.
		/// </summary>
		/// <param name="name">Name.</param>
		/// <param name="val">Value.</param>
		/// <param name="part">Part.</param>
		private static void PrintBigString(string name, string val, int part)
		{
			// Prints 400-character chunks recursively with a part number: 900 characters print as
			// [1] and [2], then [3-end] with the last 100.
			if (val.Length > MAX_PRINT)
			{
				WelrinorLog.Info(string.Format("{0}[{1}] {2}", name, part, val.Substring(0, MAX_PRINT)));
				PrintBigString(name, val.Substring(MAX_PRINT), part + 1);
			}
			else
			{
				WelrinorLog.Info(string.Format("{0}[{1}-end] {2}", name, part, val));
			}
		}
		/// <summary>
		/// Gets the time string.
		/// </summary>
		/// <returns>The time string.</returns>
		/// <param name="span">Span.</param>
		[Obsolete("User ToWelrinorString instead")]
		public static string GetTimeString(TimeSpan span)
		{
			return span.ToWelrinorString();
		}
		/// <summary>
		/// Gets the time string from seconds.
		/// </summary>
		/// <returns>The time string from seconds.</returns>
		/// <param name="seconds">Seconds.</param>
		public static string GetTimeStringFromSeconds(int seconds)
		{
			// Minutes are not rolled into hours: 3725 seconds gives "62:05".
			return string.Format("{0:00}:{1:00}", (seconds / 60), (seconds % 60));
		}
		/// <summary>
		/// Gets the days string.
		/// </summary>
		/// <returns>The days string.</returns>
		/// <param name="numDays">Number of days.</param>
		public static string GetDaysString(long numDays)
		{
			// Up to 999 days are printed as days. Larger counts are turned into years using
			// 365.242 days per year, so 1000 days gives "2.74y", and more than 999 years are
			// passed through getNumberString.
			if (numDays <= 999)
			{
				return numDays + "d";
			}
			else
			{
				float y = numDays / 365.242f;

				if (y <= 999)
				{
					return y.ToString("n2") + "y";
				}
				else
				{
					return string.Format("{0}y" , getNumberString((long) y , true));
				}
			}
		}
		/// <summary>
		/// Gets the currency string.
		/// </summary>
		/// <returns>The currency string.</returns>
		/// <param name="price">Price.</param>
		private static decimal? getCurrency(string price)
		{
			try
			{
				// First tries a currency-style parse of the whole string using the current
				// culture.
				return decimal.Parse(price, System.Globalization.NumberStyles.Currency);
			}
			catch (Exception) { }

			try
			{
				// On failure, text after the last digit and before the first digit is cut away, so
				// "USD 4.99 (tax)" becomes "4.99" and is parsed again; null is returned if both
				// attempts throw.
				if (price.LastIndexOfAny("0123456789".ToCharArray()) != price.Length - 1)
				{
					price = price.Remove(price.LastIndexOfAny("0123456789".ToCharArray()) + 1);
				}
				if (price.IndexOfAny("0123456789".ToCharArray()) != -1)
				{
					price = price.Substring(price.IndexOfAny("0123456789".ToCharArray()));
				}
				return decimal.Parse(price, System.Globalization.NumberStyles.Currency);
			}
			catch (Exception) { }
			return null;
		}

		/// <summary>
		/// Gets the currency string due to currency string not being accurate for some countries.
		/// </summary>
		/// <returns>The currency string.</returns>
		/// <param name="price">Price.</param>
		public static string getCurrencyString(string price)
		{
			decimal? cur = getCurrency(price);
			// Null when parsing fails; otherwise decimal's own ToString, which drops any currency
			// symbol.
			return cur.HasValue ? cur.Value.ToString() : null;
		}
		/// <summary>
		/// Gets the currency string due to currency string not being accurate for some countries.
		/// </summary>
		/// <returns>The currency string.</returns>
		/// <param name="price">Price.</param>
		public static string getCurrencyString(float price)
		{
			return price.ToString();
		}
		/// <summary>
		/// Gets the float string.
		/// </summary>
		/// <returns>The float string.</returns>
		/// <param name="val">Value.</param>
		public static string getFloatString(float val)
		{
			return val.ToString("n2");
		}
		/// <summary>
		/// Gets the number string of an int.
		/// </summary>
		public static string getNumberString(this int value, bool useK = true)
		{
			return getNumberString((long) value, useK);
		}
		/// <summary>
		/// Gets the number string.
		/// </summary>
		/// <returns>The number string.</returns>
		/// <param name="value">Value.</param>
		/// <param name="useK">If set to <c>true</c> use k.</param>
		public static string getNumberString(long value, bool useK = true)
		{
			// With useK: 10,000,000 and above gives millions to two places (12,500,000 gives
			// 12.5M); 1,000,000 to 9,999,999 gives whole thousands (2,500,000 gives 2500K); 10,000
			// to 999,999 gives thousands to two places (12,500 gives 12.5K). Smaller values, or
			// useK false, use grouped digits.
			if (useK)
			{
				// Long only goes up to 9 quintillion, so XXX,XXX,XXX,XXX,XXX.XXXM

				if (value >= 10000000)
				{
					float tmp = value / 1000000f;
					return string.Format("{0:0.##}", tmp) + "M";
				}

				if (value >= 1000000)
				{
					float tmp = value / 1000f;
					return string.Format("{0:0}", tmp) + "K";
				}

				if (value >= 10000)
				{
					float tmp = value / 1000f;
					return string.Format("{0:0.##}", tmp) + "K";
				}
			}
			return value.ToString("n0");
		}
		/// <summary>
		/// Truncate the specified name and maxLength.
		/// </summary>
		/// <param name="name">String to be truncated.</param>
		/// <param name="maxLength">Max length.</param>
		public static string Truncate(string name, int maxLength)
		{
			if (!String.IsNullOrEmpty(name))
			{
				// The string is trimmed first, so the length test ignores outer spaces.
				name = name.Trim();

				if (name.Length > maxLength)
				{
					//Truncate
					name = name.Substring(0, maxLength + 1);

					if (name.Contains(" ")) //If space, truncate on unfinished word.
					{
						name = name.Substring(0, name.LastIndexOf(' '));
					}
					else
					{
						name = name.Substring(0, maxLength);
					}
				}
			}
			return name;
		}
		/// <summary>
		/// Break the specified string at each max character per line escape backslash n. Will remove additional trail space.
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="maxCharPerLine">Max char per line.</param>
		public static string Break(string value, int maxCharPerLine)
		{
			string result = string.Empty;
			// Cuts at fixed character positions rather than at word breaks, then trims each piece:
			// "abcdef gh" with 4 gives "abcd", "ef g" and "h", joined with newlines.
			for (int i = 0; i < value.Length; i += maxCharPerLine)
			{
				if (i != 0)
				{
					result += "\n";
				}

				if ((i + maxCharPerLine) > value.Length)
				{
					result += value.Substring(i).Trim();
					break;
				}
				result += value.Substring(i, maxCharPerLine).Trim();
			}
			return result;
		}
	}
}
