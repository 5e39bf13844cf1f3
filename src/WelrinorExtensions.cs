/*
 * Extension methods used across the app. They cover string and char helpers, including a
 * reordering for right-to-left text, pivot-to-vector mapping, and array and list utilities. They
 * also format dates, intervals, time spans and numbers, parse query strings and project vectors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Welrinor;

public static class WelrinorExtensions {

    public static string Reverse(this string input) {
        return new string(input.ToCharArray().Reverse().ToArray());
    }

    private static char[] neutralAscii = {' '};
    //when string has left to right string in between of right to left numbers, it keeps printing numbers first followed by the text.
    public static string ValidateRTL(this string input) {
        if (string.IsNullOrEmpty(input)) {
            return string.Empty;
        }
        var arr = input.ToCharArray();
        var i = -1;
        for (var j = 0; j < arr.Length; j++) {
            if (i == -1 && arr[j].IsASCII()) {
                i = j;
            }
            else if (i != -1 && !arr[j].IsASCII()) {
                arr.Swap(i, j - 1);
                i = -1;
            }
        }
        if (i != -1) {
            while (i < arr.Length && arr[i].IsNeutralASCII()) {
                i++;
            }
            // If the trailing run is only spaces, i reaches the length and Swap does nothing
            // because start is not below end.
            arr.Swap(i, arr.Length - 1);
        }
        return new string(arr);
    }

    /// <summary>
    /// Any code unit below 128 counts, so digits, Latin letters, punctuation and spaces all
    /// qualify.
    /// </summary>
    public static bool IsASCII(this char input) {
        return input < 128;
    }

    public static bool IsNeutralASCII(this char input) {
        return neutralAscii.Contains(input);
    }

    /// <summary>
    /// Reverses the segment from start to end inclusive; when start is not below end nothing
    /// changes.
    /// </summary>
    public static void Swap(this char[] input, int start, int end) {
        while (start < end) {
            var tmp = input[start];
            input[start] = input[end];
            input[end] = tmp;
            start++;
            end--;
        }
    }

    public static bool IsNone(this WelrinorPivot value) {
        return value == WelrinorPivot.None;
    }

    /// <summary>
    /// Maps a pivot to normalized coordinates with the origin at bottom-left; None and any unlisted
    /// value give the centre.
    /// </summary>
    public static Vector2 ToVector2Orig(this WelrinorPivot value) {
        if (value == WelrinorPivot.TopLeft) {
            return new Vector2(0, 1);
        }
        if (value == WelrinorPivot.TopCenter) {
            return new Vector2(0.5f, 1);
        }
        if (value == WelrinorPivot.TopRight) {
            return new Vector2(1, 1);
        }
        if (value == WelrinorPivot.BottomLeft) {
            return new Vector2(0, 0);
        }
        if (value == WelrinorPivot.BottomCenter) {
            return new Vector2(0.5f, 0);
        }
        if (value == WelrinorPivot.BottomRight) {
            return new Vector2(1, 0);
        }
        if (value == WelrinorPivot.Middle) {
            return new Vector2(0.5f, 0.5f);
        }
        return new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// Uses the same corners as ToVector2Orig but pushed outside the unit square, to -0.2 or 1.2
    /// horizontally and -0.25 or 1.25 vertically. Any pivot other than Middle or None is logged as
    /// an error.
    /// </summary>
    public static Vector2 ToVector2(this WelrinorPivot value) {
        if (value != WelrinorPivot.Middle && value != WelrinorPivot.None) {
            Debug.LogError("Opening popup from corner: " + value);
        }

        if (value == WelrinorPivot.TopLeft) {
            return new Vector2(-0.2f, 1.25f);
        }
        if (value == WelrinorPivot.TopCenter) {
            return new Vector2(0.5f, 1.25f);
        }
        if (value == WelrinorPivot.TopRight) {
            return new Vector2(1.2f, 1.25f);
        }
        if (value == WelrinorPivot.BottomLeft) {
            return new Vector2(-0.2f, -0.25f);
        }
        if (value == WelrinorPivot.BottomCenter) {
            return new Vector2(0.5f, -0.25f);
        }
        if (value == WelrinorPivot.BottomRight) {
            return new Vector2(1.2f, -0.25f);
        }
        if (value == WelrinorPivot.Middle) {
            return new Vector2(0.5f, 0.5f);
        }
        return new Vector2(0.5f, 0.5f);
    }

    /// <summary>
    /// A null array gives false; Array.IndexOf compares with Equals.
    /// </summary>
    public static bool Contains<T>(this T[] arr, T item) {
        if (arr == null) {
            return false;
        }
        return Array.IndexOf(arr, item) > -1;
    }

    /// <summary>
    /// Parses case-insensitively; Enum.Parse throws for a name that is not in the enum.
    /// </summary>
    public static T ToEnum<T>(this string value) {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// Pads to four digits: 7 gives "0007", and longer numbers are unchanged.
    /// </summary>
    public static string ToLevelString(this int value) {
        return value.ToString("D4");
    }

    /// <summary>
    /// Returns the fraction along AB of value's projection onto that line, ignoring any offset
    /// across it. For example, a=(0,0,0), b=(10,0,0) and value=(5,3,0) give 50/100 = 0.5. When a
    /// equals b the divisor is zero.
    /// </summary>
    public static float InverseLerp(this Vector3 value, Vector3 a, Vector3 b) {
        var AB = b - a;
        var AV = value - a;
        return Vector3.Dot(AV, AB) / Vector3.Dot(AB, AB);
    }

    public static float InverseLerp(this Vector2 value, Vector2 a, Vector2 b) {
        var AB = b - a;
        var AV = value - a;
        return Vector2.Dot(AV, AB) / Vector2.Dot(AB, AB);
    }

    /// <summary>
    /// A Fisher–Yates shuffle that swaps each position from the end with a random earlier or equal
    /// index, seeded from the current millisecond of the clock.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list) {
        System.Random rng = new System.Random(DateTime.Now.Millisecond);
        int n = list.Count;
        while (n > 1) {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    /// <summary>
    /// A num of zero or less adds nothing.
    /// </summary>
    public static void AddN<T>(this IList<T> list, T elem, int num) {
        for (var i = 0; i < num; ++i) {
            list.Add(elem);
        }
    }

    public static string TruncateMaxLength(this string val, int maxLength) {
        if (val.Length > maxLength) {
            return val.Substring(0, maxLength);
        }

        return val;
    }

    private static T tl<T>(T item) where T : ICloneable {
        return (T)item.Clone();
    }

    /// <summary>
    /// Builds a new List in which every element comes from its own Clone, so copy depth depends on
    /// that Clone.
    /// </summary>
    public static IList<T> WelrinorClone<T>(this IList<T> listToClone) where T : ICloneable {
        return listToClone.Select(item => tl(item)).ToList();
    }

    /// <summary>
    /// The "u" format gives "yyyy-MM-dd HH:mm:ssZ" and does not convert the time to UTC itself.
    /// </summary>
    public static string ToWelrinorUtcString(this DateTime time) {
        return time.ToString("u");
    }

    public static string ToWelrinorString(this DateTime time) {
        return time.ToString("s");
    }

    /// <summary>
    /// Example: start 3, end 7 gives "[3:7]".
    /// </summary>
    public static string ToWelrinorString(this Interval interval) {
        return "[" + interval.start + ":" + interval.end + "]";
    }

	public static string ToWelrinorString<T>(this IList<T> list) {
		return WelrinorJsonConvert.SerializeObject(list, string.Empty);
	}

	public static string ToWelrinorString<T>(this IEnumerable<T> list) {
		return WelrinorJsonConvert.SerializeObject(list, string.Empty);
	}

    /// <summary>
    /// Spans of 4 days or more show whole days plus the localized word. Spans of an hour or more
    /// show total hours, so 26h 5m 9s gives "26:05:09". Shorter spans give "MM:SS", such as
    /// "03:07".
    /// </summary>
    public static string ToWelrinorString(this TimeSpan span) {
        if (span.TotalDays >= 4) {
            return string.Format("{0} {1}", (int)span.TotalDays, TextStrings.Get(Google2u.Localization.rowIds.ID_DAYS));
        }
        if (span.TotalHours >= 1) {
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }
        return string.Format("{0:00}:{1:00}", (int)span.TotalMinutes, span.Seconds);
    }

    /// <summary>
    /// Pads to three digits: 5 gives "005".
    /// </summary>
    public static string ToBallsString(this int value) {
        return value.ToString("D3");
    }

    /// <summary>
    /// MinValue is the value the prefs readers return for a missing date, so this reports whether a
    /// date was actually stored.
    /// </summary>
    public static bool IsValidDate(this DateTime dateTime) {
        return DateTime.MinValue != dateTime;
    }

    /// <summary>
    /// Skips pairs with no '=' or an empty name, unescapes both parts, and lets a later duplicate
    /// overwrite an earlier one. For example, "?a=1&amp;b=x%20y" gives a="1" and b="x y".
    /// </summary>
    public static Dictionary<string, string> ParseQueryString(this Uri uri) {
        var dict = new Dictionary<string, string>();
        if (uri == null) {
            return dict;
        }
        foreach (string pair in uri.Query.TrimStart('?').Split('&')) {
            int i = pair.IndexOf('=');
            if (i > 0) {
                dict[Uri.UnescapeDataString(pair.Substring(0, i))] = Uri.UnescapeDataString(pair.Substring(i + 1));
            }
        }
        return dict;
    }

    /// <summary>
    /// The Uri constructor throws on a malformed string.
    /// </summary>
    public static Uri CovertToURI(this string value) {
        return new Uri(value);
    }

    /// <summary>
    /// True when more than daysToCompare days have passed on the UnbiasedTime UTC clock;
    /// subtraction ignores DateTime.Kind, so dateTime should be in UTC. The AppConfig test flag
    /// forces true.
    /// </summary>
    public static bool IsDayDifference(this DateTime dateTime, int daysToCompare) {
        if (AppConfig.TEST_DAY_DIFFERENCE) {
            return true;
        }
        return (UnbiasedTime.Instance.UtcNow() - dateTime).TotalDays > daysToCompare;
    }
}
