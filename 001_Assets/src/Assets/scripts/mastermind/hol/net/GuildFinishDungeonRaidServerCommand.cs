/*
 * Points a command at "guild/finish-dungeon-raid", passing the dungeon static id, raid start time,
 * per-battle damage dictionaries and controlled-hero dictionaries in that order. It sets
 * SuppressDataReloadPopup but not Dismissable.
 */
using mastermind.hol.gamedata.net;
using System.Collections.Generic;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildFinishDungeonRaidServerCommand : JSONServerCommand
	{
		public GuildFinishDungeonRaidServerCommand(ServerCommandCallback callback, int dungeonStaticId, int timeRaidStarted, List<Dictionary<string, object>> battleDamages, List<Dictionary<string, int>> heroesControlled) : base(callback, dungeonStaticId, timeRaidStarted, battleDamages, heroesControlled) 
		{ 
			this.SuppressDataReloadPopup = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/finish-dungeon-raid"); } }
	}
}
