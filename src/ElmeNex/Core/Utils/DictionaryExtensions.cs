using System.Collections.Generic;

namespace ElmeNex.Core.Utils
{
	public static class DictionaryExtensions
	{
		/// <summary>
		/// Copies every pair of source into target. A key already in target takes the new value.
		/// </summary>
		public static void AddRange<TKey, TValue>(this Dictionary<TKey, TValue> target, IDictionary<TKey, TValue> source)
		{
			foreach (KeyValuePair<TKey, TValue> pair in source)
			{
				target[pair.Key] = pair.Value;
			}
		}
	}
}
