/*
 * Builds the request that finishes a PvP battle. It sends the entry time, the heroes used, the win
 * flag, the version, the result and the battle parameters to a path chosen by the source type.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerFinishPvpBattleServerCommand : JSONServerCommand
    {
        /// <summary>
        /// Kept only for the URL; unlike the enter request, the type is not part of the payload.
        /// </summary>
        SourceType _type;
        public PlayerFinishPvpBattleServerCommand(ServerCommandCallback callback, SourceType type, int timeEntered,
            List<Dictionary<string, int>> heroesControlled, bool playerWon, string version, string battleResult, Dictionary<string, object> battleParams)
            : base(callback, new object[]{timeEntered, heroesControlled, playerWon, version, battleResult, battleParams})
        {
            _type = type;
            SuppressDataReloadPopup = true;
        }

        protected override string EndPoint
        {
            get
            {
                return string.Format("{0}/{1}/{2}", base.EndPoint, "player/finish-pvp-battle",_type.ToString().TitleCaseToUrl());
            }
        }
    }
}
