using System.Collections.Generic;
using mastermind.hol.gamedata.models.dungeon;

namespace mastermind.gamedata.models.harvester
{
	/// <summary>
	/// A mine shown on the harvester world map: one of the player's own, or another player's
	/// that can be raided.
	/// </summary>
	public interface IPlayerHarvester
	{
		IStaticHarvester StaticHarvester { get; }

		/// <summary>
		/// The map spots the mine may be placed on.
		/// </summary>
		List<IStaticWorldLocation> WorldLocations { get; }

		/// <summary>
		/// A key that stays the same for the same mine across refreshes, for remembering where
		/// it was placed.
		/// </summary>
		string MineKey();
	}
}
