/*
 * Asks the server to evolve the injected equipment and keeps the command alive until the reply
 * arrives. Retain must come before the request starts so the command is not released while the
 * callback is still pending.
 */
using mastermind.hol.gamedata.models.equipment;
using strange.extensions.command.impl;
using mastermind.hol.gamedata.models.common;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.net;
using Assets.scripts.mastermind.hol.net;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.common;

namespace Assets.scripts.mastermind.hol.upgrade_evolve
{
	public class UpgradeEvolveEquipmentCommand : Command
	{
		// injections

		[Inject]
		public PlayerEquipment PlayerEquipment { get; set; }

		[Inject]
		public IRemoteDataModel RemoteDataModel { get; set; }

		// overrides

		public override void Execute()
		{
			Retain();
			new EvolveEquipmentServerCommand(OnEvolveEquipment, PlayerEquipment.UniqueId).StartRequest();
		}

		void OnEvolveEquipment(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
		{
			// The reply is not inspected here: success, results and flash info are all dropped,
			// and the only step is to end the command's life.
			Release();
		}
	}
}
