/*
 * Responds to updated game data by releasing the town's hero instances first and then dispatching
 * the signal that reloads data and logs in again.
 */
using UnityEngine;
using mastermind.hol.gamedata.models;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.main.controller
{
	public class GameDataUpdatedCommand : strange.extensions.command.impl.Command
	{
		[Inject]
		public LoadDataAndLoginSignal LoadDataAndLoginSignal { get; set; }

		[Inject]
		public TownReleaseHeroInstancesSignal TownReleaseHeroInstancesSignal { get; set; }

		public override void Execute()
		{
			TownReleaseHeroInstancesSignal.Dispatch();
			LoadDataAndLoginSignal.Dispatch();
		}
	}
}
