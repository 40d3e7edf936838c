/*
 * Points a command at "equipment/salvage" under the base endpoint, with an equipment static id as
 * its only argument.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class EquipmentSalvageServerCommand : JSONServerCommand {
		public EquipmentSalvageServerCommand(ServerCommandCallback callback, int equipmentStaticId): base(callback, equipmentStaticId) {}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "equipment/salvage"); } }
	}

}
