/*
 * Requests auto-completion of a dungeon through the same dungeon/enter path as
 * DungeonEnterServerCommand. It differs from that command by a third param fixed to true after the
 * dungeon id and loot multiplier, and by keeping the static-data version check. Its error popup is
 * dismissable.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.net
{
    public class AutoCompleteDungeonServerCommand : JSONServerCommand
    {
        public AutoCompleteDungeonServerCommand(ServerCommandCallback callback, int dungeonStaticId, int lootMultiplier) :
            base(callback, new object[] { dungeonStaticId, lootMultiplier, true })
        {
            Dismissable = true;
        }

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/enter"); }
        }

        #endregion
    }
}
