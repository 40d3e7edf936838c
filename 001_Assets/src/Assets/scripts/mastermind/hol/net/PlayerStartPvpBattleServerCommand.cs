/*
 * Builds the parameterless request that starts a PvP battle: the base gets a null payload, the
 * data reload popup is suppressed and the request is dismissable.
 */
using mastermind.gamedata.models.common;
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerStartPvpBattleServerCommand : JSONServerCommand
    {
        public PlayerStartPvpBattleServerCommand(ServerCommandCallback callback) : base(callback, null)
        {
            SuppressDataReloadPopup = true;
            Dismissable = true;
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "player/start-pvp-battle"); }
        }
    }
}
