/*
 * Starts a personal raid by posting the dungeon static id and the difficulty id, as a two-element
 * params array, to dungeon/start-personal-raid.
 */
using mastermind.gamedata.util;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;

namespace Assets.scripts.mastermind.hol.net
{
    /// <summary>
    /// Skips the data reload popup, so the raid start result is always delivered.
    /// </summary>
    internal class DungeonStartPersonalRaidServerCommand : JSONServerCommand
    {
        #region Constructors

        public DungeonStartPersonalRaidServerCommand(ServerCommandCallback callback,
            int dungeonStaticId, int raidBossDifficultyId)
            : base(callback, new object[] { dungeonStaticId, raidBossDifficultyId })
        {
            SuppressDataReloadPopup = true;
            // Affects only the generic error popup. Resource errors, such as not enough raid boss
            // energy, open the refill popup instead.
            Dismissable = true;
        }

        #endregion

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "dungeon/start-personal-raid"); }
        }

        #endregion
    }
}
