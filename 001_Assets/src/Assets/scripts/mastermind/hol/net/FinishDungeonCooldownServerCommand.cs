/*
 * Sends one dungeon group id to the dungeon/finish-cooldown path with all base defaults. Input is
 * blocked while it runs, and the generic error popup is dismissable only on a 404 status.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;

namespace Assets.scripts.mastermind.hol.net
{
    public class FinishDungeonCooldownServerCommand : JSONServerCommand
    {

        public FinishDungeonCooldownServerCommand(ServerCommandCallback callback, int dungeonGroupId) :
            base(callback, new object[] { dungeonGroupId })
        {
        }

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/finish-cooldown"); }
        }
    }
}
