namespace Assets.scripts.mastermind.hol.popups
{
    /// <summary>
    /// Client-only error codes used as string keys for error popups.
    /// </summary>
    public class ErrorPopupCode
    {
        //-------------------
        // Error popup codes
        //-------------------
        // These are special error codes just for client error popups
        //
        // Server error code relies on server as a string resource to be added so additions should go 
        // there, rather than hard coded in the client
        //
        public const string PERSONAL_BOSS_ATTEMPTS_RESET_TIMER = "PERSONAL_BOSS_ATTEMPTS_RESET_TIMER";
        public const string CONNECTION_FAILED = "CONNECTION_FAILED";
        public const string HARVESTER_ATTEMPTS_RESET_TIMER = "HARVESTER_ATTEMPTS_RESET_TIMER";
        public const string LOGIN_FAILED = "LOGIN_FAILED";
        public const string UNKNOWN_ERROR = "UNKNOWN_ERROR";        
    }
}
