/*
 * Points a command at "guild/dungeon-raid-info" with no arguments beyond the callback. BlockInput
 * takes the optional flag, which is false by default.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildDungeonRaidInfoServerCommand : JSONServerCommand
	{
		public GuildDungeonRaidInfoServerCommand(ServerCommandCallback callback, bool blockInput = false)
			: base(callback) 
		{
			this.BlockInput = blockInput;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/dungeon-raid-info"); } }
	}
}
