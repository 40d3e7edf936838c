/*
 * Points a command at "guild/change-autojoin-setting" with the autojoin flag and two trophy
 * bounds. Bounds that are left out are passed as 0, and Dismissable is set.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
	class GuildChangeAutojoinSettingServerCommand : JSONServerCommand
	{
		public GuildChangeAutojoinSettingServerCommand(ServerCommandCallback callback, bool autojoin, int minTrophies = 0, int maxTrophies = 0)
			: base(callback, autojoin, minTrophies, maxTrophies) 
		{
			this.Dismissable = true;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "guild/change-autojoin-setting"); } }
	}
}
