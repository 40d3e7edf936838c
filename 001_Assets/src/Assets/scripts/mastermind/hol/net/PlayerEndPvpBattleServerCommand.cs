/*
 * Builds the server request that reports the end of a PvP match. It sends the match id, the heroes
 * used, a version string, the battle result and the entry time, in that order, to the
 * end-pvp-battle path under the base endpoint.
 */
using System.Collections.Generic;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerEndPvpBattleServerCommand : JSONServerCommand
    {
        public PlayerEndPvpBattleServerCommand(ServerCommandCallback callback, int pvpMatchUniqueId,
            List<Dictionary<string, int>> heroesControlled, string version, string battleResult, int timeEntered) :  
                base(callback, new object[]{pvpMatchUniqueId, heroesControlled, version, battleResult, timeEntered} )
        {
            SuppressDataReloadPopup = true;
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "player/end-pvp-battle"); }
        }
    }
}
