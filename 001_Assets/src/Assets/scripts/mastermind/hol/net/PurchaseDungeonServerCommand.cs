/*
 * Posts one dungeon group id to the dungeon/purchase path with all base defaults, so the reply
 * models reach RemoteDataModel before the given callback runs.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;

namespace Assets.scripts.mastermind.hol.net
{
    public class PurchaseDungeonServerCommand : JSONServerCommand
    {

        public PurchaseDungeonServerCommand(ServerCommandCallback callback, int groupId) :
            base(callback, new object[] { groupId })
        {
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/purchase"); }
        }
    }
}
