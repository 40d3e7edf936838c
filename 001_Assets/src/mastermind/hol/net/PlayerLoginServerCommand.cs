using Assets.scripts.mastermind.hol.popups;
using mastermind.hol.gamedata.net;

namespace mastermind.hol.net
{
    /// <summary>
    /// Login request with no payload. Its failures show the LOGIN_FAILED popup instead of the
    /// server's error.
    /// </summary>
    public class PlayerLoginServerCommand : JSONServerCommand
    {
        public PlayerLoginServerCommand(ServerCommandCallback callback) : base(callback, null)
        {
            //don't block input when this request is started, otherwise after the game data 
            //reloads the login ui will be disabled!!! (actually more by accident than intended)
            BlockInput = false;
            // Overrides whatever error code the server sends back, so every login failure shows
            // the same message.
            ErrorPopupCodeOverride = ErrorPopupCode.LOGIN_FAILED;
        }
        
        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint,"player/login"); }
        }
    }
}
