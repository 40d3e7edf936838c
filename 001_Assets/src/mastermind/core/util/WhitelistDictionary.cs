using System.Collections.Generic;
using System.Linq;

namespace mastermind.core.util
{
	/// <summary>
	/// A cache whose whitelisted keys survive a clear, e.g. the assets a dungeon preloaded while
	/// the rest of the asset cache is flushed.
	/// </summary>
	public class WhitelistDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		private readonly HashSet<TKey> _whitelist = new HashSet<TKey>();

		public void AddWhitelistKey(TKey key)
		{
			if (key != null)
			{
				_whitelist.Add(key);
			}
		}

		public void AddWhitelistKeys(IEnumerable<TKey> keys)
		{
			if (keys == null)
			{
				return;
			}

			foreach (var key in keys)
			{
				AddWhitelistKey(key);
			}
		}

		/// <summary>
		/// Forgets the whitelist; the entries stay.
		/// </summary>
		public void ClearWhitelist()
		{
			_whitelist.Clear();
		}

		/// <summary>
		/// Removes every entry that is not whitelisted. Returns whether a whitelist was in force.
		/// </summary>
		public bool ClearHadWhitelist()
		{
			foreach (var key in Keys.Where(x => !_whitelist.Contains(x)).ToList())
			{
				Remove(key);
			}

			return _whitelist.Count > 0;
		}

		/// <summary>
		/// Removes every entry and the whitelist.
		/// </summary>
		public void ClearAll()
		{
			Clear();
			_whitelist.Clear();
		}
	}
}
