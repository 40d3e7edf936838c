using mastermind.core.util;
using mastermind.hol.gamedata.models;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// What is kept of an unfinished dungeon: which dungeon entry it was, how far the player got,
	/// and everything the player did, so the battle can be replayed after a restart.
	/// </summary>
	public class PersistentDungeon
	{
		public string ClientBundleVersion { get; set; }

		public string DataVersion { get; set; }

		/// <summary>
		/// When the dungeon was entered; tells one dungeon run from another.
		/// </summary>
		public int TimeEntered { get; set; }

		public int MaxBattleIndex { get; set; }

		public bool PlayerLost { get; set; }

		public DungeonUserInput DungeonUserInput { get; set; }

		/// <summary>
		/// Data worth resuming: a recorded run of a real dungeon entry.
		/// </summary>
		public bool Validate()
		{
			return DungeonUserInput != null && TimeEntered > 0 && MaxBattleIndex >= 0;
		}
	}

	public class PersistentDungeonData : PersistentSettings<PersistentDungeon>
	{
		public static PersistentDungeonData Instance = new PersistentDungeonData();

		public override string PersistentSettingsFilename()
		{
			return "dungeon_data.json";
		}

		/// <summary>
		/// Saves the run with the versions it was played on; a run saved under other versions is
		/// not resumed.
		/// </summary>
		public void Flush(string clientBundleVersion)
		{
			if (!Settings.Validate())
			{
				return;
			}
			Settings.ClientBundleVersion = clientBundleVersion;
			Settings.DataVersion = StaticDataModel.Instance != null ? StaticDataModel.Instance.Version : null;
			Flush();
		}
	}
}
