/*
 * Asks the server to reset personal raid attempts for one dungeon group, sending the group id as
 * the only param, with a dismissable error popup. The path is appended to the first configured
 * server URL.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    internal class DungeonPersonalRaidResetAttemptsServerCommand : JSONServerCommand

    {
        #region Constructors

        public DungeonPersonalRaidResetAttemptsServerCommand(ServerCommandCallback callback, int dungeonGroupId)
            : base(callback, new object[] { dungeonGroupId })
        {
            Dismissable = true;
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/personal-raid-reset-attempts"); }
        }

        #endregion
    }
}
