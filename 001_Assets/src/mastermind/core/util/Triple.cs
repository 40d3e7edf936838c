namespace mastermind.core.util
{
	/// <summary>
	/// Three values together. One made with the parameterless constructor is empty, the
	/// "nothing found" answer.
	/// </summary>
	public class Triple<T1, T2, T3>
	{
		private readonly bool _hasValues;

		public T1 Item1 { get; private set; }
		public T2 Item2 { get; private set; }
		public T3 Item3 { get; private set; }

		public Triple()
		{
		}

		public Triple(T1 item1, T2 item2, T3 item3)
		{
			Item1 = item1;
			Item2 = item2;
			Item3 = item3;
			_hasValues = true;
		}

		public bool IsEmpty()
		{
			return !_hasValues;
		}
	}
}
