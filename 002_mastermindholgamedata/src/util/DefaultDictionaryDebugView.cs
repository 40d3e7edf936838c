using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace mastermind.hol.gamedata.util {
	/// <summary>
	/// What a debugger shows for a DefaultDictionary: its entries as key/value pairs, without
	/// going through the indexer that would add missing keys.
	/// </summary>
	public class DefaultDictionaryDebugView {
		private readonly IDictionary _dictionary;

		public DefaultDictionaryDebugView(IDictionary dictionary) {
			_dictionary = dictionary;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		public KeyValuePair<object, object>[] Items {
			get {
				return _dictionary.Cast<DictionaryEntry>().Select(x => new KeyValuePair<object, object>(x.Key, x.Value)).ToArray();
			}
		}
	}
}
