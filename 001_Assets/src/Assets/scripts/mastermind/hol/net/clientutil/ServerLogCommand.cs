/*
 * Sends one log message, its type and its data as two positional params, to clientutil/log-msg,
 * without blocking input, showing error popups or profiling. ParseServerResult returns null, so
 * the reply is discarded and neither the status event nor CallbackHandler runs.
 */
using System.Collections.Generic;
using mastermind.gamedata.util;
using mastermind.hol.gamedata.models.net;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;

namespace Assets.scripts.mastermind.hol.net.clientutil
{
    public class ServerLogCommand : JSONServerCommand
    {
        public ServerLogCommand(string logType, Dictionary<string, object> data): base(null, new object[] {logType, data})
        {
            BlockInput = false;
            SuppressErrorPopup = true;
            ProfileCommand = false;
        }

        #region Properties

        protected override string EndPoint
        {
            get { return string.Format("{0}/{1}", base.EndPoint, "clientutil/log-msg"); }
        }

        #endregion

        protected override CommandResponse ParseServerResult(string response)
        {
            return null;
        }
    }
}
