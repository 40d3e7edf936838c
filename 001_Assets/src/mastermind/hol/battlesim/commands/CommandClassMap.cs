using System;
using System.Collections.Generic;

namespace mastermind.hol.battlesim.commands
{
	/// <summary>
	/// Which class carries out a kind of battle command. The display registers its own classes
	/// before a battle so the simulation creates them without knowing about them.
	/// </summary>
	public class CommandClassMap
	{
		private readonly Dictionary<object, Func<object>> _constructors = new Dictionary<object, Func<object>>();

		public void RegisterNameToClass<TInterface, TClass>(object key) where TClass : TInterface, new()
		{
			_constructors[key] = () => new TClass();
		}

		/// <summary>
		/// A new command of the class registered for key, or null when none is.
		/// </summary>
		public TInterface Create<TInterface>(object key) where TInterface : class
		{
			Func<object> constructor;
			return _constructors.TryGetValue(key, out constructor) ? constructor() as TInterface : null;
		}
	}
}
