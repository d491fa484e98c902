/*
 * Static helpers for the game's numbers and visuals. BigInteger values are shortened to a few
 * digits plus a magnitude suffix, and the results are memoized. BigInteger values are scaled by
 * floats through fixed-point integers. Smaller utilities cover shuffling, random picks, alpha,
 * range remapping and 2D angles. The three formatters share the same digit-splitting steps and use
 * GetStringModifier for suffixes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Extensions {
	
	/// <summary>
	/// Shared by ToPrettyString and ToPrettyFracturedString, which build identical strings; only
	/// results without the plus sign are stored, and no entry is ever removed.
	/// </summary>
	static readonly Dictionary<BigInteger, string> CachedBigIntegers = new Dictionary<BigInteger, string>(100);
	static readonly Dictionary<BigInteger, string> CachedFracturedBigIntegers = new Dictionary<BigInteger, string>(100);

	/// <summary>
	/// numberOfThousands counts three-digit groups: 2 gives K, 3 gives M, 4 gives B, 5 gives T, and
	/// 1 gives no suffix.
	/// </summary>
	private static string GetStringModifier(int numberOfThousands)
	{
		string stringFracture = "";
		
		switch (numberOfThousands)
		{
			case 2:
				stringFracture = "K";
				break;
            
			case 3:
				stringFracture = "M";
				break;
            
			case 4:
				stringFracture = "B";
				break;
            
			case 5:
				stringFracture = "T";
				break;
            
			case 1: break;
            
			// From 6 upward the suffix is a doubled lowercase letter, with 6 giving aa and 31
			// giving zz; at 32 the letter passes z and the code switches to tripled uppercase,
			// starting at AAA.
			default:
				var fracture = Convert.ToChar(97 + (numberOfThousands - 6));
				if (fracture > 122)
				{
					fracture = Convert.ToChar(65 + (numberOfThousands - 32));
					stringFracture = DuplicateSymbol(fracture, 3);
				}
				else
				{
					stringFracture = DuplicateSymbol(fracture, 2);
				}

				break;
		}

		return stringFracture;
	}

	public static float Remap(this float value, float from1, float to1, float from2, float to2)
	{
		// Linear mapping between ranges: 5 in 0..10 mapped onto 0..100 gives 50.
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
	public static float Remap(this int value, float from1, float to1, float from2, float to2)
	{
		return Remap((float)value, from1, to1, from2, to2);
	}
	
	static string DuplicateSymbol(char symbol, int numberOfTimes)
	{
		string returnValue = string.Empty;
            
		for (int i = 0; i < numberOfTimes; i++)
			returnValue = string.Format("{0}{1}", returnValue, symbol);

		return returnValue;
	}

	/// <summary>
	/// Builds the same string as ToPrettyString and reads and writes the same cache.
	/// </summary>
	public static string ToPrettyFracturedString(this BigInteger value, bool addPlus = false)
	{
		if (!addPlus && CachedBigIntegers.ContainsKey(value))
			return CachedBigIntegers[value];
		
		var stringValue = value.ToString();
		var size = stringValue.Length;
		if (size < 4)
		{
			if (!addPlus)
				CachedBigIntegers.Add(value, stringValue);
			return addPlus ? "+" + stringValue : stringValue;
		}
		var firstRange = size % 3;
		if (firstRange == 0) firstRange = 3;
		
		var numberOfThousands = Mathf.CeilToInt((float)size / 3);
		var first = stringValue.Substring(0, firstRange);
		var second = stringValue.Substring(firstRange, 1);
		int secondDigit = int.Parse(second);
		
		string result;
		
		if (addPlus)
			result = secondDigit == 0 ? ("+" + first + GetStringModifier(numberOfThousands)) 
				: ("+" + first + "," + second + GetStringModifier(numberOfThousands));
		else
			result = secondDigit == 0 ? (first + GetStringModifier(numberOfThousands))
				: (first + "," + second + GetStringModifier(numberOfThousands));
		
		if (!addPlus)
			CachedBigIntegers.Add(value, result);
		
		return result;
	}
	
	public static string ToPrettyString(this BigInteger value, bool addPlus = false)
	{
		if (!addPlus && CachedBigIntegers.ContainsKey(value))
			return CachedBigIntegers[value];
		
		var stringValue = value.ToString();
		var size = stringValue.Length;
		// Values shorter than four characters are returned as plain digits.
		if (size < 4)
		{
			if (!addPlus)
			 	CachedBigIntegers.Add(value, stringValue);
			return addPlus ? "+" + stringValue : stringValue;
				
		}
		// firstRange is the length of the leading group. For 1234567, size 7 gives firstRange 1
		// and three groups, with first 1 and second 2, producing 1,2M. 123456 gives 123,4K, and
		// 1034567 drops the zero digit to give 1M.
		var firstRange = size % 3;
		if (firstRange == 0) firstRange = 3;
		var numberOfThousands = Mathf.CeilToInt((float)size / 3);
		var first = stringValue.Substring(0, firstRange);
		var second = stringValue.Substring(firstRange, 1);
		int secondDigit = int.Parse(second);

		string result;
		
		if (addPlus)
			result = secondDigit == 0 ? ("+" + first + GetStringModifier(numberOfThousands)) 
				: ("+" + first + "," + second + GetStringModifier(numberOfThousands));
		else
			result = secondDigit == 0 ? (first + GetStringModifier(numberOfThousands))
				: (first + "," + second + GetStringModifier(numberOfThousands));

		if (!addPlus)
			CachedBigIntegers.Add(value, result);
		
		return result;
	}

	public static string ToFracturedPrettyString(this BigInteger value)
	{
		if (CachedFracturedBigIntegers.ContainsKey(value))
			return CachedFracturedBigIntegers[value];
		
        var stringValue = value.ToString();
        var size = stringValue.Length;
        if (size < 4)
        {
	        CachedFracturedBigIntegers.Add(value, stringValue);
	        return stringValue;
        }
		var firstRange = size % 3;
		if (firstRange == 0) firstRange = 3;
		var numberOfThousands = Mathf.CeilToInt((float)size / 3);
		var first = stringValue.Substring(0, firstRange);
		var second = stringValue.Substring(firstRange, 1);
		int secondDigit = int.Parse(second);

		// Unlike the other formatters, this keeps a zero next digit, so 1034567 gives 1,0M;
		// results go to a separate cache.
		var result = secondDigit == 0 ? (first + ",0" + GetStringModifier(numberOfThousands)) 
			: (first + "," + second + GetStringModifier(numberOfThousands));
		
		CachedFracturedBigIntegers.Add(value, result);
		
		return result;
	}

	public static void Shuffle<T>(this T[] array)
	{
		Shuffle((IList<T>)array);
	}	
	
	public static void Shuffle<T>(this List<T> list)
	{
		Shuffle((IList<T>)list);
	}

	/// <summary>
	/// Fisher-Yates: each element swaps with a random one at or before it.
	/// </summary>
	private static void Shuffle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			// Random.Range with int bounds excludes the upper bound, so j falls in 0..i.
			int j = UnityEngine.Random.Range(0, i + 1);
			(list[i], list[j]) = (list[j], list[i]);
		}
	}

	public static Color SetAlpha(this Color c, float a)
	{
		c.a = a;
		return c;
	}
	
	public static Color AddAlpha(this Color c, float delta)
	{
		c.a += delta;
		return c;
	}


	public static T Random<T>(this IList<T> list)
	{
		if (list.Count == 0)
		{
			// An empty list yields default, which is null for reference types.
			return default;
		}
            
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static BigInteger MultiplyByFloat(this BigInteger bigInt, float value, int precision = 1000)
	{
    	if (value == 0) return new BigInteger(0);

        // The float becomes fixed point. With precision 1000, 1.5 becomes 1500, so 200 gives
        // 200*1500/1000 = 300; fractions below 1/precision are truncated away.
        return bigInt * ((int)(value * precision)) / precision;
	}
	
	public static BigInteger DivideByFloat(this BigInteger bigInt, float value, int precision = 1000)
	{
		var bigIntValue = bigInt * precision;
		var divisor = new BigInteger(value * precision);
		// A value too small to survive scaling, such as 0.0004 becoming 0, falls back to a divisor
		// of 1, so the result is bigInt times precision.
		if (divisor == 0)
		{
			divisor = new BigInteger(1);
		}
		return bigIntValue / divisor;
	}
	
	public static float ToAngle2D(this Vector2 v)
	{
		// Subtracting 90 makes straight up (0,1) read 0 degrees and right (1,0) read -90.
		return (Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg) - 90f;
	}
	
	public static float ToAngle2D(this Vector3 v)
	{
		return (Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg) - 90f;
	}

	public static float DivideFloat(this BigInteger a, BigInteger b, int precision = 1000)
	{
		// Integer division keeps three decimals at the default precision: 1 divided by 3 gives
		// 333, which becomes 0.333.
		return (float)BigInteger.Divide(a * precision, b) / precision;
	}

	public static void SetAlpha(this Image img, float alpha)
	{
		// Color is a struct, so the modified copy has to be assigned back to img.color.
		img.color = img.color.SetAlpha(alpha);
	}
}
