/*
 * A Dictionary typed by IValue whose indexer, when read with a missing key, builds the concrete
 * TValue, stores it under that key and returns it as IValue.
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
	public class DefaultInterfaceDictionary<TKey, IValue, TValue>: Dictionary<TKey, IValue>
		where TValue: IValue, new() {

		public DefaultInterfaceDictionary(): base() {
		}

		new public IValue this[TKey key] {
			// Only reads through this type add missing keys, because base-typed access bypasses
			// this hiding indexer.
			get {
				try {
					return (base[key]);
				} catch (KeyNotFoundException) {
					TValue defaultBehavior = default(TValue);
					// When TValue is a class, its default is null, so a new instance is
					// constructed; otherwise its default value is used.
					var value = (IValue) ((defaultBehavior == null) ? new TValue() : defaultBehavior);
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
