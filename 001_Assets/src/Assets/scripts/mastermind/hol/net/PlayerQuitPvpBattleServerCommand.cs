/*
 * Builds the request that quits a PvP match. It sends the match id, the heroes used and whether
 * the player lost, in that order, to the quit-pvp-battle path, with the data reload popup
 * suppressed.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerQuitPvpBattleServerCommand : JSONServerCommand
    {
        public PlayerQuitPvpBattleServerCommand(ServerCommandCallback callback, int pvpMatchUniqueId,
            List<Dictionary<string, int>> heroesControlled, bool playerLost) :
                base(callback, new object[]{pvpMatchUniqueId, heroesControlled, playerLost})
        {
            SuppressDataReloadPopup = true;
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "player/quit-pvp-battle"); }
        }
    }
}
