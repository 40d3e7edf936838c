/*
 * Reports quitting a dungeon to dungeon/quit. It sends the static id first, then the heroes
 * controlled, the lost flag, the battle number, the version and the battle result from
 * QuitDungeonParams.
 */
using Assets.scripts.mastermind.hol.battle.model;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace mastermind.hol.net
{
    /// <summary>
    /// Flattens QuitDungeonParams into six positional parameters. quitParams must not be null.
    /// </summary>
    public class DungeonQuitServerCommand : JSONServerCommand
    {
        #region Constructors

        public DungeonQuitServerCommand(ServerCommandCallback callback, int dungeonStaticId, QuitDungeonParams quitParams)
            : base(callback, new object[] { dungeonStaticId, quitParams.HeroesControlled, quitParams.PlayerLost, quitParams.BattleNum, quitParams.Version, quitParams.BattleResult })
        {
            // This stops CallbackHandler from returning before the callback when the local and
            // server data versions differ. Dismissable stays false, so only a 404 makes the
            // generic error popup dismissable.
            SuppressDataReloadPopup = true;
        }

        #endregion
        
        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/quit"); }
        }

        #endregion
    }
}
