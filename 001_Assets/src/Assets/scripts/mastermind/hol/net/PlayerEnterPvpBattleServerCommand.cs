/*
 * Builds the request that enters a PvP battle for a given source type. It sends the type and
 * optional battle parameters, and picks the URL from the type.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.net;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerEnterPvpBattleServerCommand : JSONServerCommand
    {
        private SourceType _type;

        public PlayerEnterPvpBattleServerCommand(ServerCommandCallback callback, SourceType type, Dictionary<string, object> battleParams = null) : base(callback, new object[]{type, battleParams})
        {
            SuppressDataReloadPopup = true;
            Dismissable = true;
            _type = type;
        }

        protected override string EndPoint
        {
            // The type's name, run through TitleCaseToUrl, becomes a third path segment, so each
            // source type reaches its own endpoint.
            get { return string.Format("{0}/{1}/{2}", base.EndPoint, "player/enter-pvp-battle",_type.ToString().TitleCaseToUrl()); }
        }
    }
}
