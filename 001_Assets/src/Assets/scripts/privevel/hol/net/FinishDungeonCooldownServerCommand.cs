using privevel.gamedata.util;
using privevel.hol.gamedata.net;
using privevel.hol.gamedata.util;

namespace Assets.scripts.privevel.hol.net
{
    /// <summary>
    /// The only parameter is the dungeon group id. The default error popup handling applies.
    /// </summary>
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
