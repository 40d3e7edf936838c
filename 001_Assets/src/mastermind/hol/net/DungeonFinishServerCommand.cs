/*
 * Reports a finished dungeon run to dungeon/finish. The params array holds, in this order, the
 * unique id, the controlled heroes, a version string, the battle result string and the entry time.
 * The static-data version check is skipped, while input blocking and the error popup keep the base
 * defaults.
 */
using System.Collections.Generic;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.hol.net
{
    public class DungeonFinishServerCommand : JSONServerCommand
    {
        #region Constructors

        public DungeonFinishServerCommand(ServerCommandCallback callback, int dungeonUniqueId, List<Dictionary<string, int>> heroesControlled, string version, string battleResult, int timeEntered)
            : base(callback, new object[] { dungeonUniqueId, heroesControlled, version, battleResult, timeEntered })
        {
            SuppressDataReloadPopup = true;
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/finish"); }
        }

        #endregion
    }
}
