/*
 * Enters a dungeon by posting its static id and loot multiplier to dungeon/enter; id 12 with
 * multiplier 2 sends {"params":[12,2]}. The error popup is dismissable, and the static-data
 * version check is skipped.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.net
{
    public class DungeonEnterServerCommand : JSONServerCommand
    {
        #region Constructors

        public DungeonEnterServerCommand(ServerCommandCallback callback, int dungeonStaticId, int lootMultiplier)
            : base(callback, new object[] { dungeonStaticId, lootMultiplier })
        {
            Dismissable = true;
            SuppressDataReloadPopup = true;
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/enter"); }
        }

        #endregion
    }
}
