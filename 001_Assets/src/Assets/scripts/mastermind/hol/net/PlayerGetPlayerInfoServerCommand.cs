/*
 * Builds the request for a player's info by id, sent to the get-player-info path; it turns input
 * blocking off and marks the request dismissable.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    class PlayerGetPlayerInfoServerCommand : JSONServerCommand
    {
        public PlayerGetPlayerInfoServerCommand(ServerCommandCallback callback, string playerId) : base(callback, new object[]{playerId})
        {
            BlockInput = false;
            Dismissable = true;
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "player/get-player-info"); }
        }
    }
}
