/*
 * Random helpers built on UnityEngine.Random: percentage scaling, deviation around a value, coin
 * flips, weighted bools, and picks from argument lists, arrays and lists. WelrinorBetween pairs a
 * value with bounds that both count as inside, and GetBetween returns the value of the first pair
 * whose bounds enclose a key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Welrinor {

public class WelrinorBetween<TBound, TRes> {
	public TBound Upper;
	public TBound Lower;

	public TRes Value;
	
	public WelrinorBetween(TRes value, TBound lower, TBound upper)
	{
		this.Value = value;
		this.Lower = lower;
		this.Upper = upper;
	}
}

public static class WelrinorRandom
{
    /// <summary>
    /// Scales the magnitude and keeps the sign; percent 10 with value -5 gives 1.1 × 5 = 5.5, which
    /// is then negated to -5.5.
    /// </summary>
    public static float AddPercent(int percent, float value) {
        float val = 0;
        val = (1 + (percent / 100f))*Mathf.Abs(value);
        if ( value < 0 ) {
            val = -val;
        }
        
        return val;
    }
    
    
	/// <summary>
	/// deviation is a fraction: value 10 with deviation 0.2 gives 8 to 12. For negative values the
	/// bounds swap so the lower one comes first, so -10 gives -12 to -8, and 0 always gives 0.
	/// </summary>
	public static float getRandomDeviation (float value, float deviation)
	{
		if (value > 0) {
			return UnityEngine.Random.Range (value * (1 - deviation), value * (1 + deviation));
		} else {
			return UnityEngine.Random.Range (value * (1 + deviation), value * (1 - deviation));
		}
	}
	
	public static int getRandomSign ()
	{
		
		if (UnityEngine.Random.value < 0.5) {
			return -1;
		} else {
			return 1;
		}
	}
	
	public static bool getRandomBool ()
	{
		return getRandomSign () == 1;
	}

	/// <summary>
	/// trueWeightage is a percent; 30 returns true when Random.value is at most 0.3.
	/// </summary>
	public static bool getRandomWeightageBool(float trueWeightage = 50){
		if (UnityEngine.Random.value <= trueWeightage/100) {
			return true;
		} else {
			return false;
		}
	}
	
	public static int getRandomIndex<T> (T[] objects)
	{
		
		return UnityEngine.Random.Range (0, objects.Length);
	}
	
	public static T pickRandom<T> (T obj1, T obj2)
	{
		if (getRandomBool ()) {
			return obj1;
		} else {
			return obj2;
		}
	}
	
	public static T pickRandom<T> (T obj1, T obj2, T obj3)
	{
		// Range excludes 3, so val is 0, 1 or 2, and 0 falls to the last branch. Each argument
		// still has an equal chance, and the larger overloads below follow the same pattern.
		int val = UnityEngine.Random.Range (0, 3);
		
		if (val == 1) {
			return obj1;
		} else if (val == 2) {
			return obj2;
		} else {
			return obj3;
		}
	}
	
	public static T pickRandom<T> (T obj1, T obj2, T obj3, T obj4)
	{
		int val = UnityEngine.Random.Range (0, 4);
		
		if (val == 1) {
			return obj1;
		} else if (val == 2) {
			return obj2;
		} else if (val == 3) {
			return obj3;
		} else {
			return obj4;
		}
	}
	
	public static T pickRandom<T> (T obj1, T obj2, T obj3, T obj4, T obj5)
	{
		int val = UnityEngine.Random.Range (0, 5);
		
		if (val == 1) {
			return obj1;
		} else if (val == 2) {
			return obj2;
		} else if (val == 3) {
			return obj3;
		} else if (val == 4) {
			return obj4;
		} else {
			return obj5;
		}
	}
	
	public static T pickRandom<T> (T obj1, T obj2, T obj3, T obj4, T obj5, T obj6)
	{
		int val = UnityEngine.Random.Range (0, 6);
		
		if (val == 1) {
			return obj1;
		} else if (val == 2) {
			return obj2;
		} else if (val == 3) {
			return obj3;
		} else if (val == 4) {
			return obj4;
		}else if (val == 5) {
			return obj5;
		} else {
			return obj6;
		}
	}

    public static T pickRandom<T>(this T[] objects) {
        return pickRandom(objects, objects.Length);
    }
    
    /// <summary>
    /// maxRange limits picks to the first maxRange elements; Math.Min caps a value larger than the
    /// array.
    /// </summary>
    public static T pickRandom<T>(T[] objects, int maxRange) {
        var objIndex = UnityEngine.Random.Range( 0, Math.Min(objects.Length, maxRange));
        return objects [objIndex];
    }
   
    /// <summary>
    /// A null or empty list is logged and yields default(T) instead of indexing.
    /// </summary>
    public static T pickRandom<T>(this List<T> objects) {
        if ( objects == null || objects.Count == 0 ){
            WelrinorLog.Error("pickRandom: passed null");
            return default(T);
        }        
        return pickRandom(objects, objects.Count);
    }
    
    public static T pickRandom<T>(List<T> objects, int maxRange) {
        if ( objects == null || objects.Count == 0 ){
            WelrinorLog.Error("pickRandom: passed null");
            return default(T);
        }
        int objIndex = UnityEngine.Random.Range( 0, Math.Min(objects.Count, maxRange));
        return objects [objIndex];
    }
    

	/// <summary>
	/// Both bounds count as inside and are compared with Comparer&lt;TBound&gt;.Default, so
	/// overlapping entries resolve to the earliest one. For example, 5 against [0..4 → A, 5..9 → B]
	/// returns B, and a value outside every range returns defaultVal.
	/// </summary>
	public static TRes GetBetween<TBound, TRes> (TBound val, WelrinorBetween<TBound, TRes>[] limits, TRes defaultVal)
	{

		if (limits == null || limits.Length == 0) {
			WelrinorLog.Error ("Empty array");
			return defaultVal;
		}

		foreach (var limit in limits) {
			
			if (Comparer<TBound>.Default.Compare (limit.Lower, val) <= 0 &&
				Comparer<TBound>.Default.Compare (limit.Upper, val) >= 0
			) {
				return limit.Value;
			}
			
		}

	
		return defaultVal;
	}
}

}
