using System;

namespace mastermind.core.util
{
	/// <summary>
	/// Combines filter delegates, so a filter can be widened (Or) or narrowed (And) step by step.
	/// </summary>
	public static class PredicateExtensions
	{
		public static Func<T, bool> Or<T>(this Func<T, bool> first, Func<T, bool> second)
		{
			return x => first(x) || second(x);
		}

		public static Func<T, bool> And<T>(this Func<T, bool> first, Func<T, bool> second)
		{
			return x => first(x) && second(x);
		}
	}
}
