namespace mastermind
{
	/// <summary>
	/// Two values together (the game predates System.Tuple). It sits in the root namespace so that
	/// code anywhere under mastermind finds it before any imported namespace, including files that
	/// also import System.
	/// </summary>
	public class Tuple<T1, T2>
	{
		public T1 Item1 { get; private set; }
		public T2 Item2 { get; private set; }

		public Tuple(T1 item1, T2 item2)
		{
			Item1 = item1;
			Item2 = item2;
		}
	}
}
