/*
 * Upper-cases a string's first character and lower-cases the rest: "hELLO" becomes "Hello".
 */
using UnityEngine;
using System;


public static class StringExtensions
{
    public static string ToCamelCase(this string stringToConvert)
    {
		// Input must have at least one character for Substring(0, 1).
		return stringToConvert.Substring(0, 1).ToUpper() + stringToConvert.Substring(1, stringToConvert.Length - 1).ToLower();
    
    }
}
