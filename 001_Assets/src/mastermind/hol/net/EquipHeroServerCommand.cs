/*
 * Points a command at "hero/equip", passing the hero's unique id and then the equipment's unique
 * id to the base constructor.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net {
	public class EquipHeroServerCommand : JSONServerCommand {
		public EquipHeroServerCommand (ServerCommandCallback callback, int heroUniqueId, int equipmentUniqueId) 
			:base (callback, heroUniqueId, equipmentUniqueId)
		{
		}
		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "hero/equip"); } }
	}
}
