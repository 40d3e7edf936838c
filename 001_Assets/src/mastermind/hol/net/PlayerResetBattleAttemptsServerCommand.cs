/*
 * Builds the request posted to the reset-battle-attempts path, sending only the dungeon group id;
 * the callback passed in goes straight to the base class.
 */
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.net;
using mastermind.hol.net;

namespace mastermind.hol.net
{
    /// <summary>
    /// Resets battle attempts
    /// </summary>
    class PlayerResetBattleAttemptsServerCommand : JSONServerCommand
    {
        public PlayerResetBattleAttemptsServerCommand(ServerCommandCallback callback, int dungeonGroupId) : base(callback, new object[]{dungeonGroupId})
        {
        }
        
        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint,"player/reset-battle-attempts"); }
        }
    }
}
