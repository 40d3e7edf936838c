using System.Collections.Generic;

namespace mastermind.gamedata.util
{
	/// <summary>
	/// An ordered list of key/value pairs; unlike a dictionary it keeps the order of insertion
	/// and allows repeated keys. Fills with { { key, value }, ... }.
	/// </summary>
	public class PairList<TKey, TValue> : List<KeyValuePair<TKey, TValue>>
	{
		public void Add(TKey key, TValue value)
		{
			Add(new KeyValuePair<TKey, TValue>(key, value));
		}
	}
}
