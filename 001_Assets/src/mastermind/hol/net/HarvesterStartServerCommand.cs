/*
 * Points a command at "harvester/start" under the base endpoint, passing the harvester's unique id
 * as its only argument.
 */
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net
{
	public class HarvesterStartServerCommand : JSONServerCommand
	{
		public HarvesterStartServerCommand(ServerCommandCallback callback, int harvesterUniqueId) : base(callback, harvesterUniqueId) { }

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "harvester/start"); } }
	}
}
