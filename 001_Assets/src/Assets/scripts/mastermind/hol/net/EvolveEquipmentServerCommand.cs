/*
 * Points a command at "equipment/evolve" under the base endpoint, sending only the unique id of
 * the equipment to evolve.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net {
	public class EvolveEquipmentServerCommand : JSONServerCommand {

		public EvolveEquipmentServerCommand(ServerCommandCallback callback, int equipmentUniqueId) : base(callback, equipmentUniqueId) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "equipment/evolve"); } }
	}
}
