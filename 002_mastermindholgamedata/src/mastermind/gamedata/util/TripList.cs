using System.Collections.Generic;
using mastermind.core.util;

namespace mastermind.gamedata.util
{
	/// <summary>
	/// An ordered list of triples. Fills with { { a, b, c }, ... }.
	/// </summary>
	public class TripList<T1, T2, T3> : List<Triple<T1, T2, T3>>
	{
		public void Add(T1 item1, T2 item2, T3 item3)
		{
			Add(new Triple<T1, T2, T3>(item1, item2, item3));
		}
	}
}
