/*
 * Points a command at "guild/claim-battle-reward", passing the dungeon static id and then the
 * battle reward unique id. It does not set Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildClaimBattleRewardServerCommand : JSONServerCommand
	{
		public GuildClaimBattleRewardServerCommand(ServerCommandCallback callback, int dungeonStaticId, int battleRewardUniqueId) : base(callback, dungeonStaticId, battleRewardUniqueId) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/claim-battle-reward"); } }
	}
}
