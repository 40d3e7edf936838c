using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using strange.extensions.signal.impl;

namespace mastermind.hol.gamedata.models.raidboss
{
	/// <summary>
	/// Keeps the display model of the active raid boss dungeon in step with the remote data.
	/// </summary>
	public interface IRaidBossDungeonManager
	{
		/// <summary>
		/// Dispatched after the model was updated from new remote data.
		/// </summary>
		Signal OnChangedSignal { get; set; }

		IRaidBossListDisplayModel Model { get; }

		void Activate();
	}
}
