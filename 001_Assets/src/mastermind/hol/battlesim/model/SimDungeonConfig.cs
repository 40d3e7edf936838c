namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// How a resumed dungeon is replayed: the speed at which the recorded battle is re-run.
	/// </summary>
	public class SimDungeonConfig
	{
		public SimDungeonConfig()
		{
			TimeScale = 1;
		}

		public int TimeScale { get; set; }
	}
}
