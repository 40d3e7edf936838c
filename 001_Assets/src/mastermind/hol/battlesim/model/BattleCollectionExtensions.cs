using System.Collections.Generic;

namespace mastermind.hol.battlesim.model
{
	public static class BattleCollectionExtensions
	{
		/// <summary>
		/// True for a null or empty list, e.g. the SummonedBy of a character nobody summoned.
		/// </summary>
		public static bool IsEmpty<T>(this ICollection<T> collection)
		{
			return collection == null || collection.Count == 0;
		}
	}
}
