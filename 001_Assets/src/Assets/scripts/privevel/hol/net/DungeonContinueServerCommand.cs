using System.Collections.Generic;
using privevel.gamedata.util;
using privevel.hol.gamedata.models.net;
using privevel.hol.gamedata.net;
using privevel.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.privevel.hol.net
{
    /// <summary>
    /// The parameter order dungeonUniqueId, heroesControlled, battleNum is positional and must
    /// match the server.
    /// </summary>
    internal class DungeonContinueServerCommand : JSONServerCommand
    {
        #region Constructors

        public DungeonContinueServerCommand(ServerCommandCallback callback, int dungeonUniqueId, List<Dictionary<string, int>> heroesControlled, int battleNum)
            : base(callback, new object[] { dungeonUniqueId, heroesControlled, battleNum })
        {
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/continue"); }
        }

        #endregion
    }
}
