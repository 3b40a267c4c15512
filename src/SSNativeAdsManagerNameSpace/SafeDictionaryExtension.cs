/*
 * Dictionary helpers that check before acting. SafeAdd refuses an existing key or null value and
 * reports whether it added. SafeGetValue returns a default for a missing key. SafeRemove ignores
 * null or missing keys.
 */
using System.Collections.Generic;

namespace SSNativeAdsManagerNameSpace {
	public static class SafeDictionaryExtension
	{
		public static bool SafeAdd<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, TValue value)
		{
			if (dic.ContainsKey(key) || value == null)
			{
				return false;
			}
			dic.Add(key, value);
			return true;
		}

		public static TValue SafeGetValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue = default(TValue))
		{
			// A null key still throws from ContainsKey here.
			if (dict.ContainsKey(key))
			{
				return dict[key];
			}
			return defaultValue;
		}

		public static void SafeRemove<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key)
		{
			if (key != null && dict.ContainsKey(key))
			{
				dict.Remove(key);
			}
		}
	}
}
