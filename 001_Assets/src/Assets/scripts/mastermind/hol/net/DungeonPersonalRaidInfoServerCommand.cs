/*
 * Requests personal raid info from the server. Callers may pass their own params array; when they
 * pass none, the base sends an empty params list. Error popups for this call can be dismissed.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;

namespace Assets.scripts.mastermind.hol.net
{
    internal class DungeonPersonalRaidInfoServerCommand : JSONServerCommand

    {
        #region Constructors

        public DungeonPersonalRaidInfoServerCommand(ServerCommandCallback callback, object[] postParams = null)
            : base(callback, postParams)
        {
            Dismissable = true;
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/personal-raid-info"); }
        }

        #endregion
    }
}
