using System.Collections.Generic;

namespace mastermind.core.util
{
	public static class DictionaryUtil
	{
		/// <summary>
		/// The value under key, or defaultValue when the dictionary is null or lacks the key.
		/// </summary>
		public static TValue Get<TKey, TValue>(IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
		{
			TValue value;
			if (dictionary != null && key != null && dictionary.TryGetValue(key, out value))
			{
				return value;
			}

			return defaultValue;
		}
	}
}
