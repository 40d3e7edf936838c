using System.Collections.Generic;

namespace mastermind.core.util
{
	public static class ListUtil
	{
		/// <summary>
		/// Shuffles the list in place (Fisher-Yates) with the engine's random generator, so a run
		/// with a fixed seed shuffles the same way.
		/// </summary>
		public static void Shuffle<T>(ref IList<T> list)
		{
			if (list == null)
			{
				return;
			}

			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
		}
	}
}
