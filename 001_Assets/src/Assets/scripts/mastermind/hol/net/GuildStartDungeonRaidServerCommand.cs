/*
 * Points a command at "guild/start-dungeon-raid", passing the dungeon static id and then the raid
 * boss difficulty id. It sets both SuppressDataReloadPopup and Dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildStartDungeonRaidServerCommand : JSONServerCommand
	{
		public GuildStartDungeonRaidServerCommand(ServerCommandCallback callback, int dungeonStaticId, int raidBossDifficultyId) : base(callback, dungeonStaticId, raidBossDifficultyId) 
		{ 
			this.SuppressDataReloadPopup = true;
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/start-dungeon-raid"); } }
	}
}
