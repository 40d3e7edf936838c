/*
 * A Dictionary whose indexer, when read with a missing key, stores a new value under that key and
 * returns it instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.util {
	[ Serializable ]
	[ ComVisible(false), DebuggerDisplay("Count = {Count}") ]
	[ DebuggerTypeProxy(typeof(DefaultDictionaryDebugView)) ]
	public class DefaultDictionary<TKey, TValue>: Dictionary<TKey, TValue>
		where TValue: new() {

		public DefaultDictionary(): base() {
		}

		new public TValue this[TKey key] {
			// The indexer is declared with new, so it hides the base one: reads through a
			// Dictionary or interface reference still throw on missing keys.
			get {
				try {
					return (base[key]);
				} catch (KeyNotFoundException) {
					// The default value is made for TValue.
					TValue defaultBehavior = default(TValue);
					// A class TValue has a null default and gets a new instance, while a struct
					// keeps its default, so an int entry starts at 0.
					TValue value = ((defaultBehavior == null) ? new TValue() : defaultBehavior);
					// Storing before returning means later reads return this same entry.
					base[key] = value;
					return value;
				}
			}
			set {
				base[key] = value;
			}
		}
	}
}
