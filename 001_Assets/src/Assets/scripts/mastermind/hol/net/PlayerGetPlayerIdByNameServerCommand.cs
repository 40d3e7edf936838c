/*
 * Builds the request that looks up a player id from a player name; the name is the only value
 * sent, under the get-player_id-by-name path.
 */
using mastermind.hol.gamedata.net;

namespace Assets.scripts.mastermind.hol.net
{
    public class PlayerGetPlayerIdByNameServerCommand : JSONServerCommand
    {
        public PlayerGetPlayerIdByNameServerCommand(ServerCommandCallback callback, string playerName) : base(callback, new object[]{playerName})
        {
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "player/get-player_id-by-name"); }
        }
    }
}
