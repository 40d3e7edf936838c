/*
 * Sends a salvage request to the server for the injected equipment, identified by its static id.
 * When the server callback runs, it dispatches SalvageSuccessSignal with no arguments.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.net;
using mastermind.hol.main;
using mastermind.hol.net;
using strange.extensions.command.impl;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace Assets.scripts.mastermind.hol.profile.commands
{
    public class SalvageEquipmentCommand : Command
    {
		[Inject]
		public PlayerEquipment PlayerEquipment { get; set; }

		[Inject]
		public SalvageSuccessSignal SalvageSuccessSignal { get; set; }
		
		public override void Execute()
		{
		    // The request is keyed by StaticId, whereas the equip command sends UniqueId.
		    new EquipmentSalvageServerCommand(ServerCallback, PlayerEquipment.StaticId).StartRequest();
		}

		private void ServerCallback(bool success, List<IRemoteModel> serverresultobjects,  global::mastermind.gamedata.models.common.FlashInfo flashinfo)
		{
			SalvageSuccessSignal.Dispatch();
		}

    }
}
