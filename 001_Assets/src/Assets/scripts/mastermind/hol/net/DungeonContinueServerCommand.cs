/*
 * Posts three positional parameters to dungeon/continue, appended to the first configured server
 * URL. JSONServerCommand then serializes, signs and sends them, and applies any returned models
 * before calling back. Default flags apply, so input stays blocked until the response is handled.
 */
using System.Collections.Generic;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net
{
    /// <summary>
    /// The parameter order dungeonUniqueId, heroesControlled, battleNum is positional and must
    /// match the server.
    /// </summary>
    internal class DungeonContinueServerCommand : JSONServerCommand
    {
        #region Constructors

        /// <summary>
        /// Json.NET serializes heroesControlled as a JSON array holding one object per dictionary.
        /// </summary>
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
