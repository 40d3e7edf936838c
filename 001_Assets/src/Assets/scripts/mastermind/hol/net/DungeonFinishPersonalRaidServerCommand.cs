/*
 * Posts the result of a personal raid run to the server. The params array holds, in this order,
 * the dungeon id, the entry time, the per-battle damage entries and the heroes the player
 * controlled. Its error popup can be dismissed, and the static-data version check is skipped for
 * its reply.
 */
using System.Collections.Generic;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net
{
    internal class DungeonFinishPersonalRaidServerCommand : JSONServerCommand
    {
        public DungeonFinishPersonalRaidServerCommand(ServerCommandCallback callback, int dungeonStaticId, int timeEntered, List<Dictionary<string, object>> battleDamages, List<Dictionary<string, int>> heroesControlled) :
            base(callback, new object[] { dungeonStaticId, timeEntered, battleDamages, heroesControlled })
        {
            SuppressDataReloadPopup = true;
            Dismissable = true;
        }

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/finish-personal-raid"); }
        }

        #endregion
    }
}
